/*
 * Tests the news screen, which shows each item's title followed by its paragraphs, joined by
 * newlines. The first test compares the whole text for the default data file. The other tests copy
 * schule.json into a temporary file, change it, and log in with that file, so the app reads the
 * changed data.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    public class NachrichtenTests
    {
        [Fact]
        public void BeideSeiten_zeigenUeberschriftenUndTexte_ohneBeiwerk()
        {
            var g = Telefon.Angemeldet();
            g.Tap("Nachrichten");
            // Equality on the whole text means nothing besides titles and paragraphs is shown.
            Assert.Equal(string.Join("\n",
                "Tag der offenen Tür",
                "Am Samstag, dem 16. Januar, öffnet die Schule von 10 bis 14 Uhr ihre Türen.",
                "Schüler führen durch die Fachräume & zeigen ihre Projekte.",
                "Weihnachtskonzert",
                "Der Chor und das Orchester laden zum Weihnachtskonzert in die Aula ein.",
                "Der Eintritt ist frei.",
                "Neue Bücher in der Bibliothek",
                "Die Bibliothek hat 200 neue Bücher bekommen.",
                "Sprechzeiten des Sekretariats",
                "Das Sekretariat ist montags bis freitags von 7:30 bis 13 Uhr geöffnet.",
                "E-Mail: (Aufgrund von sicherheitstechnischen Gründen kann die E-Mail-Adresse nicht ausgelesen werden.)",
                "Skifahrt der 7. Klassen",
                "Die Skifahrt beginnt am 1. Februar.",
                "Treffpunkt ist um 6 Uhr am Busparkplatz."), g.Text);
            // Titles are rendered bold.
            Assert.True(((Android.Widget.TextView)g.View("Skifahrt der 7. Klassen")).Typeface.IsBold);
        }

        [Fact]
        public void DreiSeiten_werdenJeEinmalGelesen()
        {
            var daten = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schule.json")));
            foreach (var titel in new[] { "Elternabend", "Sportfest" }) // drei Nachrichten je Seite: sieben füllen drei Seiten
            {
                // Each added item has a title and a single paragraph.
                daten["nachrichten"].AsArray().Add(JsonNode.Parse("{\"titel\": \"" + titel + "\", \"absaetze\": [ \"Am 3. Juli.\" ]}"));
            }
            var datei = Path.GetTempFileName();
            File.WriteAllText(datei, daten.ToJsonString());

            var g = Telefon.Angemeldet(datenDatei: datei);
            g.Tap("Nachrichten");
            // No toast means every page was read without error.
            Assert.Null(Telefon.LetzterToast);
            Assert.EndsWith("Treffpunkt ist um 6 Uhr am Busparkplatz.\nElternabend\nAm 3. Juli.\nSportfest\nAm 3. Juli.", g.Text);
            // Sportfest appearing only once shows that the last page was not read twice.
            Assert.Single(g.Text.Split('\n'), z => z == "Sportfest");
        }

        [Fact]
        public void OhneAntwortDesServers_zeigtFehler()
        {
            var daten = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schule.json")));
            // Without the news key the data cannot be read, which must end in a toast.
            daten.AsObject().Remove("nachrichten");
            var datei = Path.GetTempFileName();
            File.WriteAllText(datei, daten.ToJsonString());

            var g = Telefon.Angemeldet(datenDatei: datei);
            g.Tap("Nachrichten");
            Assert.Equal("Fehler beim Auslesen der Daten", Telefon.LetzterToast);
        }
    }
}
