/*
 * Runs the substitution-plan check end to end against simulated devices. Each test logs in through
 * Telefon, then clears CheckVplan's static fields so the check starts without memory of earlier
 * data. Checks are triggered by starting CheckVplan directly, the same way the service timer does.
 * The tests then verify notifications, the files written under VertretungsplanDaten and the
 * services running after a reboot.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Android.App;
using Android.Content;
using Device;
using Test_App_Vertretungsplan_1.Resources.layout;
using Xunit;

namespace Tests
{
    public class VplanTests
    {
        static string Ordner => Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/";

        // CheckVplan behält seine Daten in statischen Feldern: jeder Test beginnt wie ein neuer Prozess der App
        static Geraet Angemeldet(string datenDatei = null)
        {
            var g = Telefon.Angemeldet(datenDatei: datenDatei);
            CheckVplan.daten_geholt = false;
            CheckVplan.aktuelle_klasse = null;
            CheckVplan.woche_alt = null;
            return g;
        }

        // so wie der Timer des VplanService
        static void Pruefen() => Host.Top.StartService(new Intent(Host.Top, typeof(CheckVplan)));

        [Fact]
        public void Pruefung_meldetNurNeueVertretungen_mitIhremTag()
        {
            // The fixture is copied to a temp file so the test can add entries without changing
            // the shipped schule.json.
            var datei = Path.GetTempFileName();
            File.Copy(Path.Combine(AppContext.BaseDirectory, "schule.json"), datei, true);
            var g = Angemeldet(datei);
            g.Tap("Optionen");
            g.Tap("Benachrichtigung bei neuer Vertretung");
            Assert.Contains(typeof(VplanService), Host.RunningServices);
            Assert.Equal("True", File.ReadAllText(Ordner + "optionen_n_Vplan.txt"));
            // Turning the option on runs a check right away, which reports the two days present in
            // the fixture.
            Assert.Equal("Neue Vertretung am Montag, Mittwoch", Host.LastNotification.ContentText);
            Assert.Contains("Mathematik", File.ReadAllText(Ordner + "daten0.txt"));

            Host.Notifications.Clear();
            // With unchanged data the second check finds nothing new, so it posts no notification.
            Pruefen();
            Assert.Empty(Host.Notifications);

            var daten = JsonNode.Parse(File.ReadAllText(datei));
            // The added entry has tag 2, which the check reports as Tuesday.
            daten["vertretungen"].AsArray().Add(JsonNode.Parse("{\"klasse\": \"7b\", \"tag\": 2, \"stunde\": \"4\", \"fach\": \"Biologie\", \"vertreter\": \"Fr. Lang\", \"raum\": \"C2\", \"art\": \"Vertretung\"}"));
            File.WriteAllText(datei, daten.ToJsonString());
            Pruefen();
            Assert.Equal("Neue Vertretung am Dienstag", Host.LastNotification.ContentText);

            // Reopening the app shows the login screen and removes the pending notifications.
            g.Open();
            Assert.Equal("LoginActivity", Host.Top.GetType().Name);
            Assert.Empty(Host.Notifications);
        }

        [Fact]
        public void AbgelehnteAnmeldedaten_beendenPruefungOhneMeldung()
        {
            Angemeldet();
            // leer.txt is replaced with nested Encrypt output that the check rejects as login
            // data, so it must stop before writing woche.txt.
            File.WriteAllText(Host.Top.FilesDir.Path + "/leer.txt", CheckVplan.Encrypt("altes Kennwort", CheckVplan.Encrypt("aberg?..debug..", "SECRET_PASSWORD_PLACEHOLDER_2") + "@"));
            Pruefen();
            Assert.Empty(Host.Notifications);
            Assert.False(File.Exists(Ordner + "woche.txt"));
        }

        [Fact]
        public void Neustart_startetVplanService_nurMitEingeschalteterOption()
        {
            var g = Angemeldet();
            g.Tap("Optionen");
            g.Tap("Benachrichtigung bei neuer Vertretung");
            g.Tap("mit Ton");

            // A fresh device runs no service until Boot, which starts VplanService only while the
            // saved option is on.
            g = new Geraet();
            Assert.Empty(Host.RunningServices);
            g.Boot();
            Assert.Contains(typeof(VplanService), Host.RunningServices);

            Telefon.Anmelden(g).Tap("Optionen");
            // The "mit Ton" choice survives the restart.
            Assert.True(((Android.Widget.CheckBox)g.View("mit Ton")).Checked);
            g.Tap("Benachrichtigung bei neuer Vertretung");
            Assert.Empty(Host.RunningServices);
            g = new Geraet();
            g.Boot();
            Assert.Empty(Host.RunningServices);
        }
    }
}
