using System;
using System.IO;
using System.Xml.Serialization;

namespace Inventory
{
    /// <summary>
    /// Class to use for object serializing and deserializing for saving those into the file
    /// </summary>
    public class XMLSerializerObject
    {
        #region constructor

        /// <summary>
        /// default constructor
        /// </summary>
        public XMLSerializerObject()
        {
        }
        #endregion constructor

        #region public methods

        /// <summary>
        /// writes the data in provided file in format according to requested
        /// </summary>
        /// <param name="serializableObject">object that needs to be serialized</param>
        /// <param name="path"> output file to save to</param>
        public static bool Save(object serializableObject, string path)
        {
            // Failures are logged, not rethrown; the result tells the caller whether the save
            // worked.
            return SaveToDocumentFormat(serializableObject, path);
        }

        /// <summary>
        /// Reads the serialized object from the provide file according to requested format
        /// </summary>
        /// <param name="serializableObject">object that needs to be serialized</param>
        /// <param name="path"> output file to save to</param>
        public static Object Load(object serializableObject, string path)
        {
            // serializableObject only supplies the runtime type. The result is null on any
            // failure, such as a missing file or a mismatched root element, so check for null
            // before casting.
            return LoadFromDocumentFormat(serializableObject, path);
        }
        #endregion public methods

        #region private methods

        private static bool SaveToDocumentFormat(object serializableObject, string path)
        {
            try
            {
                // The XML is made in memory first, so an object that cannot be serialized leaves
                // the existing file as it was.
                using (MemoryStream ms = new MemoryStream())
                using (StreamWriter xml = new StreamWriter(ms))
                {
                    XmlSerializer serializer = CreateXmlSerializer(serializableObject);
                    serializer.Serialize(xml, serializableObject);
                    xml.Flush();
                    // StreamWriter replaces an existing file. Disposing the writer at the end of
                    // the using block flushes the XML to disk.
                    using (TextWriter writer = CreateTextWriter(path))
                    {
                        writer.Write(xml.Encoding.GetString(ms.ToArray()));
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Misafen.Log.Log.Add(ex, "XMLSerializerObject.cs SaveToDocumentFormat");
                return false;
            }

        }

        private static Object LoadFromDocumentFormat(object serializableObject, string path)
        {
            try
            {
                using (TextReader reader = CreateTextReader(path))
                {
                    XmlSerializer serializer = CreateXmlSerializer(serializableObject);
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                Misafen.Log.Log.Add(ex, "XMLSerializerObject.cs LoadFromDocumentFormat");
                return null;
            }
        }

        /// <summary>
        /// creates text reader for reading the XML document
        /// </summary>
        /// <param name="path">path to location of existing xml file </param>
        /// <returns>TextReader for reading the XML</returns>
        private static TextReader CreateTextReader(string path)
        {
            // StreamReader throws when the file is missing. LoadFromDocumentFormat catches this
            // and returns null.
            return new StreamReader(path);
        }

        /// <summary>
        /// creates text writer for writing the XML document
        /// </summary>
        /// <param name="path">path to location of existing xml file </param>
        /// <returns>TextWriter for writing the XML</returns>
        private static TextWriter CreateTextWriter(string path)
        {
            return new StreamWriter(path);
        }

        /// <summary>
        /// creates the XML serialiser object for serializing the requested object
        /// </summary>
        /// <param name="serializableObject">the object for which the serialiser is required</param>
        /// <returns>returns the XMLSerializer object</returns>
        private static XmlSerializer CreateXmlSerializer(object serializableObject)
        {

            // The runtime type is used, not the declared one. A null object therefore throws here,
            // and the calling method catches and logs it.
            return new XmlSerializer(serializableObject.GetType());
        }
        #endregion private methods
    }
}
