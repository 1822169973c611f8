using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Device;
using Xunit;

namespace Tests
{
    public class AbirechnerTests
    {
        // Knöpfe des Abirechners nach ihrer Nummer: 1-48 Halbjahre (je Fach vier), 49-53 Prüfungen
        static View Knopf(Geraet g, int id) => g.Views().First(v => v is Button && v.Id == id);

        static void Punkte(Geraet g, int id, int punkte)
        {
            // The tap must come first so that field "1" belongs to the dialog of this button.
            Host.Tap(Knopf(g, id));
            g.Type("1", punkte.ToString());
        }

        static void Pruefungen(Geraet g, params int[] punkte)
        {
            // Values go to buttons in order, the i-th to 49+i, so five values cover 49 to 53.
            for (int i = 0; i < punkte.Length; i++) { Punkte(g, 49 + i, punkte[i]); }
        }

        static void Streichen(Geraet g, params int[] ids)
        {
            // Each result is tapped, then dialog button "2" confirms. On a result that is already
            // struck, the same button removes the strike, as the second test shows.
            foreach (int id in ids)
            {
                Host.Tap(Knopf(g, id));
                g.Tap("2");
            }
        }

        /// <summary>
        /// Dialog button "2" names the action a strike would take, or the reason it is refused.
        /// </summary>
        static string Streichung(Geraet g) => ((Button)g.View("2")).Text;

        static Geraet Abirechner()
        {
            // Uses the second account, whose start page offers the calculator.
            var g = Telefon.Angemeldet("jkeller", "mond11");
            g.Tap("Abirechner");
            for (int id = 1; id <= 48; id++) { Punkte(g, id, 10); }
            return g;
        }

        [Fact]
        public void AchtGestrichen_ergebenGesamtpunkteNoteUndBestanden()
        {
            var g = Abirechner();
            Assert.Equal("1. Halbjahr Klasse 11: 10 Punkte", ((Button)Knopf(g, 1)).Text);
            // Exactly eight strikes, the count required without a sport certificate, leave 40
            // counted half-years.
            Streichen(g, 21, 22, 27, 28, 33, 34, 39, 40);
            Assert.EndsWith("(gestrichen)", ((Button)Knopf(g, 40)).Text);
            Pruefungen(g, 12, 9, 11, 8, 13);
            g.Tap("Gesamtergebnis berechnen");

            // 40 Halbjahre zu 10 Punkten; (12+9+11+8+13)*4 = 212; 612 Punkte ergeben 2,2
            Assert.Contains("Das Ergebnis beträgt 612 Punkte(2,2) und setzt sich zusammen aus 400 Punkten in Block I sowie 212 Punkten in Block II.", g.Text);
            Assert.Contains("wäre das Abitur bestanden.", g.Text);
        }

        [Fact]
        public void Streichen_achtetAufKernfachFachHalbjahrUndPruefungsfach()
        {
            // No points are filled in here, because only the strike rules are checked.
            var g = Telefon.Angemeldet("jkeller", "mond11");
            g.Tap("Abirechner");

            // Button 1 may never be struck, and confirming the refused action must leave it
            // unstruck.
            Host.Tap(Knopf(g, 1));
            Assert.Equal("Streichen nicht möglich (Das Fach darf nicht gestrichen werden.)", Streichung(g));
            g.Tap("2");
            Assert.DoesNotContain("(gestrichen)", ((Button)Knopf(g, 1)).Text);

            // With four buttons per subject, 21 to 24 share a subject, and 21, 25 and 33 share the
            // first half-year. So 23 is refused by the subject rule and 33 by the half-year rule.
            Streichen(g, 21, 22, 25);
            Host.Tap(Knopf(g, 23));
            Assert.Contains("zwei Halbjahresergbnisse dieses Fachs", Streichung(g));
            Host.Tap(Knopf(g, 33));
            Assert.Contains("zwei Halbjahresergbnisse dieses Halbjahres", Streichung(g));
            // Tapping a struck result offers removal, and confirming it leaves two strikes.
            Host.Tap(Knopf(g, 25));
            Assert.Equal("Streichung entfernen", Streichung(g));
            g.Tap("2");
            Assert.DoesNotContain("(gestrichen)", ((Button)Knopf(g, 25)).Text);

            // With only two strikes the count check fails, and no result is computed.
            g.Tap("Gesamtergebnis berechnen");
            Assert.Equal("Es müssen genau 8 bzw. bei Sportattest 4 Halbjahresergebnisse gestrichen werden! Bisher gestrichen: 2 Halbjahresergebnisse", Telefon.LetzterToast);

            // Interessenfach und Wahlfach als Prüfungsfach; ein drittes wird abgelehnt
            var pruefungsfach = g.Views().OfType<CheckBox>().Where(c => c.Text == "Prüfungsfach?").ToList();
            // Once checkbox index 4 is checked, button 41 is refused while 45 can still be struck.
            Host.Tap(pruefungsfach[4]);
            Host.Tap(Knopf(g, 41));
            Assert.Equal("Streichen nicht möglich (Das Fach darf nicht gestrichen werden.)", Streichung(g));
            Host.Tap(Knopf(g, 45));
            Assert.Equal("Halbjahresergebnis streichen", Streichung(g));
            // With indexes 4 and 5 checked, a third box is unchecked again and a toast names the
            // two-subject limit.
            Host.Tap(pruefungsfach[5]);
            Host.Tap(pruefungsfach[0]);
            Assert.False(pruefungsfach[0].Checked);
            Assert.Equal("Es sind bereits zwei mündliche Prüfungsfächer ausgewählt!", Telefon.LetzterToast);

            // ein neu geöffneter Abirechner beginnt leer
            g.Back();
            g.Tap("Abirechner");
            // Strikes and exam-subject choices from the earlier screen are not carried over.
            Assert.DoesNotContain("(gestrichen)", ((Button)Knopf(g, 21)).Text);
            Host.Tap(Knopf(g, 41));
            Assert.Equal("Halbjahresergebnis streichen", Streichung(g));
        }

        [Fact]
        public void Sportattest_sperrtSport_undNachpruefungRechnetBestesErgebnis()
        {
            var g = Abirechner();
            // The certificate disables button 29 and sets it to 0 points.
            g.Tap("ärztliches Attest über mindestens 1 Schuljahr?");
            Assert.False(Knopf(g, 29).Clickable);
            Assert.Equal("1. Halbjahr Klasse 11: 0 Punkte", ((Button)Knopf(g, 29)).Text);
            // With the certificate, four strikes are enough.
            Streichen(g, 21, 22, 27, 28);
            // The oral re-exam applies to exam 1, whose 3 points are replaced by the result given
            // in the comment below.
            Host.Tap(g.Views().OfType<CheckBox>().First(c => c.Text.StartsWith("Mündliche Nachprüfung")));
            Pruefungen(g, 3, 9, 11, 8, 13);
            g.Tap("Gesamtergebnis berechnen");

            // 40 Halbjahre zu 10 Punkten, Sport 0; Nachprüfung: (2*3+15)/3 = 7; (7+9+11+8+13)*4 = 192; 592 Punkte ergeben 2,3
            Assert.Contains("Das Ergebnis beträgt 592 Punkte(2,3) und setzt sich zusammen aus 400 Punkten in Block I sowie 192 Punkten in Block II. Dabei können mit Nachprüfung in Prüfungsfach 1 maximal 7 Punkte erreicht werden.", g.Text);
            // die vier Nullen im Sport zählen bei Attest nicht als Unterkurs mit 0 Punkten
            Assert.Contains("wäre das Abitur bestanden.", g.Text);
        }
    }
}
