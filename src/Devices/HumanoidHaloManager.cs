using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.Devices
{
    /// <summary>
    /// Class that manages the halo of a humanoid.
    /// </summary>
    [RequireComponent(typeof(SyverioAvatar))]
    public class HumanoidHaloManager : MonoBehaviour
    {
        /// <summary>
        /// Offset for the position of the halo
        /// </summary>
        private readonly Vector3 m_HaloOffset = new Vector3(0f, 0.3f, 0f);

        /// <summary>
        /// Instantiated under the head bone in Awake. Awake runs before OnEnable, so the halo
        /// exists when OnEnable applies the current focus.
        /// </summary>
        [SerializeField]
        private Transform m_HaloPrefab;
        
        private Transform m_HaloInstance;
        private SyverioAvatar m_Avatar;

        /// <summary>
        /// If the avatar is focused.
        /// </summary>
        private bool m_Focused;

        /// <summary>
        /// Called when the object is enabled
        /// </summary>
        private void OnEnable()
        {
            // Get the ergo controller
            ErgoController ergoController = ErgoController.Instance;
            
            // Subscribe to avatar focused instance
            if (ergoController)
            {
                ergoController.OnAvatarFocused += FocusHumanoid;
                // Applies the current focus at once instead of waiting for the next
                // OnAvatarFocused.
                FocusHumanoid(ergoController.FocusedAvatar);
            }
        }

        /// <summary>
        /// Called when the object is instantiated
        /// </summary>
        private void Awake()
        {
            m_Avatar = GetComponent<SyverioAvatar>();
            m_HaloInstance = Instantiate(m_HaloPrefab, m_Avatar.Animator.GetBoneTransform(HumanBodyBones.Head)).transform;
        }

        /// <summary>
        /// Called when the object is updated.
        /// </summary>
        private void Update()
        {
            // Follows the head position every frame with a fixed world-space offset of 0.3 upward,
            // so head rotation does not swing the halo.
            m_HaloInstance.position = m_HaloInstance.parent.position + m_HaloOffset;
        }

        /// <summary>
        /// Called when the object is disabled
        /// </summary>
        private void OnDisable()
        {
            // Get the ergo controller
            ErgoController ergoController = ErgoController.Instance;

            // Unsubscribe to avatar focused instance
            if (ergoController)
            {
                // Unsubscribing keeps the controller from calling into a disabled or destroyed
                // halo manager.
                ergoController.OnAvatarFocused -= FocusHumanoid;
            }
        }

        /// <summary>
        /// Focus an humanoid (common of human and ghost)
        /// </summary>
        private void FocusHumanoid(SyverioAvatar avatar)
        {
            // Check if this and the avatar are the same
            m_Focused = m_Avatar == avatar;

            // Check if the halo instance isn't empty
            if (m_HaloInstance)
            {
                // Set the halo active or not depending of the focus
                m_HaloInstance.gameObject.SetActive(m_Focused);
            }
        }
    }
}
