// Stand-in for Mono.Android's Android.App: only the members the app calls, under Xamarin's names;
// the host's work (activity stack, services, toasts, notifications) is done by Android.App.Host.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        internal View Inhalt;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnDestroy() { }

        public virtual void SetContentView(int layoutResID) { Inhalt = Host.Inflate(layoutResID, this); }

        public T FindViewById<T>(int id) where T : View => Inhalt?.FindViewById<T>(id);

        public virtual void Finish() => Host.Finish(this);
    }

    public class Application : Context { }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { Retry = 2 }

    public abstract class Service : Context
    {
        public virtual void OnCreate() { }
        public abstract IBinder OnBind(Intent intent);
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
        public void StopSelf() => Host.StopService(this);
    }

    public abstract class IntentService : Service
    {
        protected abstract void OnHandleIntent(Intent intent);

        public override IBinder OnBind(Intent intent) => null;

        // wie Android: die Arbeit wird erledigt, dann beendet sich der Dienst selbst
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Android runs OnHandleIntent on a worker thread, but this stub runs it synchronously
            // on the caller's thread before StartService returns.
            OnHandleIntent(intent);
            StopSelf();
            return StartCommandResult.NotSticky;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }

        /// <summary>
        /// Context and duration are ignored, and Show only adds the text to Host.Toasts instead of
        /// displaying anything.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public virtual void Show() => Host.Toasts.Add(text);
    }

    [Flags]
    public enum NotificationDefaults { Sound = 1 }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x08000000 }

    public class Notification : Java.Lang.Object
    {
        public string ContentTitle { get; private set; }
        public string ContentText { get; private set; }
        public bool AutoCancel { get; private set; }
        public PendingIntent ContentIntent { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();

            public Builder(Context context) { }

            /// <summary>
            /// The sound default is dropped in this stub, and the icon passed to SetSmallIcon below
            /// is dropped too.
            /// </summary>
            public Builder SetDefaults(NotificationDefaults defaults) => this;
            public Builder SetContentTitle(string title) { n.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { n.ContentText = text; return this; }
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Notification Build() => n;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification) => Host.Notify(id, notification);
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly List<Intent> intents;
        internal PendingIntent(List<Intent> intents) { this.intents = intents; }

        // wie eine Aufgabe aus dem TaskStackBuilder: die bisherigen Activities gehen, die Intents starten der Reihe nach
        public void Send() => Host.StartTask(intents);
    }

    public sealed class TaskStackBuilder : Java.Lang.Object
    {
        readonly List<Intent> intents = new List<Intent>();

        public static TaskStackBuilder Create(Context context) => new TaskStackBuilder();

        // Eltern-Activities stehen im Manifest; die App gibt keiner Activity eine
        public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass) => this;

        public TaskStackBuilder AddNextIntent(Intent nextIntent) { intents.Add(nextIntent); return this; }

        /// <summary>
        /// Request code and flags are ignored: each call returns a new pending intent holding a
        /// copy of the intents, so UpdateCurrent has no effect here.
        /// </summary>
        public PendingIntent GetPendingIntent(int requestCode, PendingIntentFlags flags) => new PendingIntent(new List<Intent>(intents));
    }
}
