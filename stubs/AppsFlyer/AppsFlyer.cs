// Stand-in for the AppsFlyer Unity SDK (ad attribution; the SDK is not available here): remembers what it was given.
using StandIns;

public static class AppsFlyer
{
    public sealed record Listener(string CallbackObject, string SuccessMethod, string FailureMethod);

    static AppsFlyer()
    {
        Host.RegisterReset(() =>
        {
            DevKey = null;
            AppId = null;
            ValidateInAppListener = null;
            ConversionDataListener = null;
            InitDevKey = null;
            InitCallbackObject = null;
            InitCount = 0;
        });
    }

    public static string DevKey { get; private set; }
    public static string AppId { get; private set; }
    public static Listener ValidateInAppListener { get; private set; }
    public static Listener ConversionDataListener { get; private set; }
    public static string InitDevKey { get; private set; }
    public static string InitCallbackObject { get; private set; }
    public static int InitCount { get; private set; }

    public static void setAppsFlyerKey(string key)
    {
        DevKey = key;
    }

    public static void setAppID(string appId)
    {
        AppId = appId;
    }

    public static void createValidateInAppListener(string callbackObject, string successMethod, string failureMethod)
    {
        ValidateInAppListener = new Listener(callbackObject, successMethod, failureMethod);
    }

    public static void loadConversionData(string callbackObject, string successMethod, string failureMethod)
    {
        ConversionDataListener = new Listener(callbackObject, successMethod, failureMethod);
    }

    /// <summary>
    /// Only records the key and callback object and counts calls, unlike the AppsFlyer SDK, which
    /// starts tracking; no named callback method is ever called here.
    /// </summary>
    public static void init(string devKey, string callbackObject)
    {
        InitDevKey = devKey;
        InitCallbackObject = callbackObject;
        InitCount++;
    }
}
