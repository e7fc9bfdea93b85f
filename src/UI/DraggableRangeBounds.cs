/*
 * Holds the value limits of a draggable range and raises OnBoundChange whenever they change, and
 * DraggableRange listens to that event to lay itself out again. The setters keep minimum below
 * maximum and keep minRange between 0 and the span. Resizes and inspector edits are applied at the
 * end of the frame.
 */
using System;
using System.Collections;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(RectTransform)), ExecuteInEditMode]
    public class DraggableRangeBounds : MonoBehaviour
    {
        private bool rectUpdate = false;
        
        [SerializeField]
        private float minimum = 0;
        [SerializeField]
        private float maximum = 1;
        [SerializeField]
        private float minRange = 0;
        
        public event Action OnBoundChange;

        public float Minimum
        {
            get => minimum;
            set
            {
                // A value at or above maximum becomes maximum - 1. For example, maximum 1 and
                // value 5 give 0.
                minimum = (value < maximum) ? value : maximum - 1;
                ValidateMinRange = minRange;
                OnBoundChange?.Invoke();
            }
        }
        public float Maximum
        {
            get => maximum;
            set
            {
                maximum = (value > minimum) ? value : minimum + 1;
                ValidateMinRange = minRange;
                OnBoundChange?.Invoke();
            }
        }
        private float ValidateMinRange
        {
            // Clamps to 0..Range, which is why the bound setters rerun it after moving a bound.
            set => minRange = Mathf.Clamp(value, 0, Range);
        }
        public float MinRange
        {
            get => minRange;
            set
            {
                ValidateMinRange = value;
                OnBoundChange?.Invoke();
            }
        }
        public float Range => maximum - minimum;
        /// <summary>
        /// Distance the range start can travel. For example, with 0..100 and minRange 10 it is 90.
        /// </summary>
        public float MaxUnselectedRange => maximum - minimum - minRange;

        public void SetBounds(float min, float max)
        {
            // A pair with min not below max is ignored, and no event is raised.
            if(min < max)
            {
                minimum = min;
                maximum = max;
                ValidateMinRange = minRange;
                OnBoundChange?.Invoke();
            }
        }

        private IEnumerator OnDimensionsChangeCoroutine()
        {
            yield return new WaitForEndOfFrame();

            OnBoundChange?.Invoke();

            rectUpdate = false;
        }
        private void OnValidate()
        {
            if(gameObject.activeInHierarchy && transform.lossyScale != Vector3.zero)
            {
                // Inspector edits are applied a frame later by reassigning Maximum, which checks
                // minRange again and raises the event.
                StartCoroutine(C_UpdateBounds());
            }

        }

        private IEnumerator C_UpdateBounds()
        {
            yield return new WaitForEndOfFrame();

            try
            {
                this.Maximum = this.maximum;
            }
            catch (NullReferenceException e)
            {
                Debug.LogError("Missing link on draggable range : " + Environment.NewLine + e.Message + Environment.NewLine + e.ToString());
            }
        }
        private void OnDisable()
        {
            // Disabling stops running coroutines, so a pending resize event will not clear the flag.
            rectUpdate = false;
        }
        private void OnRectTransformDimensionsChange()
        {
            // rectUpdate turns many size changes in one frame into a single deferred event.
            if (!rectUpdate && isActiveAndEnabled)
            {
                rectUpdate = true;
                StartCoroutine(OnDimensionsChangeCoroutine());
            }
        }
    }
}
