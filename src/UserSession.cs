using System;
using System.IO;
using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio
{
	/// <summary>
	/// The user's session: the folders the program works in and the choices kept between runs
	/// (current project, rapid assessment), persisted in the player preferences.
	/// </summary>
	public class UserSession : ScriptableObjectSingleton<UserSession>
	{
		private const string PROJECT_PATH_KEY = "UserSession.ProjectPath";
		private const string PROJECT_ID_KEY = "UserSession.ProjectId";
		private const string RAPID_ASSESSMENT_KEY = "UserSession.RapidAssessment";

		/// <summary>
		/// No project: project ids start at 0, so 0 would name a real project.
		/// </summary>
		private const int NO_PROJECT_ID = -1;

		/// <summary>
		/// The user's desktop, or the home folder where the system has no desktop folder.
		/// </summary>
		public static string DesktopPath
		{
			get
			{
				var desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				return string.IsNullOrEmpty(desktop) ? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) : desktop;
			}
		}

		/// <summary>
		/// The folder of the takes' database, created when missing.
		/// </summary>
		public string DatabaseDirectory => CreatedDirectory(Path.Combine(Application.persistentDataPath, "Database"));

		/// <summary>
		/// The environmental checklist's definition, shipped with the program.
		/// </summary>
		public string EnvironmentalChecklistPath => Path.Combine(Application.streamingAssetsPath, "Checklists", "EnvironmentalChecklist.xml");

		/// <summary>
		/// The cognitive checklist's definition, shipped with the program.
		/// </summary>
		public string CognitiveChecklistPath => Path.Combine(Application.streamingAssetsPath, "Checklists", "CognitiveChecklist.xml");

		/// <summary>
		/// The folder that take folders are relative to, created when missing; by default the
		/// Takes folder of the user's data.
		/// </summary>
		public string ProjectPath
		{
			get => CreatedDirectory(PlayerPrefs.GetString(PROJECT_PATH_KEY, Path.Combine(Application.persistentDataPath, "Takes")));
			set
			{
				PlayerPrefs.SetString(PROJECT_PATH_KEY, value);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// The current project's id, -1 when none was chosen.
		/// </summary>
		public int ProjectId
		{
			get => PlayerPrefs.GetInt(PROJECT_ID_KEY, NO_PROJECT_ID);
			set
			{
				PlayerPrefs.SetInt(PROJECT_ID_KEY, value);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// The name of the rapid assessment last chosen, empty when none was.
		/// </summary>
		public string RapidAssessment
		{
			get => PlayerPrefs.GetString(RAPID_ASSESSMENT_KEY, string.Empty);
			set
			{
				PlayerPrefs.SetString(RAPID_ASSESSMENT_KEY, value);
				PlayerPrefs.Save();
			}
		}

		private static string CreatedDirectory(string path)
		{
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
