/*
 * Draws the focused avatar's raw posture parameters as a table with Left, Middle and Right
 * columns, plus an EAWS column when the current assessment type is EAWS. Each OnGUI pass rebuilds
 * the value strings from the avatar's PostureParameters. Angles are rounded to whole numbers and
 * altitudes to two decimals. Short titles are then laid out beside the values in 20-pixel rows.
 * Title arrays and value arrays share indices, so their order must match.
 */
using UnityEngine;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Common;
using System;

namespace CYTATOR.Syverio.UI
{
    public class RawPostureParametersGUI : AbstractParameterGUI
    {
        public Vector2 Pos = new Vector2(10, 10);
        
        /// <summary>
        /// Titles shared by the left and right columns: index k names both leftValues[k] and
        /// rightValues[k], so these 18 entries and their order must match the assignments in OnGUI.
        /// </summary>
        private string[] sideTitles = { "ShldElv", "UArmAbd", "UArmFlx", "LArmFlx", "LArmLFlx", "HandFlx", "HandLFlx", "HandTwst", "HandAlt", "ULegFlx","ULegAbd","LLegFlx","LLegLFlx", "AklFlx", "AklLFlx", "AklTwst", "FootAlt", "Crossing" };
        /// <summary>
        /// Nine titles for the middle column, naming middleValues 0 to 8 in order.
        /// </summary>
        private string[] middleTitles = { "EyesAlt", "HeadFlx", "HeadLFlx", "HeadRot", "NeckAlt", "HeartAlt", "TrkFlx", "TrkLFlx", "TrkRot" };
        /// <summary>
        /// Six titles for the EAWS column, naming eawsValues 0 to 5 in order.
        /// </summary>
        private string[] eawsTitles = { "Rot Int", "Bend Int", "Reach Int", "ReachIndex", "LHDist", "RHDist" };

        /// <summary>
        /// The value array sizes and every loop bound follow these title lengths.
        /// </summary>
        private int SideLength => sideTitles.Length;
        private int MiddleLength => middleTitles.Length;
        private int EawsLength => eawsTitles.Length;

