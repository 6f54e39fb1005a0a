/*
 * Forwards stats to the IxroLix service and tracks the current scene so that related events share
 * an id. SceneStart closes any previous scene with SCENE_END before sending SCENE_START; Dispose
 * closes the last one. Any event whose data has a "scene" key also gets "sceneId", and the
 * category argument is ignored.
 */
using System;
using System.Collections.Generic;
using UnityDI;
using GVClient.IAP;

namespace DRARITEC.Crafties.Statistics
{
    class IxroLixSender: IStatSender, IDisposable
    {
        [Dependency]
        public IxroLixInitializer IxroLixMain { private get; set; }
        public void Init()
        {
        }

        public void SendRegistration()
        {
        }

        public void SendLogin()
        {
            IxroLixMain.AddEventLogin();
        }

        /// <summary>
        /// Scene name followed by the local start time to the second, so two visits to the same
        /// scene get different ids.
        /// </summary>
        string _scene;
        string _sceneId;

        public void SceneStart(string location)
        {
            if (_scene != null)
            {
                SceneEnd();
            }
            _scene = location;
            _sceneId = string.Format("{0} {1}", _scene, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            SendEvent("SCENE_START",  new Dictionary<string, object> { { "scene", location } });
        }

        public void Dispose()
        {
            if (_scene != null)
            {
                SceneEnd();
            }
        }

        public void SendEvent(string eventName, Category category, IDictionary<string, object> data)
        {
            SendEvent(eventName, data);
        }

        public void SendPurchase(IPurchase purchase, IProduct product, DateTime purchaseStartTime)
        {
            // Purchase start time is sent as a Unix timestamp, and Flush pushes the queued events
            // out right away.
            SendEvent("SUCCESS_PURCHASE",  new Dictionary<string, object> 
                { 
                	{ "product", purchase.ProductId },
                	{ "purchaseStartTime", purchaseStartTime.ToUnixTimestamp() },
                	{ "scene", _scene }
                });
            IxroLixMain.Flush();
        }

        private void SceneEnd()
        {
            SendEvent("SCENE_END", new Dictionary<string, object> {{"scene", _scene}});
        }

        /// <summary>
        /// Mutates the caller's dictionary in place; before the first SceneStart the added sceneId
        /// is null.
        /// </summary>
        private void SendEvent(string eventName, IDictionary<string, object> data)
        {
            if (data.ContainsKey("scene"))
            {
                data.Add("sceneId", _sceneId);
            }
            IxroLixMain.AddEvent(eventName, data);
        }
    }
}
