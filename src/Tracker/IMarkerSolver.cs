/*
 * Marker solver contract. It tries to attach and reports failure, pose saving, success or both,
 * detaches, and manages offset markers that are created per role from a rigidbody transform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Tracker
{
    /// <summary>
    /// Marker solver interface
    /// </summary>
    public interface IMarkerSolver
    {
        AttachResult TryAttach();
        void Detach();
        void SetTargetsParent(Transform parent);
        void GenerateOffsetMarker(MarkerRole bone, Transform rigidbody);
        void RemoveOffsetMarker(OffsetMarker offset);
        List<OffsetMarker> GetMarkers();
        /// <summary>
        /// Looks up a single offset marker by role, while GetMarkers returns all of them as a list.
        /// </summary>
        OffsetMarker GetOffsetMarker(MarkerRole role);
    }
}
