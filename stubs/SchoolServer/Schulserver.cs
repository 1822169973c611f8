// Stand-in for the school's web server: HTTP on 127.0.0.1, reached through the app's http_proxy.
// It answers by path and query, whatever host the app names, computed from its data file (schule.json
// beside it): login, enrolments, tutoring, the school's news and the substitution plan. Enrolling,
// switching, leaving, joining change what it holds; the substitution plan is read from the file at each request.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace SchoolServer
{
    public class Schueler { public int Sid { get; set; } public string Vorname { get; set; } public string Nachname { get; set; } public string Anmeldename { get; set; } public string Kennwort { get; set; } public int Klassenstufe { get; set; } public string Klasse { get; set; } }
    public class Gruppe { public int Gid { get; set; } public string Name { get; set; } public string Beschreibung { get; set; } public string Lehrer { get; set; } public int Plaetze { get; set; } public List<int> Klassen { get; set; } public List<int> Mitglieder { get; set; } }
    public class Einschreibung { public int Eid { get; set; } public string Name { get; set; } public string Beschreibung { get; set; } public DateTime Beginn { get; set; } public DateTime Ende { get; set; } public int Klassenstufe { get; set; } public List<Gruppe> Gruppen { get; set; } }
    public class Veranstaltung { public int Vid { get; set; } public string Datum { get; set; } public List<int> Teilnehmer { get; set; } }
    public class Nachhilfe { public int Nid { get; set; } public string Fach { get; set; } public int Tag { get; set; } public string Zeit { get; set; } public string Raum { get; set; } public int? Anbieter { get; set; } public string Lehrer { get; set; } public List<Veranstaltung> Veranstaltungen { get; set; } }
    public class Vertretung { public string Klasse { get; set; } public int Tag { get; set; } public string Stunde { get; set; } public string Fach { get; set; } public string Vertreter { get; set; } public string Raum { get; set; } public string Art { get; set; } }
    public class Nachricht { public string Titel { get; set; } public List<string> Absaetze { get; set; } public bool Weiterlesen { get; set; } public bool Skript { get; set; } public string Bild { get; set; } public string Email { get; set; } }
    public class Daten
    {
        public List<Schueler> Schueler { get; set; }
        public List<Einschreibung> Einschreibungen { get; set; }
        public List<Nachhilfe> Nachhilfen { get; set; }
        public List<string> Klassen { get; set; }
        public List<Vertretung> Vertretungen { get; set; }
        public List<Nachricht> Nachrichten { get; set; }
    }

    public sealed class Schulserver
    {
        const int NachrichtenProSeite = 3;
        static readonly string[] wochentage = { "Montag", "Dienstag", "Mittwoch", "Donnerstag", "Freitag" };
        static readonly JsonSerializerOptions optionen = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, Converters = { new DatumConverter() } };

        // ein Port je Prozess (die App liest ihren Proxy nur einmal); es antwortet der zuletzt gestartete Server mit seinen Daten
        static TcpListener listener;
        static Schulserver aktuell;
        readonly string datei;

        public Daten Daten { get; }
        public static int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        // die Daten aus schule.json neben dem Server, oder aus der genannten Datei
        public Schulserver(string datei = null)
        {
            this.datei = datei ?? Path.Combine(AppContext.BaseDirectory, "schule.json");
            Daten = Lesen();
            aktuell = this;
            if (listener == null)
            {
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                new Thread(Annehmen) { IsBackground = true }.Start();
            }
        }

        Daten Lesen() => JsonSerializer.Deserialize<Daten>(File.ReadAllText(datei), optionen);

        static void Annehmen()
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Bedienen(client));
            }
        }

        static void Bedienen(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var zeile = reader.ReadLine();
                // Headers are read and discarded, and a request body is never read, so parameters
                // come only from the query string.
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                if (zeile == null) { return; }
                // The method in the request line is never checked, so GET, POST or any other
                // method gets the same answer.
                var ziel = zeile.Split(' ')[1];
                // Through a proxy, HTTP/1.1 clients put the full URL in the request line;
                // otherwise they send only the path. Both forms are accepted, and only the path
                // and query are used.
                var uri = new Uri(ziel.StartsWith("http") ? ziel : "http://localhost" + ziel);
                string antwort, status = "200 OK";
                try
                {
                    lock (aktuell.Daten) { antwort = aktuell.Antwort(uri.AbsolutePath, HttpUtility.ParseQueryString(uri.Query)); }
                    if (antwort == null) { (antwort, status) = ("Not Found", "404 Not Found"); }
                }
                catch (Exception e)
                {
                    (antwort, status) = (e.Message, "500 Internal Server Error");
                }
                var inhalt = Encoding.UTF8.GetBytes(antwort);
                // Every reply is labelled text/html and closes the connection, whatever was
                // requested.
                var kopf = "HTTP/1.1 " + status
                    + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + inhalt.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(kopf));
                stream.Write(inhalt);
            }
        }

        static string Html(string inhalt) => "<html>\n<body>\n" + inhalt + "</body>\n</html>\n";

        static string Liste(IEnumerable<IEnumerable<object>> eintraege)
        {
            var liste = eintraege.ToList();
            return string.Join("$", new object[] { liste.Count }.Concat(liste.SelectMany(e => e)));
        }

        Schueler Schueler(int sid) => Daten.Schueler.First(s => s.Sid == sid);
        Gruppe Gruppe(int gid) => Daten.Einschreibungen.SelectMany(e => e.Gruppen).First(g => g.Gid == gid);
        Veranstaltung Veranstaltung(int vid) => Daten.Nachhilfen.SelectMany(n => n.Veranstaltungen).First(v => v.Vid == vid);
        static bool Offen(Einschreibung e) => e.Beginn <= DateTime.Now && DateTime.Now <= e.Ende;
        static int Bitmaske(Gruppe g) => g.Klassen.Sum(k => 1 << (k - 5));
        static void Eintragen(Gruppe g, int sid) { if (g.Mitglieder.Count < g.Plaetze && !g.Mitglieder.Contains(sid)) { g.Mitglieder.Add(sid); } }

        // Vorname und Nachname des Anbieters, oder L und der Name des Lehrers
        IEnumerable<object> Anbieter(Nachhilfe n) => n.Anbieter is int sid
            ? new object[] { Schueler(sid).Vorname, Schueler(sid).Nachname }
            : new object[] { "L", n.Lehrer };

        public string Antwort(string pfad, NameValueCollection q)
        {
            int Zahl(string name) => int.Parse(q[name].Trim());
            var ordner = pfad.Substring(0, pfad.LastIndexOf('/') + 1);
            var name = pfad.Substring(ordner.Length);
            if (ordner == "/einschreibung/") { return Einschreibungen(name, Zahl, q); }
            if (ordner == "/nachhilfe/") { return Nachhilfen(name, Zahl); }
            if (pfad == "/VerPlanKlasseClient")
            {
                var s = Daten.Schueler.FirstOrDefault(x => x.Anmeldename == q["anmeldename"] && x.Kennwort == q["kennwort"]);
                return s == null ? "fehler" : s.Sid + "," + s.Vorname + " " + s.Nachname + "," + s.Klassenstufe + "," + s.Klasse;
            }
            if (pfad == "/index.php/nachrichten") { return Nachrichten(q["start"] == null ? 0 : Zahl("start")); }
            if (pfad == "/vplan/frames/navbar.htm")
            {
                return "<html>\n<head>\n<script type=\"text/javascript\">\nvar classes = [" + string.Join(",", Daten.Klassen.Concat(new[] { "Jg11", "Jg12", "Lehrer" }).Select(k => "\"" + k + "\""))
                    + "];\n</script>\n</head>\n<body></body>\n</html>\n";
            }
            if (pfad.StartsWith("/vplan/") && pfad.EndsWith(".htm")) { return Vertretungsplan(int.Parse(pfad.Substring(pfad.Length - 6, 2))); }
            return null;
        }

        string Einschreibungen(string name, Func<string, int> zahl, NameValueCollection q)
        {
            switch (name)
            {
                case "einschreibungen.php":
                    return Html(Liste(Daten.Einschreibungen.Select(e => new object[] { e.Eid, e.Beginn.ToString("yyyy-MM-dd"), e.Beginn.ToString("HH:mm:ss"),
                        e.Ende.ToString("yyyy-MM-dd"), e.Ende.ToString("HH:mm:ss"), e.Eid, e.Name, e.Beschreibung, e.Klassenstufe })));
                case "bereits.php":
                    return Html(Liste(Daten.Einschreibungen.SelectMany(e => e.Gruppen.Where(g => g.Mitglieder.Contains(zahl("sid")))
                        .Select(g => new object[] { g.Gid, g.Mitglieder.Count, g.Name, g.Beschreibung, g.Lehrer, g.Plaetze, e.Eid, e.Name }))));
                case "gruppen.php":
                    return Html(Liste(Daten.Einschreibungen.First(e => e.Eid == zahl("gid")).Gruppen
                        .Select(g => new object[] { g.Mitglieder.Count, g.Gid, Bitmaske(g), g.Name, g.Beschreibung, g.Lehrer, g.Plaetze })));
                case "belegt.php":
                    var belegt = Daten.Einschreibungen.First(e => e.Eid == zahl("eid")).Gruppen.FirstOrDefault(g => g.Mitglieder.Contains(zahl("sid")));
                    return Html(belegt == null ? "0" : belegt.Gid + "$" + belegt.Name);
                case "zeitraum.php":
                    return "<html>\n<body>\n" + (Offen(Daten.Einschreibungen.First(e => e.Eid == zahl("eid"))) ? "1" : "0") + "</body>\n</html>";
                case "eintragen.php":
                    Eintragen(Gruppe(zahl("gid")), zahl("sid"));
                    return Html("1");
                case "loeschen.php":
                    Gruppe(zahl("gid")).Mitglieder.Remove(zahl("sid"));
                    return Html("1");
                case "wechseln.php":
                    var neu = Gruppe(zahl("gid2"));
                    if (neu.Mitglieder.Count < neu.Plaetze)
                    {
                        Gruppe(zahl("gid")).Mitglieder.Remove(zahl("sid"));
                        Eintragen(neu, zahl("sid"));
                    }
                    return Html("1");
            }
            return null;
        }

        string Nachhilfen(string name, Func<string, int> zahl)
        {
            switch (name)
            {
                case "getNachhilfesListe.php":
                    return Html(Liste(Daten.Nachhilfen.Where(n => n.Anbieter == zahl("sid")).Select(n => new object[] { n.Nid, n.Fach, n.Tag, n.Zeit, n.Raum })));
                case "getAnderemListe.php":
                    return Html(Liste(Daten.Nachhilfen.SelectMany(n => n.Veranstaltungen.Where(v => v.Teilnehmer.Contains(zahl("sid")))
                        .Select(v => new object[] { v.Vid, n.Fach, n.Tag, v.Datum, n.Zeit }.Concat(Anbieter(n)).Append(n.Raum)))));
                case "getAngebotListe.php":
                    return Html(Liste(Daten.Nachhilfen.Where(n => n.Anbieter != zahl("sid"))
                        .Select(n => new object[] { n.Nid, n.Fach, n.Tag, n.Zeit }.Concat(Anbieter(n)).Append(n.Raum))));
                case "getVeranstaltungListe.php":
                    return Html(Liste(Daten.Nachhilfen.First(n => n.Nid == zahl("nid")).Veranstaltungen.Select(v => new object[] { v.Vid, v.Datum })));
                case "getModus.php":
                    return Html(Veranstaltung(zahl("vid")).Teilnehmer.Contains(zahl("sid")) ? "1" : "0");
                case "joinVeranstaltung.php":
                    var teilnehmer = Veranstaltung(zahl("vid")).Teilnehmer;
                    if (!teilnehmer.Contains(zahl("sid"))) { teilnehmer.Add(zahl("sid")); }
                    return Html("1");
                case "leaveVeranstaltung.php":
                    Veranstaltung(zahl("vid")).Teilnehmer.Remove(zahl("sid"));
                    return Html("1");
                case "getSchuelerListe.php":
                    return Html(Liste(Veranstaltung(zahl("vid")).Teilnehmer.Select(sid => new object[] { Schueler(sid).Vorname, Schueler(sid).Nachname })));
            }
            return null;
        }

        // die Nachrichten im Blog-Markup der Schulseite, NachrichtenProSeite je Seite, mit Seitennavigation
        string Nachrichten(int start)
        {
            var html = new StringBuilder("<!DOCTYPE html>\n<html lang=\"de-de\">\n<head>\n<title>Nachrichten</title>\n</head>\n<body>\n<div class=\"blog\" itemscope itemtype=\"https://schema.org/Blog\">\n");
            foreach (var n in Daten.Nachrichten.Skip(start).Take(NachrichtenProSeite))
            {
                var url = "/index.php/nachrichten/" + (Daten.Nachrichten.IndexOf(n) + 1);
                html.Append("<div class=\"items-row\">\n<div class=\"item\" itemprop=\"blogPost\" itemscope itemtype=\"https://schema.org/BlogPosting\">\n")
                    .Append("<div class=\"page-header\">\n<h2 itemprop=\"name\"><a href=\"" + url + "\" itemprop=\"url\">\n\t\t\t" + WebUtility.HtmlEncode(n.Titel) + "\t\t</a>\n</h2>\n</div>\n")
                    .Append("<dl class=\"article-info\"><dd class=\"published\"><span class=\"icon-calendar\"></span> Veröffentlicht</dd></dl>\n");
                if (n.Skript) { html.Append("<script type=\"text/javascript\">var konzert = \"Aula\";</script>\n"); }
                foreach (var absatz in n.Absaetze) { html.Append("<p>" + WebUtility.HtmlEncode(absatz) + "</p>\n"); }
                if (n.Bild != null) { html.Append("<p><a class=\"linkthumb\" href=\"" + n.Bild + "\"><img src=\"" + n.Bild + "\" alt=\"\" /></a></p>\n"); }
                if (n.Email != null)
                {
                    html.Append("<p>E-Mail: <a href=\"mailto:" + n.Email + "\">" + n.Email + "</a><span id=\"cloak" + n.Email.Length
                        + "\">Diese E-Mail-Adresse ist vor Spambots geschützt! Zur Anzeige muss JavaScript eingeschaltet sein!</span></p>\n");
                }
                if (n.Weiterlesen) { html.Append("<p class=\"readmore\"><a class=\"btn\" href=\"" + url + "\" itemprop=\"url\">Weiterlesen …</a></p>\n"); }
                html.Append("</div>\n</div>\n");
            }
            int seite = start / NachrichtenProSeite;
            html.Append("<div class=\"pagination\">\n<ul>\n");
            for (int s = 0; s * NachrichtenProSeite < Daten.Nachrichten.Count; s++)
            {
                html.Append(s == seite ? "<li class=\"active hidden-phone\"><a>" + (s + 1) + "</a></li>\n"
                    : "<li class=\"hidden-phone\"><a title=\"" + (s + 1) + "\" href=\"/index.php/nachrichten?start=" + s * NachrichtenProSeite + "\">" + (s + 1) + "</a></li>\n");
            }
            bool weiter = start + NachrichtenProSeite < Daten.Nachrichten.Count;
            html.Append(weiter ? "<li><a title=\"Weiter\" href=\"/index.php/nachrichten?start=" + (start + NachrichtenProSeite) + "\"><span class=\"icon-next\"></span></a></li>\n"
                : "<li class=\"disabled\"><a><span class=\"icon-next\"></span></a></li>\n");
            return html.Append("</ul>\n</div>\n</div>\n</body>\n</html>\n").ToString();
        }

        // der Wochenplan der Klasse nummer (00 alle, dann die Klassen der Reihe nach, dann 11 und 12), für jede Woche;
        // die Vertretungen werden bei jeder Anfrage aus der Datei gelesen
        string Vertretungsplan(int nummer)
        {
            var klassen = new[] { "alle" }.Concat(Daten.Klassen).Concat(new[] { "11", "12" }).ToList();
            var klasse = klassen[nummer];
            var zeilen = Lesen().Vertretungen.Where(v => klasse == "alle" || v.Klasse == klasse).ToList();
            var html = new StringBuilder("<html>\n<head>\n<title>Vertretungsplan</title>\n</head>\n<body>\n<center><font size=\"5\">" + klasse + "</font></center>\n");
            for (int tag = 1; tag <= 5; tag++)
            {
                html.Append("<p><b>" + wochentage[tag - 1] + "</b></p>\n<table class=\"subst\" >\n<tr class='list'><th class=\"list\">Stunde</th><th class=\"list\">Klasse</th><th class=\"list\">Fach</th><th class=\"list\">Vertreter</th><th class=\"list\">Raum</th><th class=\"list\">Art</th></tr>\n");
                int i = 0;
                foreach (var v in zeilen.Where(v => v.Tag == tag))
                {
                    html.Append("<tr class='list " + (i++ % 2 == 0 ? "odd" : "even") + "'><td class=\"list\">" + v.Stunde + "</td><td class=\"list\">" + v.Klasse + "</td><td class=\"list\">" + v.Fach
                        + "</td><td class=\"list\">" + v.Vertreter + "</td><td class=\"list\">" + v.Raum + "</td><td class=\"list\">" + v.Art + "</td></tr>\n");
                }
                html.Append("</table>\n");
            }
            return html.Append("</body>\n</html>\n").ToString();
        }

        sealed class DatumConverter : System.Text.Json.Serialization.JsonConverter<DateTime>
        {
            public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                DateTime.ParseExact(reader.GetString(), "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) => writer.WriteStringValue(value.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
