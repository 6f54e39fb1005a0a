using System;
using UnityEngine;

namespace DRARITEC.Crafties.UI
{
    /// <summary>
    /// The UI's root on the "UIController" object, beside the UI state machine: it holds the popups.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        [SerializeField]
        private MessagePopup _messagePopup;

        [SerializeField]
        private Popup _purchaseFullVersionPopup;

        public event Action OnSceneSwitchStarted;

        public void ShowMessage(string title, string text, MessagePopup.MessagePopupButtonEnum buttons)
        {
            _messagePopup.Show(title, text, buttons);
        }

        public void HidePurchaseFullVersionPopup()
        {
            _purchaseFullVersionPopup.Hide();
        }
    }
}
