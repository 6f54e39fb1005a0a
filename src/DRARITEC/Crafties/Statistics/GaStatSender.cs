/*
 * Forwards stat events to Google Analytics. Init registers, for each category, the parameter key
 * whose value becomes the event label, and starts a session. Events become category/action hits
 * with an optional label, purchases log an item and a transaction, and Dispose stops the session
 * and dispatches queued hits. Init must run exactly once, before any SendEvent, since it uses
 * Dictionary.Add.
 */
using System;
using System.Collections.Generic;
using UnityDI;
using GVClient.IAP;
using UnityEngine;

namespace DRARITEC.Crafties.Statistics
{
    class GaStatSender: IStatSender, IDisposable
    {
        [Dependency]
        public GoogleAnalyticsV3 GoogleAnalytics { private get; set; }

        /// <summary>
        /// Maps a category to the parameter key read by GetLabel; categories not listed here send
        /// no label.
        /// </summary>
        IDictionary<Category, string> _labels = new Dictionary<Category, string>();

        public void Init()
        {
            _labels.Add(Category.UI, "button");
            _labels.Add(Category.Hints, "hint");
            _labels.Add(Category.Items, "item");
            _labels.Add(Category.Editor, "character");
            _labels.Add(Category.Characters, "item");

            GoogleAnalytics.StartSession();
        }

        public void Dispose()
        {
            GoogleAnalytics.StopSession();
            GoogleAnalytics.DispatchHits();
        }

        public void SendRegistration()
        {
            GoogleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory(Category.UI.ToString()).SetEventAction("REGISTRATION"));
        }

        public void SendLogin()
        {
        }

        public void SceneStart(string location)
        {
            GoogleAnalytics.LogScreen(location);
        }

        public void SendEvent(string eventName, Category category, IDictionary<string, object> parameters)
        {
			var eventBuilder = new EventHitBuilder()
				.SetEventCategory(category.ToString())
				.SetEventAction(eventName);
                
            var label = GetLabel(category, parameters);
            if (label != null)
            {
                eventBuilder.SetEventLabel(label);
                
            }
            GoogleAnalytics.LogEvent(eventBuilder);
        }

        public void SendPurchase(IPurchase purchase, IProduct product, DateTime purchaseStartTime)
        {
			// Logs the purchase as a single item with an empty category, then as a transaction
			// with zero tax and shipping.
			GoogleAnalytics.LogItem(
				purchase.OrderId, 
				product.Title, purchase.ProductId, 
				"", 
				(double)purchase.Price, 
				1L, 
				purchase.Currency);
			GoogleAnalytics.LogTransaction(
				purchase.OrderId,
				product.Title,
				(double)purchase.Price,
				0d,
				0d,
				purchase.Currency);
        }

        /// <summary>
        /// For Category.Hints with parameters {"hint": "tip1"} the label is "tip1"; an unmapped
        /// category, a missing key or a null value gives null, so no label is set.
        /// </summary>
        private string GetLabel(Category category, IDictionary<string, object> parameters)
        {
            if (!_labels.ContainsKey(category))
            {
                return null;
            }
            object label;
            if (parameters.TryGetValue(_labels[category], out label) && label != null)
            {
                return label.ToString();
            }
            return null;
        }
    }
}
