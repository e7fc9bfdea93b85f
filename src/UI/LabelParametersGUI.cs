/*
 * Draws every AssessmentMeasure of the focused avatar's label parameters as name/value rows, in a
 * panel split into two Measure/Value column pairs. The enum is walked in declaration order. The
 * first half plus one go in the left pair and the rest in the right pair, and each pair starts at
 * y + 45 with 20-pixel rows.
 */
using UnityEngine;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using System;

namespace CYTATOR.Syverio.UI
{

    public class LabelParametersGUI : AbstractParameterGUI
    {
        public Vector2 pos = new Vector2(380, 10);
        public Vector2 size = new Vector2(545, 400);

        void OnGUI()
        {
            GUI.Box(new Rect(pos.x, pos.y, size.x, size.y), "Labels parameters");
            GUI.Box(new Rect(pos.x + 5, pos.y + 25, 160, size.y - 30), "Measure");
            GUI.Box(new Rect(pos.x + 170, pos.y + 25, 100, size.y - 30), "Value");
            GUI.Box(new Rect(pos.x + 275, pos.y + 25, 160, size.y - 30), "Measure");
            GUI.Box(new Rect(pos.x + 440, pos.y + 25, 100, size.y - 30), "Value");

            var i = 0;
            var j = 0;
            // Integer division: 9 measures give middle = 4, so indices 0 to 4 (five rows) go left
            // and 5 to 8 go right; 10 measures give middle = 5, so six rows go left and four go
            // right.
            var middle = Enum.GetNames(typeof(AssessmentMeasure)).Length / 2;
            var labelParameters = FocusedAvatar.AssessmentAvatar.LabelParameters;

            foreach (AssessmentMeasure type in Enum.GetValues(typeof(AssessmentMeasure)))
            {
                var measure = labelParameters.GetMeasure(type);

                // j counts right-column rows on its own, while i advances in both branches so it
                // always equals the enum position.
                if (i > middle)
                {
                    GUI.Label(new Rect(pos.x + 275, pos.y + 45 + 20 * j, 160, 20), type.ToString(), GUIStyle);
                    GUI.Label(new Rect(pos.x + 440, pos.y + 45 + 20 * j, 100, 20), measure.ToString(), GUIStyle);
                    j += 1;
                }
                else
                {
                    GUI.Label(new Rect(pos.x + 5, pos.y + 45 + 20 * i, 160, 20), type.ToString(), GUIStyle);
                    GUI.Label(new Rect(pos.x + 170, pos.y + 45 + 20 * i, 100, 20), measure.ToString(), GUIStyle);
                }

                i += 1;
            }
        }
    }

    


}
