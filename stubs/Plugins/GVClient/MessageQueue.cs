// Stands in for the GVClient billing SDK: the object that receives the phone's messages, which here never come.
using UnityEngine;

namespace GVClient
{
    public class MessageQueue : MonoBehaviour
    {
        private static MessageQueue _instance;

        public static void CreateMessageQueue()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = new GameObject("GVClientMessageQueue").AddComponent<MessageQueue>();
            DontDestroyOnLoad(_instance.gameObject);
        }
    }
}
