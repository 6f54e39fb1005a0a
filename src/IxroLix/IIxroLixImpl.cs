/*
 * Internal events back end: initialized with an app alias, version and secret, given user and
 * session ids, it takes typed events with a level and data, flushes, and follows pause, resume and
 * destroy.
 */
namespace IxroLix
{
	using System.Collections.Generic;

	// ReSharper disable once InconsistentNaming
	// ReSharper disable once TooManyArguments
	internal interface IIxroLixImpl
	{
		void Init(string appAlias, string appVersion, string secret);
		
		void SetUserId(string userId);
		
		void SetSessionId(string sessionId);
		
		void AddEvent(string eventType, int expLevel, IDictionary<string, object> data);
		
		void Flush();
		
		void OnPause();
		
		void OnResume();
		
		void OnDestroy();
	}
}
