/*
 * Tests the average calculator. A first page takes the number of grades and whether a course exam
 * was written, and a second page takes the values. The result text then shows the current average
 * and the average after every possible next grade. The first account works with grades, the second
 * with points from 0 to 15.
 */
using Android.App;
using Android.Widget;
using Xunit;

namespace Tests
{
    public class DurchschnittsrechnerTests
    {
        [Fact]
        public void NotenMitKursarbeit_ergebenDurchschnittUndJedeNaechsteNote()
        {
            var g = Telefon.Angemeldet();
            g.Tap("Durchschnittsrechner");
            Assert.Contains("Noten", g.Text);
            // Field "1" takes the number of grades. On the second page, field "6" takes the course
            // exam grade.
            g.Type("1", "3");
            g.Tap("Kursarbeit geschrieben");
            // A course exam is already written, so the option to make the next grade a course exam
            // is disabled.
            Assert.False(g.View("nächste Note ist Kursarbeit").Enabled);
            g.Tap("Weiter");
            g.Type("2", "2");
            g.Type("3", "3");
            g.Type("4", "1");
            g.Type("6", "4");
            g.Tap("Berechnen");

            // (2+3+1)/3 = 2; mit Kursarbeit 4: 4/3 + 2*2/3 = 2,67; nächste Note n: ((6+n)/4)*2/3 + 4/3
            var text = g.Text;
            // A newline is appended so that "2" also matches when it is the last line of the text.
            Assert.Contains("ohne Kursarbeit:\n2\n", text + "\n");
            Assert.Contains("mit Kursarbeit:\n2,67", text);
            // For n=1, 7/4*2/3 + 4/3 = 2,5; for n=6, 3*2/3 + 4/3 = 3,33.
            Assert.Contains("Note 1: 2,5\n", text);
            Assert.Contains("Note 6: 3,33", text);
        }

        [Fact]
        public void PunkteOhneKursarbeit_zeigenAlle16Punktwerte()
        {
            var g = Telefon.Angemeldet("jkeller", "mond11");
            g.Tap("Durchschnittsrechner");
            // The second account sees the label "Punkte", meaning point mode.
            Assert.Equal("Punkte", ((TextView)g.View("4")).Text);
            g.Type("1", "2");
            g.Tap("Weiter");
            g.Type("2", "10");
            g.Type("3", "13");
            g.Tap("Berechnen");

            // (10+13)/2 = 11,5; nächste Note k: (23+k)/3
            var text = g.Text;
            Assert.Contains("Der aktuelle Durchschnitt der Noten.\n11,5", text);
            // For k=0 the result is 23/3 = 7,67; for k=15 it is 38/3 = 12,67.
            Assert.Contains("0 Punkte: 7,67", text);
            Assert.Contains("15 Punkte: 12,67", text);
        }

        [Fact]
        public void LeereAnzahl_zeigtFehler()
        {
            var g = Telefon.Angemeldet();
            g.Tap("Durchschnittsrechner");
            // Continuing with an empty count shows a toast and stays on the same screen.
            g.Tap("Weiter");
            Assert.Equal("Fehler!", Telefon.LetzterToast);
            Assert.Equal("DurchschnittsrechnerActivity", Host.Top.GetType().Name);
        }
    }
}
