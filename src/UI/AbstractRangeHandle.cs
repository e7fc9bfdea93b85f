/*
 * Base for a handle on a DraggableRange that is linked to another handle. Subclasses convert
 * between the handle position and a stored value. InvokeOnValueChanged passes that stored field to
 * listeners of OnValueChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using CYTATOR.Syverio.Common;

namespace CYTATOR.Syverio.UI
{
    public abstract class AbstractRangeHandle : AbstractLinearRangeDraggable
    {
        public AbstractRangeHandle OtherHandle;
        public DraggableRange DraggableRange;
        [SerializeField] protected float value;

        public abstract float Value { get; set; }
        public event Action<float> OnValueChanged;

        protected void InvokeOnValueChanged()
        {
            // Raises the event with the serialized value field, not the abstract Value property.
            if (OnValueChanged != null)
                OnValueChanged(value);
        }

        public abstract void UpdateValue();

        public abstract void UpdateHandle();

        protected abstract void UpdateRange();

        /// <summary>
        /// Defers the range update to the end of the frame. Any exception it throws is logged with
        /// its message and full trace instead of propagating out of the coroutine.
        /// </summary>
        IEnumerator UpdateDraggableRangeCoroutine()
        {
            yield return new WaitForEndOfFrame();

            try
            {
                DraggableRange.UpdateDraggableRange();
            }
            catch (Exception exception)
            {
                Debug.LogError(string.Format("{0} data validation exception. Maybe a script reference is missing. {1}{2}{3}{4}",
                                            nameof(AbstractRangeHandle), Environment.NewLine, exception.Message, Environment.NewLine, exception));
            }
        }
    }
}
