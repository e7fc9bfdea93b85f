/*
 * Writes and reads objects to and from files with protobuf-net, opening a file stream per call and
 * disposing it in finally; protobuf failures are logged rather than thrown. The class shares the
 * library's name, so the library serializer is fully qualified.
 */
using ProtoBuf;
using System.IO;
using UnityEngine;

namespace CYTATOR.Syverio.IO
{
    public class Serializer
    {
        public static void Serialize<DataType>(DataType data, string path)
        {
            // FileMode.Create overwrites an existing file; constructor errors such as a missing
            // directory are thrown, not logged.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            try
            {
                ProtoBuf.Serializer.Serialize<DataType>(fs, data);
            }
            catch (System.InvalidOperationException exc)
            {
                Debug.LogError(string.Format("Error during serialization of type {0} : {1}", typeof(DataType), exc.Message));
            }
            catch (ProtoBuf.ProtoException exc)
            {
                Debug.LogError(string.Format("Error during serialization of type {0} : {1}", typeof(DataType), exc.Message));
            }
            finally
            {
                fs.Dispose();
            }
        }

        public static DataType Deserialize<DataType>(string path)
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            try
            {
                var data = ProtoBuf.Serializer.Deserialize<DataType>(fs);
                fs.Flush();
                return data;
            }
            catch (ProtoBuf.ProtoException exc)
            {
                Debug.LogError(string.Format("Error during deserialization of type {0} : {1}", typeof(DataType), exc.Message));
            }
            finally
            {
                fs.Dispose();
            }
            // Reached only after a logged ProtoException, giving null or zero to the caller.
            return default(DataType);
        }
    }
}
