// Stands in for the Google Analytics v3 Unity plugin: keeps and prints the hits, sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public string androidTrackingCode;

    public string IOSTrackingCode;

    /// <summary>The hits logged, in order. There is no network to dispatch them to.</summary>
    public readonly List<string> Hits = new List<string>();

    public void Awake()
    {
        PerformCustomInitialization();
    }

    protected virtual void PerformCustomInitialization()
    {
    }

    public void StartSession()
    {
        Hit("session start");
    }

    public void StopSession()
    {
        Hit("session stop");
    }

    public void DispatchHits()
    {
        Debug.Log("GoogleAnalyticsV3 " + androidTrackingCode + ": " + Hits.Count + " hits kept, no network");
    }

    public void LogScreen(string title)
    {
        Hit("screen " + title);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        if (builder.Validate() == null)
        {
            return;
        }
        Hit("event " + builder);
    }

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity, string currencyCode)
    {
        Hit("item " + transID + " " + name + " " + sku + " " + category + " " + price + " x" + quantity + " " + currencyCode);
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
    {
        Hit("transaction " + transID + " " + affiliation + " " + revenue + " " + tax + " " + shipping + " " + currencyCode);
    }

    private void Hit(string hit)
    {
        Hits.Add(hit);
        Debug.Log("GoogleAnalyticsV3 hit: " + hit);
    }
}
