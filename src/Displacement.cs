/*
 * Stores a rigid pose (position plus rotation), reads it from and writes it to Unity transforms,
 * and composes poses like transforms. The companion classes flatten the pose into plain float
 * fields that protobuf-net can serialize. Each one registers its field numbers on the default
 * RuntimeTypeModel in a static constructor and converts back through ToDisplacement, ToVector3 or
 * ToQuaternion.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

namespace CYTATOR.Syverio
{

    /// <summary>
    /// A mutable reference type; each constructor copies values, so later changes to a Displacement
    /// never reach the Transform or Displacement it was built from.
    /// </summary>
    [Serializable]
    public class Displacement
    {

        public Vector3 position;
        public Quaternion rotation;



        public Displacement()
        {
            this.position = Vector3.zero;
            this.rotation = Quaternion.identity;
        }



        /// <summary>
        /// Captures the world-space pose; FromTransformLocal gives the local values instead.
        /// </summary>
        public Displacement(Transform transform)
        {
            this.position = transform.position;
            this.rotation = transform.rotation;
        }



        public Displacement(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }



        public Displacement(Displacement displacement)
        {
            this.position = displacement.position;
            this.rotation = displacement.rotation;
        }



        /// <summary>
        /// Builds a new instance on each read, so a caller may change it without affecting anyone
        /// else.
        /// </summary>
        public static Displacement Identity
        {
            get { return new Displacement(Vector3.zero, Quaternion.identity); }
        }



        public static Displacement FromTransformLocal(Transform t)
        {
            return new Displacement(t.localPosition, t.localRotation);
        }



        public static Displacement FromTransformWorld(Transform t)
        {
            return new Displacement(t.position, t.rotation);
        }



        public static void MoveFromLocal(Transform t, Displacement d)
        {
            t.localPosition = d.position;
            t.localRotation = d.rotation;
        }



        public static void MoveFromWorld(Transform t, Displacement d)
        {
            t.position = d.position;
            t.rotation = d.rotation;
        }



        /// <summary>
        /// Copies b's world pose onto a, so the destination is the first argument.
        /// </summary>
        public static void MoveFromWorld(Transform a, Transform b)
        {
            a.position = b.position;
            a.rotation = b.rotation;
        }



        /// <summary>
        /// Returns the pose that undoes this one: rotation q⁻¹ and position q⁻¹·(−p). Example:
        /// p=(1,0,0) and q=90° about Y give position (0,0,−1), and composing the pose with its
        /// inverse returns the position to zero.
        /// </summary>
        public Displacement Inverse()
        {
            return new Displacement(Quaternion.Inverse(this.rotation) * -this.position, Quaternion.Inverse(this.rotation));
        }



        /// <summary>
        /// Applies d2 inside d1's frame: d2.position is rotated by d1.rotation (rebuilt from its
        /// Euler angles) and then offset by d1.position, and the rotations multiply d1 then d2.
        /// </summary>
        public static Displacement operator *(Displacement d1, Displacement d2)
        {
            return new Displacement(Quaternion.Euler(d1.rotation.eulerAngles) * d2.position + d1.position, d1.rotation * d2.rotation);
        }



        /// <summary>
        /// Maps a point out of d1's frame by rotating and then translating; with identity rotation
        /// and position (0,1,0), the point (2,0,0) becomes (2,1,0).
        /// </summary>
        public static Vector3 operator *(Displacement d1, Vector3 d2)
        {
            return Quaternion.Euler(d1.rotation.eulerAngles) * d2 + d1.position;
        }



        /// <summary>
        /// Unlike *, this adds the positions without rotating d2.position, while the rotations
        /// still multiply.
        /// </summary>
        public static Displacement operator +(Displacement d1, Displacement d2)
        {
            return new Displacement(d1.position + d2.position, d1.rotation * d2.rotation);
        }



        /// <summary>
        /// Subtracts the positions, and multiplies the rotations just as + does.
        /// </summary>
        public static Displacement operator -(Displacement d1, Displacement d2)
        {
            return new Displacement(d1.position - d2.position, d1.rotation * d2.rotation);
        }



        public static Displacement operator +(Displacement d1, Vector3 v1)
        {
            return new Displacement(d1.position + v1, d1.rotation);
        }



        /// <summary>
        /// Compares components exactly with no tolerance, so poses that differ only by float
        /// rounding are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            Displacement d = obj as Displacement;

            return d != null && this.position.Equals(d.position) && this.rotation.Equals(d.rotation);
        }



        public override int GetHashCode()
        {
            return base.GetHashCode();
        }



        /// <summary>
        /// Overwrites the values in place and keeps this reference, so every holder of this object
        /// sees the new pose.
        /// </summary>
        public void Set(Displacement displacement)
        {
            this.position = displacement.position;
            this.rotation = displacement.rotation;
        }

    }



    [Serializable, ProtoContract]
    public class DisplacementSerializable
    {

        [ProtoMember(1)]
        public Vector3Serializable position { get; set; }
        [ProtoMember(2)]
        public QuaternionSerializable rotation { get; set; }



        public DisplacementSerializable() { }



        static DisplacementSerializable()
        {
            if (!RuntimeTypeModel.Default.IsDefined(typeof(DisplacementSerializable)))
            {
                // Passing false skips default member inference, so only the members added below
                // are serialized, under these field numbers.
                MetaType metaType = RuntimeTypeModel.Default.Add(typeof(DisplacementSerializable), false);
                metaType.Add(1, "position");
                metaType.Add(2, "rotation");
            }
        }



        /// <summary>
        /// Allocates new wrappers for position and rotation; the parameterless constructor leaves
        /// both null, so they must be set before ToDisplacement is called.
        /// </summary>
        public DisplacementSerializable(Displacement d)
        {
            this.position = new Vector3Serializable(d.position);
            this.rotation = new QuaternionSerializable(d.rotation);
        }



        public Displacement ToDisplacement()
        {
            return new Displacement(this.position.ToVector3(), this.rotation.ToQuaternion());
        }

    }



    [Serializable, ProtoContract]
    public class Vector3Serializable
    {

        [ProtoMember(1)]
        public float x { get; set; }
        [ProtoMember(2)]
        public float y { get; set; }
        [ProtoMember(3)]
        public float z { get; set; }



        public Vector3Serializable() { }



        static Vector3Serializable()
        {
            if (!RuntimeTypeModel.Default.IsDefined(typeof(Vector3Serializable)))
            {
                MetaType metaType = RuntimeTypeModel.Default.Add(typeof(Vector3Serializable), false);
                metaType.Add(1, "x");
                metaType.Add(2, "y");
                metaType.Add(3, "z");
            }
        }



        public Vector3Serializable(Vector3 v)
        {
            this.x = v.x;
            this.y = v.y;
            this.z = v.z;
        }



        public Vector3 ToVector3()
        {
            return new Vector3(x, y, z);
        }

    }



    [Serializable, ProtoContract]
    public class QuaternionSerializable
    {

        [ProtoMember(1)]
        public float x { get; set; }
        [ProtoMember(2)]
        public float y { get; set; }
        [ProtoMember(3)]
        public float z { get; set; }
        [ProtoMember(4)]
        public float w { get; set; }



        public QuaternionSerializable() { }



        static QuaternionSerializable()
        {
            if (!RuntimeTypeModel.Default.IsDefined(typeof(QuaternionSerializable)))
            {
                MetaType metaType = RuntimeTypeModel.Default.Add(typeof(QuaternionSerializable), false);
                metaType.Add(1, "x");
                metaType.Add(2, "y");
                metaType.Add(3, "z");
                metaType.Add(4, "w");
            }
        }



        /// <summary>
        /// Stores the raw components without normalizing them, and ToQuaternion returns them
        /// unchanged.
        /// </summary>
        public QuaternionSerializable(Quaternion q)
        {
            this.x = q.x;
            this.y = q.y;
            this.z = q.z;
            this.w = q.w;
        }



        public Quaternion ToQuaternion()
        {
            return new Quaternion(x, y, z, w);
        }

    }

}
