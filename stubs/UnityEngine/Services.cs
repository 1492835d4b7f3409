// Part of the Unity engine stand-in: platform services. UnityEngine.Analytics records and logs what it is sent; SystemInfo
// describes this host; Social has no platform until an SDK stand-in installs one; AndroidJavaClass/AndroidJavaObject
// have no Android behind them and log each call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }
    public enum Gender { Male, Female }

    public static class Analytics
    {
        /// <summary>Every event sent since the start, with its data.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();
        public static string userId { get; private set; }
        public static Gender userGender { get; private set; }

        public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName,
                eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData)));
            Debug.Log("Analytics.CustomEvent: " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(d => d.Key + "=" + d.Value))));
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult SetUserId(string id) { userId = id; Debug.Log("Analytics.SetUserId: " + id); return AnalyticsResult.Ok; }
        public static AnalyticsResult SetUserGender(Gender gender) { userGender = gender; Debug.Log("Analytics.SetUserGender: " + gender); return AnalyticsResult.Ok; }
    }
}

namespace UnityEngine
{
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "Host"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        /// <summary>
        /// Only Linux is told apart: Windows and macOS hosts both report Other, and deviceModel and
        /// deviceType are fixed values, unlike Unity.
        /// </summary>
        public static OperatingSystemFamily operatingSystemFamily { get { return OperatingSystem.IsLinux() ? OperatingSystemFamily.Linux : OperatingSystemFamily.Other; } }
    }

    public static class Social
    {
        /// <summary>The platform an SDK installs (Google Play Games does on Activate); none signs nobody in.</summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active != null ? Active.localUser : new SocialPlatforms.Impl.LocalUser(); } }
    }

    public class AndroidJavaObject
    {
        readonly string m_name;
        public AndroidJavaObject(string className, params object[] args) { m_name = className; Debug.Log("AndroidJavaObject: new " + className); }
        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject: " + m_name + "." + methodName); }
        /// <summary>
        /// Nothing reaches Java: Call&lt;T&gt; always returns the default of T, and GetStatic gives
        /// a new logging wrapper only when an AndroidJavaObject is asked for.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJavaObject: " + m_name + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_name + "." + fieldName) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            if (Social.Active != null) Social.Active.localUser.Authenticate(callback);
            else callback(false);
        }
    }
}
