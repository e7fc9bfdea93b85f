/*
 * Combines the filled mesh with a LineGraphWidgetDrawer outline on the same object. Each lifecycle
 * call goes to the outline first and then to the mesh. Setting Color sets both colours.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(LineGraphWidgetDrawer))]
    [AddComponentMenu("UI/Widget/Graph Drawer (Outlined Mesh)")]
    public class OutlinedMeshGraphWidgetDrawer : MeshGraphWidgetDrawer, IGraphWidgetDrawer
    {
        LineGraphWidgetDrawer m_OutlineDrawer;

        /// <summary>
        /// The outline drawer is assigned in Initialize, so Initialize must run before Color is
        /// set.
        /// </summary>
        public override Color Color { get => base.Color; set => base.Color = m_OutlineDrawer.Color = value; }

        public override void Initialize()
        {
            // The Initialized guard makes the outline get fetched and initialized only once, even
            // if Initialize is called again.
            if (!Initialized)
            {
                m_OutlineDrawer = GetComponent<LineGraphWidgetDrawer>();
                m_OutlineDrawer.Initialize();
            }
            base.Initialize();
        }

        public override void ResetWidget()
        {
            m_OutlineDrawer.ResetWidget();
            base.ResetWidget();
        }

        public override void UpdateWidget()
        {
            m_OutlineDrawer.UpdateWidget();
            base.UpdateWidget();
        }

        public override void DrawWidget()
        {
            m_OutlineDrawer.DrawWidget();
            base.DrawWidget();
        }

        public override void ShowWidget()
        {
            m_OutlineDrawer.ShowWidget();
            // The base call here is MeshGraphWidgetDrawer's ShowWidget, which does nothing, so
            // only the outline reacts.
            base.ShowWidget();
        }

        public override void HideWidget()
        {
            m_OutlineDrawer.HideWidget();
            base.HideWidget();
        }
    }
}
