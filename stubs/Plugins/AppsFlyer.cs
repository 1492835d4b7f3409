// Stand-in for the AppsFlyer attribution SDK: only the members the game calls.
// Global namespace, as AppsFlyerManager.cs uses it without a using directive. For now the calls
// do nothing (a later change makes them record what they are sent).
public static class AppsFlyer
{
    public static void init(string devKey)
    {
    }

    public static void setAppID(string appId)
    {
    }

    // callbackObjectName names the GameObject that receives the conversion-data messages.
    public static void loadConversionData(string callbackObjectName)
    {
    }

    public static void setGCMProjectNumber(string projectNumber)
    {
    }
}
