/*
 * Disposable sender of registration, login, scene starts, named events with a category and data,
 * and purchases with their start time.
 */
namespace DRARITEC.Crafties.Statistics
{
	using System;
	using System.Collections.Generic;
	using GVClient.IAP;

	public interface IStatSender : IDisposable
	{
		void Init();

		void SendRegistration();

		void SendLogin();

		void SceneStart(string location);

		void SendEvent(string eventName, Category category, IDictionary<string, object> data);

		void SendPurchase(IPurchase purchase, IProduct product, DateTime purchaseStartTime);
	}
}
