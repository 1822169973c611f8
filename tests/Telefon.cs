using System;
using System.IO;
using System.Linq;
using Android.App;
using Device;
using Xunit;

// die App hat einen Zustand je Prozess (Host, statische Felder): die Tests laufen nacheinander
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // ein frisches Gerät mit eigenem Speicher, auf Wunsch schon angemeldet
    static class Telefon
    {
        public static Geraet Neu(string datenDatei = null)
        {
            // A fresh folder per device, so no saved login leaks between tests.
            var speicher = Path.Combine(Path.GetTempPath(), "talrerio-test-" + Guid.NewGuid().ToString("N"));
            return new Geraet(datenDatei, speicher);
        }

        /// <summary>
        /// With no arguments, this logs in the default pupil, number 12, grade level 7.
        /// </summary>
        public static Geraet Angemeldet(string name = "aberg", string kennwort = "sonne7", string datenDatei = null) => Anmelden(Neu(datenDatei), name, kennwort);

        public static Geraet Anmelden(Geraet g, string name = "aberg", string kennwort = "sonne7")
        {
            g.Type("1", name);
            g.Type("2", kennwort);
            g.Tap("Anmelden");
            // A failed login fails here, not at some later tap.
            Assert.Equal("StartseiteActivity", Host.Top.GetType().Name);
            return g;
        }

        /// <summary>
        /// Null when no toast was shown.
        /// </summary>
        public static string LetzterToast => Host.Toasts.LastOrDefault();
    }
}
