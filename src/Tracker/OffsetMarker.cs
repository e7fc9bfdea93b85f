/*
 * Places this transform at a tracker pose combined with a stored rigid offset that is expressed in
 * the tracker's own frame. InitOffset captures that offset from two poses or copies a given one.
 * ResetOffset makes the offset the identity, so that Apply then copies the tracker pose unchanged.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Tracker
{
    public class OffsetMarker : MonoBehaviour
    {
        public MarkerRole role;

        public Displacement offset = new Displacement();

        public void Apply(Displacement trackerPose)
        {
            // The offset position is rotated into the tracker frame before it is added. For
            // example, a tracker at (1,0,0) turned 90° about Y with an offset of (0,0,1) gives the
            // position (2,0,0).
            transform.position = trackerPose.position + trackerPose.rotation * (offset.position);
            transform.rotation = trackerPose.rotation * offset.rotation;
        }

        public void InitOffset(Transform a, Transform b)
        {
            // The rotation is expressed relative to b, and the position difference is rotated into
            // b's frame.
            offset.rotation = Quaternion.Inverse(b.rotation) * a.rotation;
            offset.position = Quaternion.Inverse(b.rotation) * (a.position - b.position);
        }

        public void InitOffset(Displacement a, Displacement b)
        {
            // This uses the same math as the Transform overload, so Apply(b) afterwards puts the
            // marker exactly at pose a.
            offset.rotation = Quaternion.Inverse(b.rotation) * a.rotation;
            offset.position = Quaternion.Inverse(b.rotation) * (a.position - b.position);
        }

        public void InitOffset(Displacement d)
        {
            offset.rotation = d.rotation;
            offset.position = d.position;
        }

        public void ResetOffset()
        {
            offset.rotation = Quaternion.identity;
            offset.position = Vector3.zero;
        }
    }
}
