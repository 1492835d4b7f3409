/*
 * Forwards custom events, with or without a data dictionary, and the user's gender and ID straight
 * to Unity Analytics; SetUserName passes its argument as the user ID.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public static class DFAnalyticsManager {

	public static void CustomEvent(string a_strEventName){
		Analytics.CustomEvent(a_strEventName);
	}

	public static void CustomEvent(string a_strEventName,Dictionary<string,object> a_dicData){
		Analytics.CustomEvent(a_strEventName ,a_dicData);
	}

	public static void SetUserGender(Gender a_gender){
		Analytics.SetUserGender(a_gender);
	}

	public static void SetUserName(string a_strUserID){
		Analytics.SetUserId(a_strUserID);
	}
}
