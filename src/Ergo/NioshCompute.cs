/*
 * Evaluates one lift by multiplying a load constant by a set of multipliers. The caller sets the
 * start and end hand positions, the feet reference and the public hips, weight, grip, frequency
 * and duration fields, then calls ComputeEvaluation, which writes the results into a
 * NioshEvaluation. Any position left unset stays at Vector3.zero. The horizontal and vertical
 * multipliers come from hand distances to the feet reference. The asymmetric, distance, coupling
 * and frequency multipliers are properties that read the same shared state, and the
 * frequency-independent limit leaves out only the frequency factor.
 */
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Maths;

using UnityEngine;

using Mathf = UnityEngine.Mathf;

namespace CYTATOR.Syverio.Ergo
{
	public class NioshCompute
	{
		private const int LOAD_CONSTANT = 23;

		/// <summary>
		/// Rows are chosen by Standing (0 when false, 1 when true) and columns by (int)Grip, so
		/// Grip must cast to 0..2 or indexing throws.
		/// </summary>
		private static readonly float [,] m_InterfaceMultiplier = {
			{1.00f, 0.95f, 0.90f},
			{1.00f, 1.00f, 0.90f}
		};

		/// <summary>
		/// All three frequency tables share this layout: the row comes from Standing and the column
		/// from (int)Frequency, which must be in 0..17. A 0 entry makes RWL 0, so LI = Weight / 0
		/// becomes infinity for a positive Weight, while FIRWL is unaffected.
		/// </summary>
		private static readonly float[,] m_HandlingOneHour = {
			{1.00f, 0.97f, 0.94f, 0.91f, 0.88f, 0.84f, 0.80f, 0.75f, 0.70f, 0.60f, 0.52f, 0.45f, 0.41f, 0.37f, 0.00f, 0.00f, 0.00f, 0.00f},
			{1.00f, 0.97f, 0.94f, 0.91f, 0.88f, 0.84f, 0.80f, 0.75f, 0.70f, 0.60f, 0.52f, 0.45f, 0.41f, 0.37f, 0.34f, 0.31f, 0.28f, 0.00f}
		};

		private static readonly float[,] m_HandlingTwoHours = {
			{0.95f, 0.92f, 0.88f, 0.84f, 0.79f, 0.72f, 0.60f, 0.50f, 0.42f, 0.35f, 0.30f, 0.26f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f},
			{0.95f, 0.92f, 0.88f, 0.84f, 0.79f, 0.72f, 0.60f, 0.50f, 0.42f, 0.35f, 0.30f, 0.26f, 0.23f, 0.21f, 0.00f, 0.00f, 0.00f, 0.00f}
		};

		private static readonly float[,] m_HandlingEightHours = {
			{0.85f, 0.81f, 0.75f, 0.65f, 0.55f, 0.45f, 0.35f, 0.27f, 0.22f, 0.18f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f},
			{0.85f, 0.81f, 0.75f, 0.65f, 0.55f, 0.45f, 0.35f, 0.27f, 0.22f, 0.18f, 0.15f, 0.13f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f}
		};

		/// <summary>
		/// Takes the absolute ProjectionAngle between the hips-to-hands vectors at start and end
		/// about world up, clamps it to 0..90 and subtracts 0.0032 per unit, so 90 gives 1 - 0.288
		/// = 0.712.
		/// </summary>
		public float AsymmetricMultiplier =>
			1.0f - 0.0032f * Mathf.Clamp(Mathf.Abs((m_HandsStart - HipsStart).ProjectionAngle(m_HandsEnd - HipsEnd, Vector3.up)), 0, 90);

		public float DistanceMultiplier
		{
			get
			{
				// Only vertical travel counts, scaled by 100. At 25 the formula gives 0.82 + 0.18
				// = 1, so both branches meet; a travel of 0.5 becomes 50 and gives 0.82 + 0.09 =
				// 0.91.
				var distance = 100f * Mathf.Abs((m_HandsEnd - m_HandsStart).y);
				return distance <= 25 ? 1f : 0.82f + 4.5f / distance;
			}
		}


		public float FrequencyMultiplier
		{
			get
			{
				switch (HandlingDuration)
				{
					case OverallTime.UnderOneHour: return m_HandlingOneHour[Standing ? 1 : 0, (int)Frequency];
					case OverallTime.UnderTwoHours: return m_HandlingTwoHours[Standing ? 1 : 0, (int)Frequency];
					case OverallTime.UnderEightHours: return m_HandlingEightHours[Standing ? 1 : 0, (int)Frequency];
					// Any other duration leaves the frequency factor at 1.
					default: return 1;
				}
			}
		}

		public float CouplingMultiplier => m_InterfaceMultiplier[Standing ? 1 : 0, (int)Grip];

		/// <summary>
		/// Heights use the absolute y offset and reach uses the absolute world z offset from the
		/// feet reference, so reach ignores x and the body's facing.
		/// </summary>
		private float HandsFloorVerticalStart => Mathf.Abs((m_HandsStart - m_FloorReference).y);
		private float HandsFloorHorizontalStart => Mathf.Abs((m_HandsStart - m_FloorReference).z);

