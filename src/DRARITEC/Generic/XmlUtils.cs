/*
 * Saves objects to and loads them from XML files named path/filename.xml using XmlSerializer.
 * SaveFile creates the folder if needed and overwrites any existing file. LoadFile checks that the
 * folder and file exist, then hands an open stream to ReadFromStream, which deserializes it and
 * disposes the stream.
 */
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

namespace DRARITEC.Generic
{
    public class XmlUtils
    {
        public static void SaveFile<T>(string path, string filename, T obj) where T : class
        {
            var fullpath = path + "/" + filename + XmlPostfix;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // FileMode.Create truncates an existing file, so old content is replaced, not merged.
            using (var xmlWriter = new FileStream(fullpath, FileMode.Create))
            {
                var xmlSerializer = new XmlSerializer(typeof(T));

                //Get rid of the namespaces on the node
                var ns = new XmlSerializerNamespaces();
                // Mapping an empty prefix to an empty namespace stops the serializer from writing
                // the default xmlns attributes on the root element.
                ns.Add(string.Empty, string.Empty);

                xmlSerializer.Serialize(xmlWriter, obj, ns);
                xmlWriter.Flush();
                xmlWriter.Close();
            }
        }

        public static T LoadFile<T>(string path, string filename) where T : class, new()
        {
            var fullpath = path + "/" + filename + XmlPostfix;

            if (Directory.Exists(path) == false ||
                File.Exists(fullpath) == false)
            {
                Debug.LogError(string.Format("Couldn't find file \"{0}\" at \"{1}\"!", filename + XmlPostfix, path));
                // A missing folder or file logs an error and returns null instead of throwing.
                return null;
            }

            return ReadFromStream<T>(new FileStream(fullpath, FileMode.Open));
        }

        public static T ReadFromStream<T>(Stream stream) where T : class,new()
        {
            T data;

            // The using block disposes whatever stream is passed in, so callers cannot reuse it
            // afterwards.
            using (stream)
            {
                var xmlSerializer = new XmlSerializer(typeof(T));

                //Get rid of the namespaces on the node
                var ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);

                // The as cast yields null when the XML deserializes to an object that is not a T.
                data = xmlSerializer.Deserialize(stream) as T;
                stream.Flush();
                stream.Close();
            }
            
            return data;
        }

        public XmlUtils()
        {
        }

        #region private

        private const string XmlPostfix = ".xml";

        #endregion
    }
}
