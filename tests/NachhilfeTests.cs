/*
 * Tests tutoring. The overview lists offers, an offer lists dated events, and an event detail lets
 * the pupil join or leave. Teilnehmer searches every offer's events for the given id and checks
 * whether pupil 12 takes part. After a join or leave, only the start page and the overview remain
 * on the stack. The overview then lists booked events with their date.
 */
using System.Linq;
using Android.App;
using Device;
using Xunit;

namespace Tests
{
    public class NachhilfeTests
    {
        static bool Teilnehmer(Geraet g, int vid) =>
            g.Server.Daten.Nachhilfen.SelectMany(n => n.Veranstaltungen).First(v => v.Vid == vid).Teilnehmer.Contains(12);

        [Fact]
        public void Beitreten_undVerlassen_aendernUebersichtUndServer()
        {
            var g = Telefon.Angemeldet();
            g.Tap("Nachhilfe");
            Assert.DoesNotContain("Bereits von Ihnen belegt:", g.Text);
            // The undated entry comes from the offer list, while the dated form appears only once
            // the event is booked.
            g.Tap("Mathematik, Mittwoch, 13:30, Jonas Keller, Raum B3");
            g.Tap("Veranstaltung am 16.12.2026");
            g.Tap("Veranstaltung beitreten");

            Assert.Equal(new[] { "StartseiteActivity", "NachhilfeActivity" }, Host.Activities.Select(a => a.GetType().Name));
            Assert.Contains("Bereits von Ihnen belegt:\nMathematik, Mittwoch, 16.12.2026, 13:30, Jonas Keller, Raum B3", g.Text);
            Assert.True(Teilnehmer(g, 21));

            g.Tap("Mathematik, Mittwoch, 16.12.2026, 13:30, Jonas Keller, Raum B3");
            g.Tap("Veranstaltung verlassen");
            Assert.Equal(new[] { "StartseiteActivity", "NachhilfeActivity" }, Host.Activities.Select(a => a.GetType().Name));
            Assert.DoesNotContain("Bereits von Ihnen belegt:", g.Text);
            Assert.False(Teilnehmer(g, 21));
        }

        [Fact]
        public void ServerFehlerBeimBeitreten_zeigtToast_stattAbsturz()
        {
            var g = Telefon.Angemeldet();
            g.Tap("Nachhilfe");
            g.Tap("Mathematik, Mittwoch, 13:30, Jonas Keller, Raum B3");
            g.Tap("Veranstaltung am 16.12.2026");
            g.Server.Daten.Nachhilfen.Clear(); // der Server antwortet nur noch mit Fehlern
            g.Tap("Veranstaltung beitreten");
            // A failed join leaves the detail screen on top and shows a toast.
            Assert.Equal("NachhilfeDetailActivity", Host.Top.GetType().Name);
            Assert.Equal("Server antwortet nicht!\nBitte erneut versuchen!", Telefon.LetzterToast);
        }

        [Fact]
        public void EigenesAngebot_zeigtTeilnehmerJeVeranstaltung()
        {
            var g = Telefon.Angemeldet();
            g.Tap("Nachhilfe");
            // For the account's own offer, the event screen lists participants. An event with no
            // participants shows a notice instead.
            g.Tap("Deutsch, Montag, 14:00, Raum A12");
            g.Tap("Veranstaltung am 14.12.2026");
            Assert.Contains("Teilnehmende Schüler:\nLea Wolf", g.Text);
            g.Back();
            g.Tap("Veranstaltung am 21.12.2026");
            Assert.Contains("Bisher haben sich keine Schüler für diese Veranstaltung angemeldet!", g.Text);
        }
    }
}
