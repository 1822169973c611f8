// Stand-in for the phone: sets the culture to de-DE, starts the school server stand-in and sends the
// app's HTTP to it through the http_proxy setting, starts the app's launcher activity, prints the
// screen as numbered text lines and takes taps, typing, back, opening a notification and the boot broadcast.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using SchoolServer;

namespace Device
{
    public sealed class Geraet
    {
        int gezeigteToasts;

        public Schulserver Server { get; }

        // datenDatei: die Daten des Schulservers (sonst schule.json); speicher: der Ordner des externen Speichers (der eigene Speicher der App steht daneben)
        public Geraet(string datenDatei = null, string speicher = null)
        {
            var de = new CultureInfo("de-DE");
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = de;
            Server = new Schulserver(datenDatei);
            System.Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Schulserver.Port);
            if (speicher != null)
            {
                System.Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", speicher);
                System.Environment.SetEnvironmentVariable("ANDROID_DATA", speicher + "-data");
            }
            Host.Start(Assembly.Load("Test_App_Vertretungsplan_1"));
        }

        // die Views der obersten Activity, so nummeriert, wie Bildschirm() sie zeigt
        public List<View> Views()
        {
            var liste = new List<View>();
            void Sammeln(View v)
            {
                if (v is ViewGroup g) { for (int i = 0; i < g.ChildCount; i++) { Sammeln(g.GetChildAt(i)); } }
                else if (v != null) { liste.Add(v); }
            }
            if (Host.Top != null) { Sammeln(Host.ContentView(Host.Top)); }
            return liste;
        }

        // eine View nach ihrer Nummer auf dem Bildschirm oder ihrem Text
        public View View(string nummerOderText)
        {
            var views = Views();
            // A number from 1 to the view count is read as a position first, so a view whose text
            // is such a number is never matched by its text.
            return int.TryParse(nummerOderText, out int n) && n >= 1 && n <= views.Count ? views[n - 1]
                : views.FirstOrDefault(v => v is TextView t && t.Text == nummerOderText)
                ?? throw new ArgumentException("keine View " + nummerOderText);
        }

        public string Text => string.Join("\n", Views().OfType<TextView>().Select(t => t.Text));

        public string Bildschirm()
        {
            var s = new StringBuilder();
            s.AppendLine(Host.Top == null ? "== (App geschlossen) ==" : "== " + Host.Label(Host.Top) + " ==");
            int n = 0;
            foreach (var v in Views())
            {
                s.Append($"{++n,3}  {v.GetType().Name}");
                if (v is TextView t)
                {
                    if (t.Text != "") { s.Append(" \"" + (t.Typeface?.IsBold == true ? "**" + t.Text + "**" : t.Text).Replace("\n", "\n       ") + "\""); }
                    if (t.Hint != null && t.Text == "") { s.Append(" [" + t.Hint + "]"); }
                }
                if (v is CompoundButton c) { s.Append(c.Checked ? " (an)" : " (aus)"); }
                if (v is SeekBar b) { s.Append($" {b.Progress}/{b.Max}"); }
                if (!v.Enabled || (v is Button && !v.Clickable)) { s.Append(" (gesperrt)"); }
                s.AppendLine();
            }
            foreach (var toast in Host.Toasts.Skip(gezeigteToasts)) { s.AppendLine("Toast: " + toast); }
            gezeigteToasts = Host.Toasts.Count;
            foreach (var b in Host.Notifications.Values) { s.AppendLine("Benachrichtigung: " + b.ContentTitle + ": " + b.ContentText); }
            return s.ToString();
        }

        public void Tap(string view) => Host.Tap(View(view));

        public void Type(string view, string text) => Host.Type(View(view), text);

        public void Back() => Host.Back();

        public void Open() => Host.OpenLastNotification();

        public void Boot() => Host.SendBroadcast(new Intent("android.intent.action.BOOT_COMPLETED"));

        // ein Befehl wie auf dem Telefon; false bei quit
        public bool Befehl(string zeile)
        {
            var teile = zeile.Trim().Split(' ', 3);
            lock (Host.Lock)
            {
                switch (teile[0])
                {
                    case "tap": Tap(string.Join(" ", teile.Skip(1))); break;
                    case "type": Type(teile[1], teile.Length > 2 ? teile[2] : ""); break;
                    case "back": Back(); break;
                    case "open": Open(); break;
                    case "boot": Boot(); break;
                    case "quit": return false;
                    case "": break;
                    default: Console.WriteLine("Befehle: tap N|Text, type N Text, back, open, boot, quit"); break;
                }
            }
            return true;
        }
    }
}
