using DRARITEC.Crafties.UI;

namespace DRARITEC.Crafties.CharEditor
{
    /// <summary>
    /// The character editor's popup. The editor takes touches only while it is shown.
    /// </summary>
    public class CharacterEditorPopup : Popup
    {
        public bool IsActived { get; private set; }

        public override void Show()
        {
            base.Show();
            IsActived = true;
        }

        public override void Hide()
        {
            IsActived = false;
            base.Hide();
        }
    }
}