        void OnGUI()
        {
            var focusedAvatar = FocusedAvatar;
            
            // With no focused avatar nothing is drawn, not even the frame.
            if (focusedAvatar == null)
                return;
            
            var assessmentAvatar = focusedAvatar.AssessmentAvatar;
            var postureParameters = assessmentAvatar.PostureParameters;

            var leftValues = new string[SideLength];
            var rightValues = new string[SideLength];
            var middleValues = new string[MiddleLength];

            // Angles are rounded with Math.Round, which sends halves to the even neighbour: 12.5
            // becomes 12 and 13.5 becomes 14.
            leftValues[0] = Math.Round(postureParameters.LeftShoulderElevation).ToString();
            leftValues[1] = Math.Round(postureParameters.LeftShoulderAbductionAdduction).ToString();
            leftValues[2] =Math.Round(postureParameters.LeftShoulderFlexionExtension).ToString();
            leftValues[3] =Math.Round(postureParameters.LeftElbowFlexion).ToString();
            leftValues[4] =Math.Round(postureParameters.LeftElbowLateralFlexion).ToString();
            leftValues[5] =Math.Round(postureParameters.LeftWristFlexionExtension).ToString();
            leftValues[6] =Math.Round(postureParameters.LeftWristDeviation).ToString();
            leftValues[7] =Math.Round(postureParameters.LeftForearmPronosupination).ToString();
            // Altitudes keep two decimals by scaling by 100, rounding and dividing back: 1.237
            // becomes 123.7, then 124, then 1.24.
            leftValues[8] =(Math.Round(postureParameters.LeftHandAltitude * 100) / 100).ToString();
            leftValues[9] =Math.Round(postureParameters.LeftUpperLegForwardFlexion).ToString();
            leftValues[10] =Math.Round(postureParameters.LeftUpperLegAbduction).ToString();
            leftValues[11] =Math.Round(postureParameters.LeftLowerLegForwardFlexion).ToString();
            leftValues[12] =Math.Round(postureParameters.LeftLowerLegLateralFlexion).ToString();
            leftValues[13] =Math.Round(postureParameters.LeftAnkleForwardFlexion).ToString();
            leftValues[14] =Math.Round(postureParameters.LeftAnkleLateralFlexion).ToString();
            leftValues[15] =Math.Round(postureParameters.LeftAnkleTwist).ToString();
            leftValues[16] =(Math.Round(postureParameters.LeftFootAltitude * 100) / 100).ToString();
            // The crossing flag is shown as 1 when true and 0 when false.
            leftValues[17] =(postureParameters.LeftArmCrossingMiddleLine ? 1 : 0).ToString();

            // The right column fills the same 18 slots, in the same order, from the Right
            // parameters.
            rightValues[0] =Math.Round(postureParameters.RightShoulderElevation).ToString();
            rightValues[1] = Math.Round(postureParameters.RightShoulderAbductionAdduction).ToString();
            rightValues[2] =Math.Round(postureParameters.RightShoulderFlexionExtension).ToString();
            rightValues[3] =Math.Round(postureParameters.RightElbowFlexion).ToString();
            rightValues[4] =Math.Round(postureParameters.RightElbowLateralFlexion).ToString();
            rightValues[5] =Math.Round(postureParameters.RightWristFlexionExtension).ToString();
            rightValues[6] =Math.Round(postureParameters.RightWristDeviation).ToString();
            rightValues[7] =Math.Round(postureParameters.RightForearmPronosupination).ToString();
            rightValues[8] =(Math.Round(postureParameters.RightHandAltitude * 100) / 100).ToString();
            rightValues[9] =Math.Round(postureParameters.RightUpperLegForwardFlexion).ToString();
            rightValues[10] =Math.Round(postureParameters.RightUpperLegAbduction).ToString();
            rightValues[11] =Math.Round(postureParameters.RightLowerLegForwardFlexion).ToString();
            rightValues[12]= Math.Round(postureParameters.RightLowerLegLateralFlexion).ToString();
            rightValues[13] =Math.Round(postureParameters.RightAnkleForwardFlexion).ToString();
            rightValues[14] =Math.Round(postureParameters.RightAnkleLateralFlexion).ToString();
            rightValues[15] =Math.Round(postureParameters.RightAnkleTwist).ToString();
            rightValues[16] =(Math.Round(postureParameters.RightFootAltitude * 100) / 100).ToString();
            rightValues[17] =(postureParameters.RightArmCrossingMiddleLine ? 1 : 0).ToString();

            // Middle slots 0, 4 and 5 are altitudes with two decimals; the other slots are rounded
            // angles.
            middleValues[0] =(Math.Round(postureParameters.EyesAltitude * 100) / 100).ToString();
            middleValues[1] =Math.Round(postureParameters.NeckFlexionExtension).ToString();
            middleValues[2] =Math.Round(postureParameters.NeckLateralBending).ToString();
            middleValues[3] =Math.Round(postureParameters.NeckAxialRotation).ToString();
            middleValues[4] =(Math.Round(postureParameters.NeckAltitude * 100) / 100).ToString();
            middleValues[5] =(Math.Round(postureParameters.HeartAltitude * 100) / 100).ToString();
            middleValues[6] =Math.Round(postureParameters.TrunkFlexionExtension).ToString();
            middleValues[7] =Math.Round(postureParameters.TrunkLateralBending).ToString();
            middleValues[8] =Math.Round(postureParameters.TrunkAxialRotation).ToString();

            var isEaws = Assessment == RapidAssessment.Eaws;
            // The EAWS column needs 110 more pixels, so the outer box widens from 360 to 470.
            var width = isEaws ? 470 : 360;

            // Box headings go through I18n.Tr, while the row titles are drawn exactly as written.
            GUI.Box(new Rect(Pos.x, Pos.y, width, 450), I18n.Tr("Posture") );
            GUI.Box(new Rect(Pos.x + 20, Pos.y + 40, 100, 390), I18n.Tr("Left"));
            GUI.Box(new Rect(Pos.x + 130, Pos.y + 40, 100, 390), I18n.Tr("Middle"));
            GUI.Box(new Rect(Pos.x + 240, Pos.y + 40, 100, 390), I18n.Tr("Right"));

            // Row k of a column sits at y + 70 + 20k, so the last side row (k = 17) is at y + 410
            // and ends at y + 430, where the 390-high boxes starting at y + 40 end.
            for (var i = 0; i < SideLength; ++i)
            {
                // Each 60-pixel title is followed directly by its 30-pixel value, 60 pixels to the
                // right.
                GUI.Label(new Rect(Pos.x + 25, Pos.y + 70 + 20 * i, 60, 20), sideTitles[i], GUIStyle);
                GUI.Label(new Rect(Pos.x + 85, Pos.y + 70 + 20 * i, 30, 20), leftValues[i], GUIStyle);
            }

            for (var i = 0; i < MiddleLength; ++i)
            {
                GUI.Label(new Rect(Pos.x + 135, Pos.y + 70 + 20 * i, 60, 20), middleTitles[i], GUIStyle);
                GUI.Label(new Rect(Pos.x + 195, Pos.y + 70 + 20 * i, 30, 20), middleValues[i], GUIStyle);
            }

            for (var i = 0; i < SideLength; ++i)
            {
                GUI.Label(new Rect(Pos.x + 245, Pos.y + 70 + 20 * i, 60, 20), sideTitles[i], GUIStyle);
                GUI.Label(new Rect(Pos.x + 305, Pos.y + 70 + 20 * i, 30, 20), rightValues[i], GUIStyle);
            }

            // The basic posture sits under the middle column's nine rows, at y + 70 + 180 = y +
            // 250, in a 120-pixel label from x + 120 that spans the middle box.
            GUI.Label(new Rect(Pos.x + 120, Pos.y + 70 + 20 * MiddleLength, 120, 20), postureParameters.BasicPosture.ToString(), GUIStyle);

            if (isEaws)
            {
                GUI.Box(new Rect(Pos.x + 350, Pos.y + 40, 100, 390), I18n.Tr("EAWS"));
                // Reached only when the assessment type is EAWS; the focused avatar's assessment
                // is then read through its Eaws members.
                var eaws = focusedAvatar.Assessment as Eaws;
                var eawsValues = new string[EawsLength];
                // "N0" rounds to a whole number and adds the current culture's group separators,
                // so 1234.6 shows as 1,235 in an English culture.
                eawsValues[0] = eaws.AsymmetricEffect.TrunkRotationIntensity.ToString("N0");
                eawsValues[1] = eaws.AsymmetricEffect.TrunkLateralBendingIntensity.ToString("N0");
                eawsValues[2] = eaws.AsymmetricEffect.FarReachIntensity.ToString("N0");
                // The lower-arm index is shown as a percentage under the ReachIndex title: 0.426
                // becomes 42.6, which is formatted as 43%.
                eawsValues[3] = string.Format("{0:N0}%", eaws.EawsParameters.LowerArmIndex * 100);
                // Hand distances keep two decimals with "N2", so 0.456 shows as 0.46.
                eawsValues[4] = postureParameters.LeftHandDistanceAway.ToString("N2");
                eawsValues[5] = postureParameters.RightHandDistanceAway.ToString("N2");

                for (var i = 0; i < EawsLength; ++i)
                {
                    GUI.Label(new Rect(Pos.x + 355, Pos.y + 70 + 20 * i, 60, 20), eawsTitles[i], GUIStyle);
                    GUI.Label(new Rect(Pos.x + 415, Pos.y + 70 + 20 * i, 30, 20), eawsValues[i], GUIStyle);
                }
                // The EAWS posture label sits below the six EAWS rows, at y + 70 + 120 = y + 190.
                GUI.Label(new Rect(Pos.x + 340, Pos.y + 70 + 20 * EawsLength, 120, 20), eaws.EawsParameters.EawsPosture.ToString(), GUIStyle);
            }
        }
    }
}
