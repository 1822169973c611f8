/*
 * Tests login and the start page. A wrong password keeps the login screen and shows a toast. A
 * successful login leaves only the start page, with the pupil's number and class level as intent
 * extras, and the start page passes those extras on to the pages it opens.
 */
using System.IO;
using Android.App;
using Test_App_Vertretungsplan_1.Resources.layout;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FalschesKennwort_bleibtBeimLoginMitToast()
        {
            // A new phone starts at login, where field "1" takes the user name and field "2" the
            // password.
            var g = Telefon.Neu();
            g.Type("1", "aberg");
            g.Type("2", "falsch");
            g.Tap("Anmelden");
            Assert.Equal("LoginActivity", Host.Top.GetType().Name);
            Assert.StartsWith("Anmeldung fehlgeschlagen", Telefon.LetzterToast);
        }

        [Fact]
        public void Anmeldung_oeffnetStartseiteMitSchuelerdaten_undSpeichertZugangFuerCheckVplan()
        {
            Telefon.Angemeldet();
            // The login screen closes itself, so the start page is the only activity.
            Assert.Single(Host.Activities);
            Assert.Equal("12", Host.Top.Intent.GetStringExtra("Schüler-Nummer"));
            Assert.Equal("7", Host.Top.Intent.GetStringExtra("Klassenstufe"));

            // so liest CheckVplan die Anmeldedaten zurück; sie stehen im eigenen Speicher der App, nicht im externen Speicher
            Assert.False(File.Exists(Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/leer_1.txt"));
            // The user name is decrypted from leer_1.txt and then used to derive the key for
            // leer.txt, which holds the password. Newlines are removed before each decrypt.
            string ordner = Host.Top.FilesDir.Path + "/";
            string name = CheckVplan.Decrypt(File.ReadAllText(ordner + "leer_1.txt").Replace("\n", ""), "SECRET_PASSWORD_PLACEHOLDER_1");
            string passw = CheckVplan.Encrypt(name + "?..debug..", "SECRET_PASSWORD_PLACEHOLDER_2");
            Assert.Equal("aberg", name);
            Assert.Equal("sonne7", CheckVplan.Decrypt(File.ReadAllText(ordner + "leer.txt").Replace("\n", ""), passw + "@"));
        }

        [Fact]
        public void Startseite_oeffnetJedeSeite_mitDerenExtras()
        {
            var g = Telefon.Angemeldet();
            g.Tap("Über die App");
            Assert.Equal("Über die App", Host.Label(Host.Top));
            g.Back();
            g.Tap("Durchschnittsrechner");
            // The class level is forwarded to the average calculator.
            Assert.Equal("7", Host.Top.Intent.GetStringExtra("Klassenstufe"));
        }
    }
}
