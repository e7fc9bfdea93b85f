/*
 * Base lifecycle for UI widgets, driving set-up, redraw and visibility from Unity messages. Awake
 * runs SetUpWidget once, OnEnable and OnDisable show and hide the widget, and transform or size
 * changes trigger a redraw. Redraws requested through LateUpdateDrawWidget are merged into a
 * single UpdateWidget plus DrawWidget call, run by an end-of-frame coroutine. The Hidden flag
 * keeps Show and Hide from running twice in a row.
 */
using UnityEngine;
namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class AbstractWidget : MonoBehaviour, IWidget
    {
        #region Fields
        /// <summary>
        /// Serialized but hidden from the inspector. OnDestroy sets it back to false.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private bool initialized;
        private bool lateUpdate = false;
        #endregion

        #region Properties
        public bool Hidden
        {
            get;
            private set;
        } = true;

        public bool Initialized
        {
            get
            {
                return initialized;
            }
            private set
            {
                initialized = value;
            }
        }
        #endregion

        #region Behaviour
        protected abstract void SetUpWidget();

        public abstract void ResetWidget();

        public void Initialize()
        {
            // The flag is set before SetUpWidget, so a nested call to Initialize during set-up
            // returns at once.
            if (!Initialized)
            {
                Initialized = true;
                SetUpWidget();
            }
        }
        
        protected virtual void Awake()
        {            
            Initialize();         
        }

        protected virtual void OnEnable()
        {
            if (Initialized)
            {
                ShowWidget();
            }            
        }

        protected virtual void Start()
        {
            LateUpdateDrawWidget();
        }

        private void Update()
        {
            // Update only redraws, without updating. LateUpdate clears hasChanged after all
            // updates, so each transform change causes one redraw.
            if (transform.hasChanged)
            {
                DrawWidget();
            }
        }

        private void LateUpdate()
        {
            if (transform.hasChanged)
            {
                transform.hasChanged = false;
            }
        }

        protected virtual void OnRectTransformDimensionsChange()
        {
            // Only an active, initialized widget schedules a redraw when its rect size changes.
            if (isActiveAndEnabled && Initialized)
            {
                LateUpdateDrawWidget();
            }
        }

        protected virtual void OnDisable()
        {
            if (Initialized)
            {
                HideWidget();
            }
            // Cleared on disable so that the next LateUpdateDrawWidget call can schedule again.
            lateUpdate = false;
        }

        protected virtual void OnDestroy()
        {
            Initialized = false;
        }

        public void UpdateDrawWidget()
        {
            UpdateWidget();
            DrawWidget();
        }

        public void LateUpdateDrawWidget()
        {
            // Requests made while a draw is pending are dropped. For example, three size changes
            // within one frame cause a single update and draw.
            if (!lateUpdate)
            {
                lateUpdate = true;
                this.StartEndOfFrameCoroutine(OnLateUpdateDrawWork);
            }
        }

        public abstract void UpdateWidget();

        public abstract void DrawWidget();

        public void ShowWidget()
        {
            // Hidden starts true, so the first ShowWidget call runs Show.
            if (Hidden)
            {
                Show();
            }
        }

        public void HideWidget()
        {
            if (!Hidden)
            {
                Hide();
            }            
        }

        protected virtual void Show()
        {
            Hidden = false;
        }

        protected virtual void Hide()
        {
            Hidden = true;
        }

        private void OnLateUpdateDrawWork()
        {
            UpdateDrawWidget();
            lateUpdate = false;
        }
        #endregion
    }
}
