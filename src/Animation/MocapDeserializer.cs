/*
 * Loads a mocap animation from a file read with protobuf-net and wraps it in a MocapAnimation. An
 * empty path or a missing file logs an error and yields null, and so does any exception thrown
 * while parsing.
 */
using System;
using System.IO;
using UnityEngine;

namespace CYTATOR.Syverio.Animation
{
    public class MocapDeserializer
    {
        public static MocapAnimation DeserializeMocapAnimation(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                Debug.LogError("MocapDeserializer: Path is empty.");
                return null;
            }

            if (!File.Exists(filePath))
            {
                Debug.LogError($"MocapDeserializer: File doesn't exist at '{filePath}'.");
                return null;
            }

            // Stays null when deserialization throws, so callers must check the result.
            MocapAnimation mocapDeserialized = null;

            using FileStream fileStream = new(filePath, FileMode.Open, FileAccess.Read);
            try
            {
                // The file holds the serializable form, and the MocapAnimation constructor builds
                // the runtime animation from it.
                mocapDeserialized =
                    new MocapAnimation(ProtoBuf.Serializer.Deserialize<MocapAnimationSerializable>(fileStream));
                fileStream.Flush();
            }
            catch (Exception e)
            {
                Debug.LogError($"MocapDeserializer: Can't deserialize mocap, {e.Message}");
            }

            return mocapDeserialized;
        }
    }
}
