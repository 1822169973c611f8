// Stand-in for the Android system that hosts the app (not part of Mono.Android's API): it keeps the
// activity stack and calls the lifecycle, inflates layouts from src/Resources/layout/*.axml, reads
// src/Resources/values/Strings.xml, runs services, delivers broadcasts, keeps toasts and notifications,
// and takes the taps and typing of the device stand-in (stubs/Device).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class Host
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static Dictionary<string, string> strings;
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();

        public static readonly object Lock = new object();
        public static Assembly App { get; private set; }
        public static readonly List<Activity> Activities = new List<Activity>();
        public static readonly List<string> Toasts = new List<string>();
        public static readonly Dictionary<int, Notification> Notifications = new Dictionary<int, Notification>();
        public static Notification LastNotification { get; private set; }
        public static Activity Top => Activities.LastOrDefault();
        public static IEnumerable<Type> RunningServices => services.Keys;
        static string ResourceFolder => Path.Combine(AppContext.BaseDirectory, "Resources");

        // ein frisch eingeschaltetes Gerät mit der App: nichts läuft, dann startet die Activity mit MainLauncher = true
        public static void Start(Assembly app)
        {
            lock (Lock)
            {
                foreach (var s in services.Values.ToList()) { StopService(s); }
                Activities.Clear();
                Toasts.Clear();
                Notifications.Clear();
                LastNotification = null;
                App = app;
                strings = null;
                var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                StartActivity(new Intent(new Application(), launcher));
            }
        }

        public static string Label(Activity activity) => activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;

        public static View ContentView(Activity activity) => activity.Inhalt;

        internal static void StartActivity(Intent intent)
        {
            lock (Lock)
            {
                // Android starts the activity later, but here creation, OnCreate and OnResume all
                // run inside this call, and OnCreate always gets a null bundle. In LoginActivity,
                // for example, StartseiteActivity is already created before LoginActivity's
                // Finish() runs.
                var activity = (Activity)Activator.CreateInstance(intent.Klasse);
                activity.Intent = intent;
                Activities.Add(activity);
                activity.OnCreate(null);
                if (!activity.IsFinishing)
                {
                    activity.OnResume();
                }
            }
        }

        internal static void Finish(Activity activity)
        {
            lock (Lock)
            {
                if (activity.IsFinishing) { return; }
                activity.IsFinishing = true;
                bool obenauf = Top == activity;
                Activities.Remove(activity);
                if (obenauf && Top != null)
                {
                    Top.OnResume();
                }
                activity.OnDestroy();
            }
        }

        // die Zurück-Taste beendet die oberste Activity
        public static void Back()
        {
            lock (Lock) { if (Top != null) { Finish(Top); } }
        }

        public static void Tap(View view)
        {
            lock (Lock)
            {
                if (view.Enabled && view.Clickable)
                {
                    UiThread.Ausfuehren(() => view.PerformClick());
                }
            }
        }

        // der UI-Thread: was ein Klick mit await zurückstellt, kommt in seine Warteschlange und läuft dort weiter,
        // bis der Klick fertig ist (so wartet das Gerät wie ein Testlauf auf dem Telefon, bis die App ruht)
        sealed class UiThread : SynchronizationContext
        {
            static readonly UiThread ui = new UiThread();
            readonly BlockingCollection<Action> warteschlange = new BlockingCollection<Action>();
            int offen;

            public override void Post(SendOrPostCallback d, object state) => warteschlange.Add(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref offen);
            public override void OperationCompleted() => Interlocked.Decrement(ref offen);

            public static void Ausfuehren(Action aktion)
            {
                var vorher = Current;
                SetSynchronizationContext(ui);
                try
                {
                    aktion();
                    while (Volatile.Read(ref ui.offen) > 0) { ui.warteschlange.Take()(); }
                }
                finally
                {
                    SetSynchronizationContext(vorher);
                }
            }
        }

        // Tippen in ein Textfeld, oder den Regler einer SeekBar schieben
        public static void Type(View view, string text)
        {
            lock (Lock)
            {
                if (!view.Enabled) { return; }
                if (view is SeekBar seekBar) { seekBar.SetProgress(int.Parse(text), true); }
                else if (view is EditText edit) { edit.Text = text; }
            }
        }

        internal static ComponentName StartService(Intent intent)
        {
            lock (Lock)
            {
                if (!services.TryGetValue(intent.Klasse, out var service))
                {
                    service = (Service)Activator.CreateInstance(intent.Klasse);
                    services[intent.Klasse] = service;
                    service.OnCreate();
                }
                // Android increments startId with each start and passes real flags; here flags are
                // always 0 and startId is always 1.
                service.OnStartCommand(intent, 0, 1);
                return new ComponentName(service, intent.Klasse);
            }
        }

        internal static bool StopService(Intent intent)
        {
            lock (Lock)
            {
                return services.TryGetValue(intent.Klasse, out var service) && StopService(service);
            }
        }

        internal static bool StopService(Service service)
        {
            lock (Lock)
            {
                if (!services.Remove(service.GetType())) { return false; }
                service.OnDestroy();
                return true;
            }
        }

        internal static Java.Lang.Object GetSystemService(string name) => name switch
        {
            Context.NotificationService => new NotificationManager(),
            Context.ConnectivityService => new Net.ConnectivityManager(),
            _ => null,
        };

        internal static void Notify(int id, Notification notification)
        {
            lock (Lock)
            {
                Notifications[id] = notification;
                LastNotification = notification;
            }
        }

        // Antippen der letzten Benachrichtigung: sie öffnet ihren PendingIntent und verschwindet bei AutoCancel
        public static void OpenLastNotification()
        {
            lock (Lock)
            {
                var n = LastNotification;
                if (n == null) { return; }
                if (n.AutoCancel)
                {
                    foreach (var id in Notifications.Where(p => p.Value == n).Select(p => p.Key).ToList()) { Notifications.Remove(id); }
                    LastNotification = null;
                }
                n.ContentIntent?.Send();
            }
        }

        internal static void StartTask(List<Intent> intents)
        {
            lock (Lock)
            {
                foreach (var a in Activities.ToList())
                {
                    a.IsFinishing = true;
                    Activities.Remove(a);
                    a.OnDestroy();
                }
                intents.ForEach(StartActivity);
            }
        }

        // ein Broadcast geht an jeden BroadcastReceiver, dessen [IntentFilter] seine Aktion nennt
        public static void SendBroadcast(Intent intent)
        {
            lock (Lock)
            {
                foreach (var t in App.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t)
                    && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action))))
                {
                    ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(new Application(), intent);
                }
            }
        }

        // die Ressourcen-Konstanten der App (Resource.Layout, Resource.Id, Resource.String) nach Name und Wert
        static FieldInfo[] Konstanten(string art) =>
            App.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null).GetNestedType(art).GetFields();

        static string NameVon(string art, int wert) => Konstanten(art).First(f => (int)f.GetValue(null) == wert).Name;

        internal static string GetString(int resId)
        {
            strings ??= XDocument.Load(Path.Combine(ResourceFolder, "values", "Strings.xml")).Root.Elements("string")
                .ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
            // An unknown id throws from First or from the dictionary lookup, not the
            // Resources.NotFoundException that Android throws.
            return strings[NameVon("String", resId)];
        }

        internal static View Inflate(int layoutResId, Context context)
        {
            var datei = Path.Combine(ResourceFolder, "layout", NameVon("Layout", layoutResId) + ".axml");
            return Baue(XDocument.Load(datei).Root, context);
        }

        static View Baue(XElement e, Context context)
        {
            // Only id, text, hint and max are read from the layout, and every other attribute is
            // ignored. An element naming no class in Android.Widget or Android.Views makes
            // CreateInstance fail.
            var typ = typeof(View).Assembly.GetType("Android.Widget." + e.Name.LocalName) ?? typeof(View).Assembly.GetType("Android.Views." + e.Name.LocalName);
            var view = (View)Activator.CreateInstance(typ, context);
            var id = (string)e.Attribute(android + "id");
            if (id != null)
            {
                var name = id.Substring(id.IndexOf('/') + 1);
                view.Id = (int)Konstanten("Id").First(f => f.Name == name).GetValue(null);
            }
            if (view is TextView text)
            {
                text.Text = (string)e.Attribute(android + "text") ?? "";
                text.Hint = (string)e.Attribute(android + "hint");
            }
            if (view is SeekBar seekBar && e.Attribute(android + "max") != null)
            {
                seekBar.Max = (int)e.Attribute(android + "max");
            }
            if (view is ViewGroup gruppe)
            {
                foreach (var kind in e.Elements()) { gruppe.AddView(Baue(kind, context)); }
            }
            return view;
        }
    }
}
