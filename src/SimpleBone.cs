/*
 * Wraps one humanoid bone and its Transform, reading and writing rotations and displacements
 * straight through to the Transform. The members are virtual so subclasses can apply shifts; here
 * both shifts are identity.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CYTATOR.Syverio
{
    public class SimpleBone
    {
        public HumanBodyBones Bone;
        public Transform Transform;

        public SimpleBone(HumanBodyBones bone, Transform transform)
        {
            Bone = bone;
            Transform = transform;
        }
        
        /// <summary>
        /// Identity means applying the inverse shift leaves a rotation unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual Quaternion InverseLocalShift()
        {
            return Quaternion.identity;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual Quaternion InverseWorldShift()
        {
            return Quaternion.identity;
        }

        public virtual Quaternion LocalRotation
        {
            get => Transform.localRotation;
            set => Transform.localRotation = value;
        }

        public virtual Quaternion Rotation
        {
            get => Transform.rotation;
            set => Transform.rotation = value;
        }

        public virtual Displacement LocalDisplacement
        {
            // Built from the virtual LocalRotation, so a subclass override of LocalRotation also
            // changes this displacement.
            get => new Displacement(Transform.localPosition, LocalRotation);
            set => Displacement.MoveFromLocal(Transform, value);
        }

        public virtual Displacement WorldDisplacement
        {
            // Uses the virtual Rotation, so an override of Rotation carries over here.
            get => new Displacement(Transform.position, Rotation);
            set => Displacement.MoveFromWorld(Transform, value);
        }

        public virtual Vector3 Up => Transform.up;

        public virtual Vector3 Right => Transform.right;

        public virtual Vector3 Forward => Transform.forward;
    }
}
