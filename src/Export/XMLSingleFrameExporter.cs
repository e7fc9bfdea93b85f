/*
 * Exports the focused avatar's current posture parameters and score as one XML frame with time
 * stamp 0.
 */
using System;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public class XMLSingleFrameExporter<ExportData> : XMLExporter<ExportData> where ExportData : AbstractExportData, new()
    {
        #region AbstractExporter

        public override Assessment Assessment => Assessment.None;

        #endregion

        #region Protected

        protected override XMLExportContainer<ExportData> CreateExportData()
        {
            const int SINGLE_FRAME = 0;
            var avatar = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar;
            var container = new XMLExportContainer<ExportData>(1);

            // Activator creates the frame object of the generic type; SetData is called without an
            // activity name, so its default applies.
            var frameData = (ExportData) Activator.CreateInstance(typeof(ExportData));
            frameData.SetData(SINGLE_FRAME, avatar.AssessmentAvatar.PostureParameters, avatar.Assessment.Score);
            container.ExportData.Add(frameData);

            return container;
        }

        #endregion
    }
}
