using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// This script controls the state of an expandable section.
    /// It contains methods to manage the collapsed and expanded states of the section.
    /// 
    /// Each Expandable section has form with two visual states :
    /// 1. Collapsed: it takes less vertical space and the content isn't visible
    /// 2. Expanded: content is visible and it takes the maximum vertical space
    /// </summary>
    [AddComponentMenu("UI/Expandable Section")]
    public class ExpandableSectionController : MonoBehaviour
    {
        #region Public Fields
        //this sprite is used when the state is Expanded
        public Image ExpandedImage;

        //this sprite is used when the state is Collapsed
        public Image CollapsedImage;
        
        //button with the expanded and collapsed images attached
        public Button ExpandButton;

        //the title of the expandable section
        public Text Header;
       
        //holds all the UI elements that are contained within the expandable section
        public GameObject Content;

        //By default the section is expanded?
        public bool DefaultIsExpanded = false;

        //should initialization be done on OnEnable ?
        public bool InitializeOnEnable = false;
        #endregion

        #region Expanded Property
        /// <summary>
        /// The setter requires every referenced object to be assigned; any missing one throws.
        /// </summary>
        private bool expanded;
        public bool Expanded
        {
            get => expanded;
            set
            {
                expanded = value;

                Content.SetActive(expanded);
                ExpandedImage.gameObject.SetActive(expanded);
                CollapsedImage.gameObject.SetActive(!expanded);

                // Swaps the button's target graphic so its transitions tint the visible icon.
                ExpandButton.image = expanded ? ExpandedImage : CollapsedImage;
            }
        }
        #endregion

        #region MonoBehaviour methods
        /// <summary>
        /// With InitializeOnEnable, the section resets to its default state every time it is
        /// re-enabled, not only once.
        /// </summary>
        private void OnEnable()
        {
            if (InitializeOnEnable)
                InitializeState();
        }

        void Start()
        {
            if (!InitializeOnEnable)
                InitializeState();

            // The listener is added only in Start, so a disabled-then-enabled section does not
            // register Switch twice.
            ExpandButton.onClick.AddListener(Switch);
        }
        #endregion

        #region Public methods

        public void InitializeState()
        {
            Expanded = DefaultIsExpanded;
        }

        public void Expand()
        {
            Expanded = true;
        }
        public void Collapse()
        {
            Expanded = false;
        }

        public void Switch()
        {
            Expanded = !Expanded;
        }

        public void ChangeHeaderText(string text)
        {
            Header.text = text;
        }

        public void ClearContent()
        {
            Content.transform.DestroyChildren();
        }

        public void AppendContent(Transform content)
        {
            // Passing false keeps the content's local layout rather than its world position.
            content.SetParent(Content.transform, false);
        }
        #endregion
    }
}
