/*
 * Groups several axed widgets as children and drives them together. Set-up initializes each listed
 * component after its own axes. ResetWidget and the update, draw, show and hide calls are
 * forwarded to every component in list order. Its own UpdateWidget and DrawWidget do nothing, so
 * the base end-of-frame redraw leaves the components alone; callers use UpdateDrawComponents for
 * that.
 */
using System.Collections.Generic;
using UnityEngine;
namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Axed Composite")]
    public class AxedCompositeWidget : AbstractAxedWidget
    {
        [Header("Composite fields")]
        public List<AbstractAxedWidget> Components = new List<AbstractAxedWidget>();

        #region Behaviour
        protected override void SetUpWidget()
        {
            base.SetUpWidget();
            foreach (AbstractAxedWidget axedWidget in Components)
            {
                axedWidget.Initialize();
            }
        }

        public override void ResetWidget()
        {
            foreach (AbstractAxedWidget axedWidget in Components)
            {
                axedWidget.ResetWidget();
            }
        }

        public T AddComponent<T>() where T : AbstractAxedWidget
        {
            // The new widget is created on a child GameObject of this one and then recorded in the
            // list.
            T widget = WidgetFactory.CreateWidget<T>(transform);
            Components.Add(widget);
            return widget;
        }

        public void ClearComponents()
        {
            // Removes this widget's children, then empties the list.
            transform.DestroyChildren();
            Components.Clear();
        }

        public virtual void UpdateComponents()
        {
           foreach (AbstractAxedWidget axedWidget in Components)
            {
                axedWidget.UpdateWidget();
            }
        }

        public virtual void DrawComponents()
        {
            foreach (AbstractAxedWidget axedWidget in Components)
            {
                axedWidget.DrawWidget();
            }
        }

        /// <summary>
        /// Updates every component before drawing any of them.
        /// </summary>
        public void UpdateDrawComponents()
        {
            UpdateComponents();
            DrawComponents();
        }

        public void HideComponents()
        {
            foreach (AbstractAxedWidget axedWidget in Components)
            {
                axedWidget.HideWidget();
            }
        }

        public void ShowComponents()
        {
            foreach (AbstractAxedWidget axedWidget in Components)
            {
                axedWidget.ShowWidget();
            }
        }

        public override void UpdateWidget() { }

        public override void DrawWidget() { }
        #endregion
    }
}
