// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.OS:
// only the members the app calls, under Xamarin's names; the host's work is done by Android.App.Host.
using System;
using System.Collections.Generic;
using Android.App;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string NotificationService = "notification";

        public string GetString(int resId) => Host.GetString(resId);

        public virtual void StartActivity(Intent intent) => Host.StartActivity(intent);

        public virtual ComponentName StartService(Intent service) => Host.StartService(service);

        public virtual bool StopService(Intent name) => Host.StopService(name);

        public virtual Java.Lang.Object GetSystemService(string name) => Host.GetSystemService(name);

        // der eigene Speicher der App, für andere Apps nicht lesbar: die Einstellung ANDROID_DATA, sonst ein Ordner im Temp-Verzeichnis
        public virtual Java.IO.File FilesDir =>
            new Java.IO.File(System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("ANDROID_DATA")
                ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "talrerio-data"), "files"));
    }

    public class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// Both arguments are ignored, so this object carries no package or class, unlike Android's
        /// ComponentName.
        /// </summary>
        public ComponentName(Context pkg, Type cls) { }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        internal Type Klasse;

        public Intent() { }
        public Intent(string action) { Action = action; }
        /// <summary>
        /// The context is ignored; only the class is kept, for Host to create the activity or
        /// service from.
        /// </summary>
        public Intent(Context packageContext, Type type) { Klasse = type; }

        public string Action { get; set; }
        /// <summary>
        /// The flags are ignored, so NewTask changes nothing in this stub.
        /// </summary>
        public Intent AddFlags(ActivityFlags flags) => this;

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutStringArrayListExtra(string name, IList<string> value) => Put(name, new List<string>(value));

        Intent Put(string name, object value) { extras[name] = value; return this; }

        public string GetStringExtra(string name) => Get<string>(name, null);
        public int GetIntExtra(string name, int defaultValue) => Get(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => Get(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => Get(name, defaultValue);
        public IList<string> GetStringArrayListExtra(string name) => Get<IList<string>>(name, null);

        // wie Android: ein Extra anderen Typs gibt den Vorgabewert
        T Get<T>(string name, T defaultValue) => extras.TryGetValue(name, out var v) && v is T t ? t : defaultValue;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public interface IBinder { }

    public static class Environment
    {
        public const string MediaMounted = "mounted";

        // der Ordner des externen Speichers: die Einstellung EXTERNAL_STORAGE, sonst ein Ordner im Temp-Verzeichnis
        public static Java.IO.File ExternalStorageDirectory =>
            new Java.IO.File(System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE")
                ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "talrerio-sdcard"));

        /// <summary>
        /// This always reports mounted, whatever the storage is doing; Android reports the real
        /// state.
        /// </summary>
        public static string ExternalStorageState => MediaMounted;
    }
}
