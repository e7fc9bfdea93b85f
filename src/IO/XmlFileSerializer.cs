/*
 * Saves and loads objects as XML files with XmlSerializer, logging failures and, on load,
 * returning the type's default instead of throwing.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace CYTATOR.Syverio.IO
{
    public static class XmlFileSerializer
    {
        public static void SaveFile<DataType>(DataType data, string filepath)
        {
            // A null or empty path is a silent no-op.
            if (string.IsNullOrEmpty(filepath))
            {
                return;
            }

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(DataType));
            // FileMode.Create replaces any existing file, which happens before serialization
            // starts.
            FileStream fileStream = new FileStream(filepath, FileMode.Create);
            try
            {
                xmlSerializer.Serialize(fileStream, data);
                fileStream.Flush();
            }
            catch (System.InvalidOperationException exc)
            {
                // XmlSerializer wraps problems with the type or its data in
                // InvalidOperationException.
                Debug.LogError("Error during operation : " + exc.Message);
            }
            catch (IOException exc)
            {
                Debug.LogError(string.Format("Error during serialization of type {0} : {1}", typeof(DataType), exc.Message));
            }
            finally
            {
                fileStream.Close();
            }
        }

        public static DataType LoadFile<DataType>(string path)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(DataType));
            // Opened outside the try, so a missing file throws to the caller instead of being
            // logged.
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            try
            {
                // Prohibiting DTDs and clearing the resolver stops the reader from processing
                // document type definitions or fetching external resources.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                var res =  (DataType)xmlSerializer.Deserialize(XmlReader.Create(fileStream, readerSettings));
                fileStream.Flush();
                return res;
            }
            catch (System.Exception exc)
            {
                Debug.LogError(string.Format("Error during deserialization of type {0} : {1}", typeof(DataType), exc.Message));
            }
            finally
            {
                fileStream.Dispose();
            }
            return default(DataType);
        }


    }
}
