/*
 * Shows the message popup by activating its object through the base Popup's Show.
 */
namespace DRARITEC.Crafties.UI
{
    public class MessagePopup : Popup
    {
        public enum MessagePopupButtonEnum
        {
            CloseButton
        }

        public void Show(string title, string text, MessagePopupButtonEnum buttons)
        {
            Show();
        }
    }
}
