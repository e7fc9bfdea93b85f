/*
 * Draws a Measure/Value table of the focused avatar's BasicAssessmentScore for the current rapid
 * assessment, with rows taken from a different score enum for each assessment type. OnGUI draws
 * the frame, then sets the height and calls the row routine for the type. Rows sit 20 pixels apart
 * from 45 below the panel top, and a missing score shows as 0.
 */
using UnityEngine;
using System;
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.UI
{
    public class AssessmentScoreGUI : AbstractParameterGUI
    {
        public Vector2 m_Position = Vector2.zero;
        private readonly int m_Width = 275;
        /// <summary>
        /// Reassigned in OnGUI for each assessment; the boxes are drawn before the switch, so a
        /// changed height shows from the next GUI pass.
        /// </summary>
        private int m_Height = 260;

        void OnGUI()
        {
            GUI.Box(new Rect(m_Position.x, m_Position.y, m_Width, m_Height), "Assessment Scores");
            GUI.Box(new Rect(m_Position.x + 5, m_Position.y + 25, 160, m_Height - 30), "Measure");
            GUI.Box(new Rect(m_Position.x + 170, m_Position.y + 25, 100, m_Height - 30), "Value");

            switch (Assessment)
            {
                case RapidAssessment.Rula:
                    m_Height = 260;
                    ShowRulaRebaScore();
                    break;
                case RapidAssessment.Reba:
                    m_Height = 280;
                    ShowRulaRebaScore();
                    break;
                case RapidAssessment.Eaws:
                    m_Height = 470;
                    ShowEawsWholeScore();
                    break;
                case RapidAssessment.Muri:
                    m_Height = 280;
                    ShowMuriScore();
                    break;
                // ErgoSquare gets no rows here: only the frame is drawn, at whatever height was
                // last set.
                case RapidAssessment.ErgoSquare:
                    break;
            }
        }

        void ShowRulaRebaScore()
        {
            var i = 0;
            // Rows follow RapidScore's declaration order, and each value is read from Result at
            // the member's integer value.
            foreach (RapidScore type in Enum.GetValues(typeof(RapidScore)))
            {
                // For RULA the loop ends at Legs, so Legs and every member declared after it are
                // left out; REBA shows them all.
                if (Assessment == RapidAssessment.Rula && type == RapidScore.Legs)
                    return;
                
                // When GetScore returns null the row shows 0. Row i is drawn at y + 45 + 20i, so
                // the third row (i = 2) is at y + 85.
                var assessmentScore = FocusedAvatar.Assessment.GetScore<BasicAssessmentScore>()?.Result[(int) type] ?? 0;
                GUI.Label(new Rect(m_Position.x + 5, m_Position.y + 45 + 20 * i, 160, 20), type.ToString(),GUIStyle);
                GUI.Label(new Rect(m_Position.x + 170, m_Position.y + 45 + 20 * i, 100, 20), assessmentScore.ToString(),GUIStyle);
                i += 1;
            }
        }

        void ShowEawsWholeScore()
        {
            var i = 0;
            
            foreach (EawsWholeScore type in Enum.GetValues(typeof(EawsWholeScore)))
            {
                var assessmentScore = FocusedAvatar.Assessment.GetScore<BasicAssessmentScore>()?.Result[(int) type] ?? 0;
                GUI.Label(new Rect(m_Position.x + 5, m_Position.y + 45 + 20 * i, 160, 20), type.ToString(),GUIStyle);
                GUI.Label(new Rect(m_Position.x + 170, m_Position.y + 45 + 20 * i, 100, 20), assessmentScore.ToString(),GUIStyle);
                i += 1;
            }

            // Skipping an index leaves one blank 20-pixel row between the whole-score rows and the
            // posture rows.
            i += 1; // Separation
            
            foreach (EawsPostureScore type in Enum.GetValues(typeof(EawsPostureScore)))
            {
                // Posture rows read MiddleSideTab, not Result, at each EawsPostureScore member's
                // integer value.
                var assessmentScore = FocusedAvatar.Assessment.GetScore<BasicAssessmentScore>()?.MiddleSideTab[(int) type] ?? 0;
                // For BasicPostureState the label is the value itself cast to BasicEawsPosture, so
                // the row names the posture while the Value column still shows the raw number.
                var label = type.Equals(EawsPostureScore.BasicPostureState) ? ((BasicEawsPosture) assessmentScore).ToString() : type.ToString();
                GUI.Label(new Rect(m_Position.x + 5, m_Position.y + 45 + 20 * i, 160, 20), label,GUIStyle);
                GUI.Label(new Rect(m_Position.x + 170, m_Position.y + 45 + 20 * i, 100, 20), assessmentScore.ToString(),GUIStyle);
                i += 1;
            }
        }
        
        

        void ShowMuriScore()
        {
            // Whole score
            var assessmentScore = FocusedAvatar.Assessment.GetScore<BasicAssessmentScore>()?.Result[0] ?? 0;
            // The overall MURI score is Result[0] and takes the first row, at y + 45.
            GUI.Label(new Rect(m_Position.x + 5, m_Position.y + 45, 160, 20), "Score",GUIStyle);
            GUI.Label(new Rect(m_Position.x + 170, m_Position.y + 45, 100, 20), assessmentScore.ToString(),GUIStyle);

            // Left right Score
            var i = 1;
            // Per-side rows start at i = 1, below the overall score, and read MiddleSideTab at
            // each MuriScore member's integer value.
            foreach (MuriScore type in Enum.GetValues(typeof(MuriScore)))
            {
                var muriScore = FocusedAvatar.Assessment.GetScore<BasicAssessmentScore>()?.MiddleSideTab[(int) type] ?? 0;
                GUI.Label(new Rect(m_Position.x + 5, m_Position.y + 45 + 20 * i, 160, 20), type.ToString(),GUIStyle);
                GUI.Label(new Rect(m_Position.x + 170, m_Position.y + 45 + 20 * i, 100, 20), muriScore.ToString(),GUIStyle);
                i += 1;
            }
        }
    }
}
