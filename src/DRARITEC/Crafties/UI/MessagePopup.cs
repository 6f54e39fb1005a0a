namespace DRARITEC.Crafties.UI
{
    public class MessagePopup : Popup
    {
        public enum MessagePopupButtonEnum
        {
            CloseButton
        }

        public string Title { get; private set; }

        public string Text { get; private set; }

        public MessagePopupButtonEnum Buttons { get; private set; }

        public void Show(string title, string text, MessagePopupButtonEnum buttons)
        {
            Title = title;
            Text = text;
            Buttons = buttons;
            Show();
        }
    }
}
