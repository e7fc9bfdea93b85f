/*
 * Fills one row of EAWS basic posture statistics and builds the text for a detail popup.
 * Initialize must run first: it sets the index and description texts and wires the popup button.
 * UpdateStatistics then writes the effect, result and percent values, colours the outline and
 * result text by criticality, and hides the row when the posture's percent is zero. It also
 * composes a multi-line breakdown of trunk rotation, lateral bending and far reach, each pairing
 * an intensity and a derived duration with a label chosen from a fixed table. ShowAsymmetricPopup
 * opens that breakdown in an information message box.
 */
using System;
using CYTATOR.Syverio.Common;

namespace CYTATOR.Syverio.UI
{
    using Ergo;
    using Maths;
    using Statistics;
    using UI.Popups;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Holder of EAWS basic posture statistics.
    /// </summary>
    [RequireComponent(typeof(Outline))]
    public class EawsBasicPoseItem : MonoBehaviour
    {
        [SerializeField]
        Text m_BasicPostureIndexText;

        [SerializeField]
        Text m_BasicPostureDescriptionText;

        [SerializeField]
        Text m_BasicPostureEffectText;

        [SerializeField]
        Text m_AsymmetricEffectText;

        [SerializeField]
        Text m_TrunkRotationEffectText;

        [SerializeField]
        Text m_TrunkBendingEffectText;

        [SerializeField]
        Text m_FarReachEffectText;

        [SerializeField]
        Text m_BasicPostureResultText;

        [SerializeField]
        Text m_BasicPosturePercentText;

        [SerializeField]
        Button m_SubScorePopupButton;

        /// <summary>
        /// Reference values for the intensity labels; position i in this array matches label i in
        /// m_IntensitiesResult.
        /// </summary>
        readonly static int[] m_IntensitiesResultValues = { 0, 1, 2, 3, 5 };

        readonly static string[] m_IntensitiesResult = { "Slightly ≤10°", "Medium ~15°", "~20°", "Strongly 25°", "Extreme ≥30°" };
        /// <summary>
        /// Far reach labels, picked by the index ClosestTo returns over
        /// EawsAsymmetricEffect.IntensitiesResults.
        /// </summary>
        readonly static string[] m_FarReachResult = { "Arms close to the body", "60%", "80%", "Arm stretched" };
        /// <summary>
        /// Duration labels, picked by the index ClosestTo returns over the trunk or far reach
        /// duration tables.
        /// </summary>
        readonly static string[] m_DurationResult = { "0%", "6%", "15%", "20%" };

        /// <summary>
        /// Stays null until UpdateStatistics runs, which keeps the popup from opening.
        /// </summary>
        string m_AsymmetricSubScore;

        /// <summary>
        /// Initialize this GUI with a given pose.
        /// </summary>
        /// <param name="posture"> The posture handled by this GUI.</param>
        public void Initialize(BasicEawsPosture posture)
        {
            // Shown one-based: the first enum value displays as "1".
            m_BasicPostureIndexText.text = ((int)posture + 1).ToString();
            m_BasicPostureDescriptionText.text = posture.GetTranslation();
            // Clearing first keeps repeated Initialize calls from stacking several popup handlers
            // on the button.
            m_SubScorePopupButton.onClick.RemoveAllListeners();
            m_SubScorePopupButton.onClick.AddListener(ShowAsymmetricPopup);
        }

        /// <summary>
        /// Updates this GUI information.
        /// </summary>
        /// <param name="postureData">The data of this posture.</param>
        public void UpdateStatistics(BasicEawsPostureData postureData)
        {
            // N1 rounds to one decimal, e.g. 12.34 shows as "12.3" in the current culture's
            // format.
            m_BasicPostureEffectText.text = $"{postureData.BasicPostureEffect:N1}";
            m_TrunkRotationEffectText.text = $"{postureData.TrunkRotEffect}";
            m_TrunkBendingEffectText.text = $"{postureData.BendingEffect}";
            m_FarReachEffectText.text = $"{postureData.FarReachEffect}";
            m_AsymmetricEffectText.text = $"{postureData.AsymmetricEffect}";
            m_BasicPostureResultText.text = $"{postureData.BasicPosture:N1}";
            m_BasicPosturePercentText.text = $"{postureData.BasicPosturePercent:N1}%";
            // A posture never held (0%) is hidden, though its popup text is still built below.
            gameObject.SetActive(postureData.BasicPosturePercent != 0);

            // Requires a focused avatar with an assessment; the result is cast to int, so any
            // fractional part is dropped before the criticality lookup.
            Color color = ErgoController.GetColorFromCriticity(MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar.Assessment.GetCriticality((int)postureData.BasicPosture));
            GetComponent<Outline>().effectColor = color;
            m_BasicPostureResultText.color = color;

            // Reuses the texts set by Initialize, so the header reads e.g. "3 - " followed by the
            // translated description.
            string basicScoreInfo = $"{m_BasicPostureIndexText.text} - {m_BasicPostureDescriptionText.text}";
            string trunkRotationIntensity = GetTrunkRotationIntensityInfo(postureData.TrunkRotIntensity, postureData.TrunkRotEffect);
            string trunkBendingIntensity = GetTrunkBendingIntensityInfo(postureData.BendingIntensity, postureData.BendingEffect);
            string farReachIntensity = GetFarReachIntensityInfo(postureData.FarReachIntensity, postureData.FarReachEffect);

            // Each section already ends with a newline, so the sections come out separated by a
            // blank line.
            m_AsymmetricSubScore = $"{basicScoreInfo}{Environment.NewLine}{trunkRotationIntensity}{Environment.NewLine}{trunkBendingIntensity}{Environment.NewLine}{farReachIntensity}";
        }

