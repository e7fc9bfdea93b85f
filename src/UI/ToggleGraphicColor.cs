/*
 * Tints a set of graphics with one color while a Toggle is on and another while it is off. It
 * updates on each value change and once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class ToggleGraphicColor : MonoBehaviour
    {
        [SerializeField]
        private Graphic[] m_Graphics = new Graphic[0];

        [SerializeField]
        private Color m_ActiveColor;
        [SerializeField]
        private Color m_InactiveColor;

        [SerializeField]
        private Toggle m_Toggle;

        private void Start()
        {
            if (!m_Toggle)
            {
                m_Toggle = GetComponent<Toggle>();
            }
            // If no graphics are set, the graphic on this object is used. It may be null, and
            // UpdateColors skips null entries.
            if (m_Graphics == null || m_Graphics.Length == 0)
            {
                m_Graphics = new Graphic[] { GetComponent<Graphic>() };
            }

            if (m_Toggle)
            {
                // Applying the current state right away sets the colors before any change happens.
                m_Toggle.onValueChanged.AddListener(UpdateColors);
                UpdateColors(m_Toggle.isOn);
            }
            else
                Debug.LogError("ToggleGraphicColor: missing m_Toggle reference.");
        }
        private void UpdateColors(bool isOn)
        {
            var c = isOn ? m_ActiveColor : m_InactiveColor;
            foreach (var graphic in m_Graphics)
            {
                if (graphic)
                {
                    graphic.color = c;
                }
            }
        }
    }
}
