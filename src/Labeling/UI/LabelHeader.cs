/*
 * Header row of a label line holding its background, its lock and show toggles, its name and
 * assessment texts, and its edit and remove buttons. RangeName reads and writes the name text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class LabelHeader : AbstractHeader
    {
        /// <summary>
        /// LabelGui recolors this background on selection and highlight.
        /// </summary>
        public Image Background;

        public Toggle LockToggle;
        public Toggle ShowToggle;

        public Text Name;
        public Text Assessment;

        public Button EditButton;
        public Button RemoveButton;

        public override string RangeName
        {
            get
            {
                return Name.text;
            }
            set
            {
                Name.text = value;
            }
        }
    }
}