        /// <summary>
        /// Displays a popup to show the asymmetric score.
        /// </summary>
        private void ShowAsymmetricPopup()
        {
            // Guards against clicks before any statistics have been received.
            if (string.IsNullOrWhiteSpace(m_AsymmetricSubScore) == false)
            {
                PopupManager.OpenMessageBox(m_AsymmetricSubScore, null, PopupType.Information);
            }
        }

        /// <summary>
        /// Generates trunk rotation score detail information
        /// </summary>
        /// <param name="intensity">The intensity of the trunk rotation</param>
        /// <param name="effect">The effect of the trunk rotation</param>
        /// <returns>Trunk rotation information</returns>
        private string GetTrunkRotationIntensityInfo(float intensity, int effect)
        {
            // Duration is effect divided by intensity, e.g. effect 6 and intensity 2 give 3.0;
            // zero intensity yields 0 rather than dividing by zero.
            float duration = intensity > 0f ? effect / intensity : 0f;
            // The label comes from the index ClosestTo returns over the reference values, then
            // goes through I18n.Tr for translation.
            string intensityInfo = $"{intensity:N1} ({I18n.Tr(m_IntensitiesResult[MathMisc.ClosestTo(m_IntensitiesResultValues, intensity)])})";
            // The duration label is not passed through I18n.Tr, unlike the intensity label.
            string durationInfo = $"{duration:N1} ({m_DurationResult[MathMiscf.ClosestTo(EawsAsymmetricEffect.TrunkDurationResults, duration)]})";

            return $"{I18n.Tr("Trunk rotation")} :{Environment.NewLine}{I18n.Tr("Intensity")} = {intensityInfo} | {I18n.Tr("Duration")} = {durationInfo}{Environment.NewLine}";
        }

        /// <summary>
        /// Generates trunk bending score detail information
        /// </summary>
        /// <param name="intensity">The intensity of the trunk bending</param>
        /// <param name="effect">The effect of the trunk bending</param>
        /// <returns>Trunk bending information</returns>
        private string GetTrunkBendingIntensityInfo(float intensity, int effect)

        {
            // Same duration derivation as trunk rotation; only the section title differs.
            float duration = intensity > 0f ? effect / intensity : 0f;
            string intensityInfo = $"{intensity:N1} ({I18n.Tr(m_IntensitiesResult[MathMisc.ClosestTo(m_IntensitiesResultValues, intensity)])})";
            string durationInfo = $"{duration:N1} ({m_DurationResult[MathMiscf.ClosestTo(EawsAsymmetricEffect.TrunkDurationResults, duration)]})";

            return $"{I18n.Tr("Lateral bending")} :{Environment.NewLine}{I18n.Tr("Intensity")} = {intensityInfo} | {I18n.Tr("Duration")} = {durationInfo}{Environment.NewLine}";
        }

        /// <summary>
        /// Generates far reach score detail information
        /// </summary>
        /// <param name="intensity">The intensity of the far reach</param>
        /// <param name="effect">The effect of the far reach</param>
        /// <returns>Far reach information</returns>
        private string GetFarReachIntensityInfo(float intensity, int effect)
        {
            float duration = intensity > 0f ? effect / intensity : 0f;
            // Far reach uses its own label and reference tables instead of the degree-based
            // intensity labels.
            string intensityInfo = $"{intensity:N1} ({I18n.Tr(m_FarReachResult[MathMisc.ClosestTo(EawsAsymmetricEffect.IntensitiesResults, intensity)])})";
            // Uses the far reach duration table, so the same duration can map to a different label
            // than for the trunk.
            string durationInfo = $"{duration:N1} ({m_DurationResult[MathMiscf.ClosestTo(EawsAsymmetricEffect.FarReachDurationResults, duration)]})";

            return $"{I18n.Tr("Far reach")} :{Environment.NewLine}{I18n.Tr("Intensity")} = {intensityInfo} | {I18n.Tr("Duration")} = {durationInfo}{Environment.NewLine}";
        }
    }
}
