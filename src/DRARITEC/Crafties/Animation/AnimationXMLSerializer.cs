using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DRARITEC.Unity.Extensions;
using UnityEngine;

using Object = UnityEngine.Object;

namespace DRARITEC.Crafties.Animation
{
    /**
     * @details    Utility for Characters' settings saving and loading in XML format.
     */    
    public class AnimationXMLSerializer
    {
        /// <summary>
        /// Must keep the "/Resources/" prefix: LoadFromResources strips exactly that many
        /// characters to build the Resources.Load path.
        /// </summary>
        private const string PathToControllerBackups = "/Resources/SavedSettings/CharControllers";

        private const string XmlPostfix = ".xml";

        /**
         * @brief    Serializes and saves class instance as a XML file. 
         * 
         * @param path        Path to a directory, where file will be saved in.
         * @param filename    Name for the file.
         * @param obj            An instance of a class to save. Must be marked as serializable.
         * @retval    None.
         */
        public static void SaveFile<T>(string path, string filename, T obj) where T : class
        {
            // Example: path "Saves", filename "Hero" gives "Saves/Hero.xml".
            string fullpath = path + "/" + filename + XmlPostfix;
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            // FileMode.Create overwrites any existing file with the same name.
            using (FileStream stream = new FileStream(fullpath, FileMode.Create)) {
                var settings = new XmlWriterSettings {
                                                         CloseOutput = false,
                                                         Encoding = Encoding.UTF8,
                                                         OmitXmlDeclaration = false,
                                                         Indent = true
                                                     };
                using (XmlWriter writer = XmlWriter.Create(stream, settings)) {
                    XmlSerializer serializer = new XmlSerializer(typeof (T));
                    // Mapping the empty prefix to the empty namespace keeps the serializer from
                    // adding xmlns:xsi and xmlns:xsd to the root element.
                    XmlSerializerNamespaces emptyNamespaces = new XmlSerializerNamespaces();
                    emptyNamespaces.Add(string.Empty, string.Empty);
                    serializer.Serialize(writer, obj, emptyNamespaces);
                    stream.Flush();
                    stream.Close();
                }
            }
        }

        /**
         * @brief    Deserializes and creates a class instance from XML file.
         * 
         * @param path    Path to a directory, where file is placed in.
         * @param filename        Name of the file.
         * @retval    The loaded instance, or null if the file was not found.
         */
        public static T LoadFile<T>(string path, string filename) where T : class, new()
        {
            string fullpath = path + "/" + filename + XmlPostfix;
            // A missing directory or file returns null with a warning instead of throwing.
            if (!Directory.Exists(path) || !File.Exists(fullpath)) {
                Debug.LogWarning(string.Format("Couldn't find file \"{0}\" at \"{1}\"!", filename + XmlPostfix, path));
                return null;
            }
            T obj;
            using (FileStream stream = new FileStream(fullpath, FileMode.Open)) {
                var serializer = new XmlSerializer(typeof (T));
                XmlSerializerNamespaces emptyNamespaces = new XmlSerializerNamespaces();
                emptyNamespaces.Add(string.Empty, string.Empty);
                obj = serializer.Deserialize(stream) as T;
                stream.Flush();
                stream.Close();
            }
            return obj;
        }

        /**
         * @brief    Deserializes and creates a class instance from Resources.
         * 
         * @param path    Path to a directory, where file is placed in.
         * @param filename        Name of the file.
         * @retval    The loaded instance, or null if the resource was not found.
         */
        public static T LoadFromResources<T>(string path, string filename) where T : class
        {
            var obj = default(T);
            // Resources.Load takes a path relative to a Resources folder and no extension, e.g.
            // "SavedSettings/CharControllers/Hero". A path shorter than "/Resources/" makes
            // Substring throw.
            path = path.Substring("/Resources/".Length) + "/" + filename;
            var textAsset = Resources.Load(path, typeof (TextAsset)) as TextAsset;
            if (textAsset == null) {
                Debug.LogWarning(string.Format("Couldn't find file \"{0}\" at \"{1}\"!", filename, path + XmlPostfix));
                return null;
            }
            using (TextReader reader = new StringReader(textAsset.text)) {
                var serializer = new XmlSerializer(typeof (T));
                XmlSerializerNamespaces emptyNamespaces = new XmlSerializerNamespaces();
                emptyNamespaces.Add(string.Empty, string.Empty);
                obj = serializer.Deserialize(reader) as T;
            }
            return obj;
        }

        public static void BackupSettings<T>(T obj, string name = null) where T : class, new()
        {
        }

        public static void RestoreSettings<T>(T obj, string name = null) where T : class, new()
        {
            // Compares the exact type, so a call with T set to a subclass of
            // BaseAnimationController restores nothing.
            if (typeof (T) == typeof (BaseAnimationController)) {
                var controller = obj as BaseAnimationController;
                // With no name given, the file is looked up by the GameObject's prefab name.
                var fileName = name ?? controller.gameObject.GetPrefabName();
                var backup = LoadFromResources<CharacterAnimationControllerXmlProxy>(PathToControllerBackups, fileName);
                if (backup != null) {
                    backup.LoadSettings(ref controller);
                } else {
                    Debug.LogWarning(string.Format("Couldn't restore settings for \"{0}\" of type \"{1}\"", fileName, typeof (T)));
                }
            }
        }
    }
}
