using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRARITEC.Unity;
using Newtonsoft.Json;

namespace DRARITEC.Crafties.CharEditor
{
    /// <summary>
    /// The character editor's entries, one per character: a JSON list of EditorConfigEntry in
    /// Resources/Config/EditorConfig.
    /// </summary>
    public class EditorConfig
    {
        private readonly List<EditorConfigEntry> _entries;

        public EditorConfig()
        {
            using (TextReader reader = new ResourceReader().OpenFile("Config/EditorConfig"))
            {
                _entries = JsonUtils.GetObjectFromJson<List<EditorConfigEntry>>(reader.ReadToEnd(), TypeNameHandling.None, null);
            }
        }

        public EditorConfigEntry GetEntry(string name)
        {
            return _entries.FirstOrDefault(entry => entry.Name == name);
        }
    }
}
