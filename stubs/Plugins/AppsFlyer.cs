// Stand-in for the AppsFlyer attribution SDK: only the members the game calls.
// Global namespace, as AppsFlyerManager.cs uses it without a using directive. It records what the game sends it and,
// on a later frame, sends the conversion data of this install (organic) to the object loadConversionData names.
using System.Collections.Generic;
using StandIns;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>Every call since the start, as "method argument".</summary>
    public static readonly List<string> Calls = new List<string>();

    public static void init(string devKey)
    {
        Calls.Add("init " + devKey);
    }

    public static void setAppID(string appId)
    {
        Calls.Add("setAppID " + appId);
    }

    // callbackObjectName names the GameObject that receives the conversion-data messages.
    public static void loadConversionData(string callbackObjectName)
    {
        Calls.Add("loadConversionData " + callbackObjectName);
        Deferred.Call(() =>
        {
            GameObject receiver = GameObject.Find(callbackObjectName);
            if (receiver != null) receiver.SendMessage("didReceiveConversionData", "{\"af_status\":\"Organic\"}");
        });
    }

    public static void setGCMProjectNumber(string projectNumber)
    {
        Calls.Add("setGCMProjectNumber " + projectNumber);
    }
}
