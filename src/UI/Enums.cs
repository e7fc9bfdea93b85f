/*
 * UI enumerations: kinds of panel, kinds of stamp measurement, and avatar color gradients.
 */
namespace CYTATOR.Syverio.UI {
    /// <summary>
    /// The members are grouped by line: storage lists, timelines and players, statistics, then
    /// checklists.
    /// </summary>
    public enum GuiPanelType {
        Projects, Takes, 
        LiveTimeline, DashboardTimeline, AssessmentResult, SnapAssessment, Recorder, Replayer,
        MSDStatistics, ManualHandlingStatistics,
        EnvironmentalChecklist, CognitiveChecklist 
    }
    public enum StampType {
        Distance, Duration, Temperature, Decibel
    }
    public enum AvatarColorTheme {
        WhiteToRed, GreenToRed
    }
}
