/*
 * Turns the per-frame assessment scores of one humanoid into a running result for the current
 * fabrication order. When that order ends, it feeds the result into a second calculator that
 * updates Evaluation. Enabling creates both calculators and clears both results. Disabling closes
 * any open order, ends all labels and drops the calculators, so Assessing is simply whether they
 * exist. Start looks up the ErgoSquare assessment and removes the component if it finds none with
 * an ErgoSquareAssessmentScore. Update counts frames only after BeginFabricationOrder has started
 * a technical action.
 */
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
	[RequireComponent(typeof(HumanoidLabelingRecorder))]
	public class ErgoSquareHumanoidManager : MonoBehaviour
	{
		public FabricationOrderScore CurrentFabricationOrderScore { get; private set; } = new FabricationOrderScore();
		
		public ErgoSquareEvaluation Evaluation { get; private set; } = new ErgoSquareEvaluation();

		public ErgoSquare ErgoSquare { get; set; }

		private FabricationOrderCalculator m_FabricationOrderCalculator;
		private BalanceLineCalculator      m_BalanceLineCalculator;

		/// <summary>
		/// True between StartAssessing and StopAssessing, because the balance line calculator
		/// doubles as the flag.
		/// </summary>
		public bool Assessing => m_BalanceLineCalculator != null;

		public bool FabricationOrderStarted => LabelingRecorder.TechnicalActionStarted;

		/// <summary>
		/// Looked up on each access; RequireComponent keeps the component on the same object.
		/// </summary>
		public HumanoidLabelingRecorder LabelingRecorder => GetComponent<HumanoidLabelingRecorder>();

		private void OnEnable()
		{
			StartAssessing();
		}

		private void Start()
		{
			// An ErgoSquare assigned before Start, as ErgoSquareLiveManager does, is kept;
			// otherwise it is taken from the avatar's assessment.
			if (ErgoSquare == null)
				ErgoSquare = GetComponent<SyverioAvatar>().Assessment as ErgoSquare;
			if (ErgoSquare == null || !(ErgoSquare.Score is ErgoSquareAssessmentScore))
				Destroy(this);
		}

		public void Update()
		{
			// The order's score is recomputed from all counted frames every frame, so
			// CurrentFabricationOrderScore shows the order so far.
			if (FabricationOrderStarted)
			{
				m_FabricationOrderCalculator.UpdateOccurrence(ErgoSquare.Score as ErgoSquareAssessmentScore);
				m_FabricationOrderCalculator.ComputeResults(CurrentFabricationOrderScore);
			}
		}

		private void OnDisable()
		{
			StopAssessing();
		}

		public void StartAssessing()
		{
			if (!Assessing)
			{
				m_FabricationOrderCalculator = new FabricationOrderCalculator();
				m_BalanceLineCalculator = new BalanceLineCalculator();
				CurrentFabricationOrderScore.Reset();
				Evaluation.Reset();
			}
		}

		public void StopAssessing()
		{
			if (Assessing)
			{
				EndFabricationOrder();
				LabelingRecorder.EndAllLabels();
				m_BalanceLineCalculator = null;
				m_FabricationOrderCalculator = null;
			}
		}

		public void BeginFabricationOrder(string fabricationOrderName)
		{
			if (Assessing)
			{
				// Any open order is closed first, so its score reaches the balance line before the
				// counts are cleared.
				EndFabricationOrder();
				m_FabricationOrderCalculator.Reset();
				LabelingRecorder.BeginTechnicalAction(fabricationOrderName);
			}
		}

		public void EndFabricationOrder()
		{
			if (FabricationOrderStarted)
			{
				
				// The finished order's score is folded into the balance line, and Evaluation is
				// recomputed from it. The order score is then cleared for the next order.
				m_BalanceLineCalculator.UpdateOccurrence(CurrentFabricationOrderScore);
				m_BalanceLineCalculator.ComputeResults(Evaluation);
				CurrentFabricationOrderScore.Reset();
				LabelingRecorder.EndTechnicalAction();
			}
		}
	}
}
