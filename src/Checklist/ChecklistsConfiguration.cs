/*
 * Holds a take's mental checklists and a filled flag for each, and both arrays are indexed by the
 * integer value of ChecklistType. The constructor loads question trees from the XML paths in the
 * user session, then loads the take's saved protobuf answers into them. A new take gets a default
 * answer file, and an unreadable file is overwritten with defaults. A checklist whose XML is
 * missing stays null: it is saved as an empty record and never counts as filled. Changes stay in
 * memory until SaveChecklists is called.
 */
using System;
using System.IO;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.IO;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;

namespace CYTATOR.Syverio.Checklist
{
	public class ChecklistsConfiguration
	{
		private readonly ChecklistComponent[] m_MentalChecklists;
		private readonly bool[] m_MentalChecklistsFilled;

		private string[] MentalChecklistsPaths
		{
			get
			{
				// Each checklist's position in this array becomes its ChecklistType index, so the
				// order must follow the enum.
				return new[] { UserSession.Instance.EnvironmentalChecklistPath, UserSession.Instance.CognitiveChecklistPath };
			}
		}

		public ChecklistsConfiguration(ITake take)
		{
			m_MentalChecklists = Array.ConvertAll(MentalChecklistsPaths, LoadChecklistQuestions);
			// This array is created before answers are loaded, because the loading and
			// default-saving paths write into it.
			m_MentalChecklistsFilled = new bool[m_MentalChecklists.Length];
			LoadChecklistsAnswers(take);
		}

		private ChecklistComponent LoadChecklistQuestions(string checklistPath)
		{
			// A checklist that cannot be loaded is returned as null rather than raising an
			// exception. Callers check for that with IsChecklistSet or TryGetChecklist.
			if (string.IsNullOrEmpty(checklistPath)
				|| !File.Exists(checklistPath))
			{
				return null;
			}

			ChecklistContainerSerializable checklistSerializable = XmlFileSerializer.LoadFile<ChecklistContainerSerializable>(checklistPath);

			if (checklistSerializable == null)
			{
				return null;
			}

			return checklistSerializable.Checklist.LoadChecklistComponent();
		}

		private void LoadChecklistsAnswers(ITake take)
		{
			string checklistsFilename = AbstractTakeStorage.Instance.GetChecklistsFilename(take.ID);

			if (checklistsFilename == null)
			{
				// The take is still a new one.
				InitializeChecklistFile(take);
				return;
			}

			ChecklistsAnswersContainer checklistAnswers = null;
			string fullPath = take.TakeFile(checklistsFilename);

			// The assignment inside the condition runs only when the file exists. A missing file
			// and a null result both lead to a reset.
			if (!File.Exists(fullPath)
				|| (checklistAnswers = Serializer.Deserialize<ChecklistsAnswersContainer>(fullPath)) == null)
			{
				AbortLoading(take, "ChecklistsConfiguration: unable to deserialize the checklists file at path '" + fullPath + "'");
				return;
			}

			try
			{
				// A failure partway through leaves some checklists already loaded. AbortLoading
				// then resets all of them to defaults, so no mix of old and default answers
				// remains.
				foreach (ChecklistType checklistType in Enum.GetValues(typeof(ChecklistType)))
				{
					LoadChecklistAnswers(checklistAnswers, checklistType);
				}
			}
			catch (Exception e) when (e is NullReferenceException || e is IndexOutOfRangeException)
			{
				// Only the exceptions raised by short, null or mistyped answer records reach this
				// handler.
				AbortLoading(take, "ChecklistsConfiguration: corrupted checklists file at path '" + fullPath + "'" + Environment.NewLine + e.Message + Environment.NewLine + e.StackTrace);
			}
		}

		private void InitializeChecklistFile(ITake take)
		{
			string takeChecklistsFilename = take.GenerateTakeFileName("Checklists", "bin");
			// The name must be registered before saving, because SaveChecklists looks up the
			// filename in storage by take ID.
			AbstractTakeStorage.Instance.InsertChecklists(take.ID, takeChecklistsFilename);
			SaveDefaultChecklists(take);
		}

		private void LoadChecklistAnswers(ChecklistsAnswersContainer checklistsContainer, ChecklistType checklistType)
		{
			ChecklistComponent checklist = m_MentalChecklists[(int)checklistType];

			if (checklist != null)
			{
				checklist.LoadSerializableAnswers(checklistsContainer.Checklists[(int)checklistType]);
			}

			// Without a loaded checklist, the flag is forced to false whatever the file says.
			// Reading past the end of a short ChecklistsFillState throws, and the caller catches
			// it.
			m_MentalChecklistsFilled[(int)checklistType] = checklist != null && checklistsContainer.ChecklistsFillState[(int)checklistType];
		}

		private void AbortLoading(ITake take, string errorMessage)
		{
			Debug.LogError(errorMessage);
			PopupManager.OpenMessageBox(I18n.Tr("Corrupted checklists file.{0}All checklist data is lost.{0}A new file has been generated.", Environment.NewLine), type: PopupType.Warning);
			SaveDefaultChecklists(take);
		}

		private void SaveDefaultChecklists(ITake take)
		{
			foreach (int checklistType in Enum.GetValues(typeof(ChecklistType)))
			{
				// Unloaded checklists are skipped by the null-conditional call, but their filled
				// flag is still cleared.
				m_MentalChecklists[checklistType]?.RestoreDefaultAnswers();
				m_MentalChecklistsFilled[checklistType] = false;
			}

			SaveChecklists(take);
		}

		public void SaveChecklists(ITake take)
		{
			// GetChecklistsFilename must already return a name for this take; the loading path
			// registers one for a new take.
			string fileName = take.TakeFile(AbstractTakeStorage.Instance.GetChecklistsFilename(take.ID));
			Serializer.Serialize(new ChecklistsAnswersContainer(m_MentalChecklists, m_MentalChecklistsFilled), fileName);
		}

		public ChecklistComponent GetChecklist(ChecklistType checklistType)
		{
			// Returns null when that checklist's XML could not be loaded.
			return m_MentalChecklists[(int)checklistType];
		}

		/// <summary>
		/// A method that tries to retrieve the checklist associated with the given <paramref name="checklistType"/>
		/// </summary>
		/// <param name="checklistType">Checklist type to get</param>
		/// <param name="checklist">The retrieved checklist or <c>null</c> if it failed</param>
		/// <returns><c>true</c> if the method succeeded</returns>
		public bool TryGetChecklist(ChecklistType checklistType, out ChecklistComponent checklist)
		{
			return (checklist = m_MentalChecklists[(int)checklistType]) != null;
		}

		public bool IsChecklistSet(ChecklistType checklistType)
		{
			return m_MentalChecklists[(int)checklistType] != null;
		}

		public bool IsChecklistFilled(ChecklistType checklistType)
		{
			return m_MentalChecklistsFilled[(int)checklistType];
		}

		public void SetChecklistFilled(ChecklistType checklistType, bool isFilled)
		{
			m_MentalChecklistsFilled[(int)checklistType] = isFilled;
		}
	}
}