		private float HandsFloorVerticalEnd => Mathf.Abs((m_HandsEnd - m_FloorReference).y);
		private float HandsFloorHorizontalEnd => Mathf.Abs((m_HandsEnd - m_FloorReference).z);


		/// <summary>
		/// Weight feeds LI and MaxWeight feeds FILI.
		/// </summary>
		public float Weight = 1f;
		public float MaxWeight = 1f;
		public LoadGripQuality Grip;
		public LiftFrequency Frequency;
		public OverallTime HandlingDuration;

		public Vector3 HipsStart = Vector3.zero;
		public Vector3 HipsEnd = Vector3.zero;

		private Vector3 m_HandsStart = Vector3.zero;
		private Vector3 m_HandsEnd = Vector3.zero;
		private Vector3 m_FloorReference = Vector3.zero;

		/// <summary>
		/// Each setter stores the MedianVector of the pair. The single feet reference set at the
		/// start is used for both start and end distances.
		/// </summary>
		public void SetHandsAtStart(Vector3 leftHand, Vector3 rightHand) =>
			m_HandsStart = MathGeometry.MedianVector(leftHand, rightHand);

		public void SetHandsAtEnd(Vector3 leftHand, Vector3 rightHand) =>
			m_HandsEnd = MathGeometry.MedianVector(leftHand, rightHand);

		public void SetFeetAtStart(Vector3 leftFoot, Vector3 rightFoot) =>
			m_FloorReference = MathGeometry.MedianVector(leftFoot, rightFoot);

		/// <summary>
		/// Selects the table rows. It is true when the hands start at least 0.75 above the feet
		/// reference, so it depends on SetHandsAtStart and SetFeetAtStart having been called.
		/// </summary>
		private bool Standing => HandsFloorVerticalStart >= 0.75f;

		public void ComputeEvaluation(NioshEvaluation nioshEvaluation)
		{
			// Multiplies the horizontal and vertical multipliers at each end of the lift, and the
			// lower product marks the position used, with a tie picking the start. For example,
			// start h=0.25, z=0.5 gives 0.5*0.85=0.425 and end h=1.0, z=0.3 gives
			// 0.833*0.925≈0.771, so both stored multipliers come from the start.
			var startLiftQuality = ComputeHorizontalMultiplier(HandsFloorHorizontalStart) * ComputeVerticalMultiplier(HandsFloorVerticalStart);
			var endLiftQuality   = ComputeHorizontalMultiplier(HandsFloorHorizontalEnd) * ComputeVerticalMultiplier(HandsFloorVerticalEnd);

			nioshEvaluation.HorizontalMultiplier = ComputeHorizontalMultiplier(startLiftQuality <= endLiftQuality ? HandsFloorHorizontalStart : HandsFloorHorizontalEnd);
			nioshEvaluation.VerticalMultiplier = ComputeVerticalMultiplier(startLiftQuality <= endLiftQuality ? HandsFloorVerticalStart : HandsFloorVerticalEnd);

			nioshEvaluation.RWL = ComputeRwl(nioshEvaluation.HorizontalMultiplier, nioshEvaluation.VerticalMultiplier);
			nioshEvaluation.LI  = ComputeLiftingIndex(nioshEvaluation.RWL);

			// STLI copies LI. FILI divides MaxWeight by an RWL that leaves out
			// FrequencyMultiplier.
			nioshEvaluation.STLI   = nioshEvaluation.LI;
			nioshEvaluation.FIRWL = ComputeFirwl(nioshEvaluation.HorizontalMultiplier, nioshEvaluation.VerticalMultiplier);
			nioshEvaluation.FILI  = MaxWeight / nioshEvaluation.FIRWL;
		}

		/// <summary>
		/// Reach is clamped to 0.25..0.75, so the result runs from 1 down to 1/3; 0.5 gives 0.5.
		/// </summary>
		private float ComputeHorizontalMultiplier(float handDistance) =>
			0.25f / Mathf.Clamp(handDistance, 0.25f, 0.75f);

		/// <summary>
		/// Peaks at 1 for a height of 0.75 and drops 0.3 per unit away from it: 0 gives 0.775 and
		/// 1.75 gives 0.7.
		/// </summary>
		private float ComputeVerticalMultiplier(float handDistance) =>
			1.0f - 0.3f * Mathf.Abs(handDistance - 0.75f);

		private float ComputeLiftingIndex(float rwl) => Weight / rwl;

		private float ComputeRwl(float horizontalMultiplier, float verticalMultiplier) =>
			LOAD_CONSTANT * horizontalMultiplier * verticalMultiplier * AsymmetricMultiplier * DistanceMultiplier * CouplingMultiplier *
			FrequencyMultiplier;

		private float ComputeFirwl(float horizontalMultiplier, float verticalMultiplier) =>
			LOAD_CONSTANT * horizontalMultiplier * verticalMultiplier * AsymmetricMultiplier * DistanceMultiplier * CouplingMultiplier;
	}
}
