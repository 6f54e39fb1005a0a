namespace DRARITEC.Crafties.CharEditor
{
    /// <summary>
    /// What the editor loads for one character. The texture and the prefabs are resources under
    /// "CharacterEditor/".
    /// </summary>
    public class EditorConfigEntry
    {
        public string Name;
        public string Texture;
        public float Scale;
        public string WrapPrefab;
        public string UnwrapPrefab;
        public string PrintPrefab;
        public string PrintOutlinePrefab;
    }
}
