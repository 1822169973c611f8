/*
 * Tests enrolment in groups against an in-memory server whose data the tests read and change
 * directly. Mitglied checks whether pupil number 12, the default account, belongs to the group
 * with the given id. Tests go from the list to a category to a group detail, then check the
 * screen, the activity stack and the server data. Clearing the server's enrolment list makes later
 * requests fail, so the error toast can be checked.
 */
using System.Linq;
using Android.App;
using Device;
using Xunit;

namespace Tests
{
    public class EinschreibungenTests
    {
        /// <summary>
        /// First throws if no group has that id, so a wrong id fails instead of returning false.
        /// </summary>
        static bool Mitglied(Geraet g, int gid) =>
            g.Server.Daten.Einschreibungen.SelectMany(e => e.Gruppen).First(gr => gr.Gid == gid).Mitglieder.Contains(12);

        [Fact]
        public void Eintragen_Wechseln_Loeschen_aendernServerUndListe()
        {
            var g = Telefon.Angemeldet();
            g.Tap("Einschreibungen");
            g.Tap("Arbeitsgemeinschaften");
            g.Tap("Schach-AG, freie Plätze: 9 (von 10)");
            g.Tap("Für diese Gruppe eintragen");
            // After enrolling, the detail screen closes and the enrolment list is back on top,
            // with two activities on the stack.
            Assert.Equal("EinschreibungenActivity", Host.Top.GetType().Name);
            Assert.Equal(2, Host.Activities.Count);
            Assert.Contains("Arbeitsgemeinschaften, Schach-AG", g.Text);
            Assert.True(Mitglied(g, 101));

            g.Tap("Arbeitsgemeinschaften");
            g.Tap("Chor, freie Plätze: 20 (von 20)");
            Assert.Contains("Sie sind bereits in Schach-AG eingetragen!", g.Text);
            // A switch removes membership in group 101 and adds it in 102 in one step.
            g.Tap("Aus Schach-AG löschen und in dieser Gruppe eintragen");
            Assert.Contains("Arbeitsgemeinschaften, Chor", g.Text);
            Assert.DoesNotContain("Schach-AG", g.Text);
            Assert.False(Mitglied(g, 101));
            Assert.True(Mitglied(g, 102));

            g.Tap("Arbeitsgemeinschaften, Chor");
            // The count drops to 19 because the pupil now holds one place.
            Assert.Contains("freie Plätze: 19 (von 20)", g.Text);
            g.Tap("Aus dieser Gruppe löschen");
            Assert.Equal("EinschreibungenActivity", Host.Top.GetType().Name);
            Assert.DoesNotContain("Arbeitsgemeinschaften, Chor", g.Text);
            Assert.False(Mitglied(g, 102));
        }

        [Fact]
        public void ServerFehlerBeimLoeschenOderWechseln_zeigtToast_stattAbsturz()
        {
            var g = Telefon.Angemeldet("lwolf", "stern5");
            var einschreibungen = g.Server.Daten.Einschreibungen.ToList();
            g.Tap("Einschreibungen");
            g.Tap("Arbeitsgemeinschaften, Schach-AG");
            g.Server.Daten.Einschreibungen.Clear(); // der Server antwortet nur noch mit Fehlern
            g.Tap("Aus dieser Gruppe löschen");
            // A failed removal keeps the list screen open and shows a toast.
            Assert.Equal("EinschreibungenActivity", Host.Top.GetType().Name);
            Assert.Equal("Server antwortet nicht!\nBitte erneut versuchen!", Telefon.LetzterToast);

            g.Back();
            // The restored data lets the list and group screens load again before the next
            // failure.
            g.Server.Daten.Einschreibungen.AddRange(einschreibungen);
            g.Tap("Einschreibungen");
            g.Tap("Arbeitsgemeinschaften");
            g.Tap("Chor, freie Plätze: 20 (von 20)");
            // Clearing the toasts ensures the assertion sees only the toast from the switch.
            Host.Toasts.Clear();
            g.Server.Daten.Einschreibungen.Clear();
            g.Tap("Aus Schach-AG löschen und in dieser Gruppe eintragen");
            // After a failed switch, the detail screen stays open.
            Assert.Equal("EinschrDetailActivity", Host.Top.GetType().Name);
            Assert.Equal("Server antwortet nicht!\nBitte erneut versuchen!", Telefon.LetzterToast);
        }

        [Fact]
        public void GeschlosseneEinschreibung_sperrt_undVolleGruppeNimmtNiemanden()
        {
            var g = Telefon.Angemeldet();
            g.Tap("Einschreibungen");
            g.Tap("Projektwoche");
            g.Tap("Garten, freie Plätze: 12 (von 12)");
            Assert.Contains("Sie sind bereits in Zeitung eingetragen!", g.Text);
            // Project week enrolment is outside its period, so the action is disabled and shows
            // the reason.
            Assert.False(g.View("Einschreibung nur innerhalb des zugelassenen Zeitraums möglich.").Enabled);
            g.Back();
            g.Back();

            g.Tap("Arbeitsgemeinschaften");
            g.Tap("Robotik-AG, freie Plätze: 0 (von 1)");
            // A full group offers no enrol action, and the membership stays unchanged.
            Assert.Contains("Diese Gruppe ist bereits vollständig belegt!", g.Text);
            Assert.DoesNotContain("eintragen", g.Text);
            Assert.False(Mitglied(g, 103));
        }

        [Fact]
        public void Oberstufe_sieht_EinschreibungenFuerAlleUndAbKlasse11()
        {
            // The upper-school account sees two enrolments, including seminar courses, and no
            // project week. With no current enrolments, the heading for existing ones is absent.
            var g = Telefon.Angemeldet("jkeller", "mond11");
            g.Tap("Einschreibungen");
            Assert.Contains("2 Einschreibungen vorhanden.", g.Text);
            Assert.Contains("Seminarkurse", g.Text);
            Assert.DoesNotContain("Projektwoche", g.Text);
            Assert.DoesNotContain("Bereits eingeschrieben:", g.Text);
        }
    }
}
