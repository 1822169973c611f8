/*
 * Shows the announcements. bereinigen trims a page obtained through getHTML, appends it to
 * htmlcode_ges and follows the next-page link found by check recursively, so htmlcode_ges collects
 * every page. OnCreate then replaces each "</h2>" with a marker, counts these as headlines, and
 * slices htmlcode_ges from the front into one bold headline view and one html text view per entry.
 * Errors produce a toast, but unlike the tutoring screens this one stays open.
 */
using System;

using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Graphics;
using Android.Content;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
    [Activity(Label = "Nachrichten", Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public partial class NachrichtenActivity : Activity
    {
        /// <summary>
        /// Starts null; the first concatenation in bereinigen treats null as empty, so it ends up
        /// holding only the cleaned pages.
        /// </summary>
        private string htmlcode_ges;
        private string link; //link der nächsten Seite
        /// <summary>
        /// Counted while headline ends are marked; drives the number of display iterations.
        /// </summary>
        private int anzahl_headlines = 0;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.NachrichtenView);
                LinearLayout l = FindViewById<LinearLayout>(Resource.Id.Hauptfenster);
                string htmlcode = getHTML(GetString(Resource.String.getHTMLAnkuendigung));

                // Must finish before the marking loop, since it fills htmlcode_ges, including all
                // following pages.
                bereinigen(htmlcode);

                //hervorheben, wo headline ist
                while (htmlcode_ges.Contains("/h2"))
                {
                    // The match starts one character after '<', so removing 5 characters from p -
                    // 1 drops "</h2>": "x</h2>y" becomes "xHERVORHEBUNG_HEADLINEy"; the marker
                    // contains no "/h2", so the loop ends.
                    int p = htmlcode_ges.IndexOf("/h2");
                    htmlcode_ges = htmlcode_ges.Remove(p - 1, 5);
                    htmlcode_ges = htmlcode_ges.Insert(p - 1, "HERVORHEBUNG_HEADLINE");
                    anzahl_headlines++;
                }
                //anzeigen
                for (int h = 1; h <= anzahl_headlines; h++)
                {
                    string headline = htmlcode_ges;
                    String text;
                    TextView th = new TextView(this);
                    th.SetTypeface(null, TypefaceStyle.Bold); //headline Fett
                    // The headline is everything before the first "</a>", rendered to plain text
                    // by Html.FromHtml.
                    headline = headline.Remove(headline.IndexOf("</a>"));
                    // Consumes the string up to the first paragraph, so the entry text starts at
                    // "<p>".
                    htmlcode_ges = htmlcode_ges.Remove(0, htmlcode_ges.IndexOf("<p>"));
                    th.Text = Android.Text.Html.FromHtml(headline).ToString(); //headline text

                    //Beginn des Text
                    text = htmlcode_ges;

                    //halber Textabschnitt von "<p>" bis "HERVORHEBUNG_HEADLINE"
                    if (text.Contains("HERVORHEBUNG_HEADLINE"))
                    {
                        // Cuts the text at the last "</p>" before the next marker and advances
                        // htmlcode_ges past that "</p>", so the next iteration starts at the next
                        // headline; the final entry has no marker and keeps the rest.
                        int del_text = text.LastIndexOf("</p>", text.IndexOf("HERVORHEBUNG_HEADLINE"));
                        text = text.Remove(del_text + 3);
                        htmlcode_ges = htmlcode_ges.Remove(0, del_text + 4);
                    }

                    TextView tc = new TextView(this);

                    //Email auslesen
                    if (text.Contains("Diese E-Mail-Adresse ist vor Spambots geschützt! Zur Anzeige muss JavaScript eingeschaltet sein!"))
                    {
                        // f1 is the position of the notice, and f2 the "<span" that opens it; the
                        // removal covers the span through its closing tag.
                        int f1 = text.IndexOf("Diese E-Mail-Adresse ist vor Spambots geschützt! Zur Anzeige muss JavaScript eingeschaltet sein!</span>");
                        int f2 = text.LastIndexOf("<span", f1);
                        text = text.Remove(f2, f1 - f2 + 103);
                        // If the span was directly preceded by "a>" and the nearest "<a" before it
                        // is an "<a href" tag, that tag is replaced with an explanatory note.
                        if (text[f2-1] == '>' && text[f2-2] == 'a')
                        {
                            int f3 = text.LastIndexOf("<a", f2);
                            if (text[f3 + 2] == ' ' && text[f3 + 3] == 'h' && text[f3 + 4] == 'r' && text[f3 + 5] == 'e' && text[f3 + 6] == 'f')
                            {
                                text = text.Remove(f3, (f2 - f3));
                                text = text.Insert(f3, "(Aufgrund von sicherheitstechnischen Gründen kann die E-Mail-Adresse nicht ausgelesen werden.)");
                            }
                        }
                    }

                    //Endfall wenn letzter Beitrag
                    if (text.Contains("</div") && (h == anzahl_headlines))
                    {
                        text = text.Remove(text.IndexOf("</div"));
                    }
                    tc.TextFormatted = Android.Text.Html.FromHtml(text); //html text
                    // Needed for the links in the FromHtml output to respond to taps.
                    tc.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance; //Klickbare Links

                    l.AddView(th);
                    l.AddView(tc);
                }
            }
            catch
            {
                Toast.MakeText(this, "Fehler beim Auslesen der Daten", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Finds the pagination item with class "active hidden-phone", cuts it off at "icon-next",
        /// and returns true with the href that follows a "Weiter" title. Without "Weiter", l holds
        /// the cut fragment and the result is false. Without the active item, or on an exception, l
        /// is "" and the result is false.
        /// </summary>
        public Boolean check(string htmlcode, out string l)
        {
            try
            {
                if (htmlcode.Contains("class=\"active hidden-phone\""))
                {
                    int i = htmlcode.IndexOf("class=\"active hidden-phone\"");
                    l = htmlcode.Remove(0, i);
                    i = l.IndexOf("class=\"icon-next\"");
                    l = l.Remove(i);
                    if (l.Contains("title=\"Weiter\""))
                    {
                        i = l.IndexOf("title=\"Weiter\"");
                        // "href" plus 6 skips the attribute name, '=' and the opening quote; the
                        // next line cuts at the closing quote, leaving the relative path.
                        l = l.Remove(0, l.IndexOf("href", i) + 6); //href bis ""
                        l = l.Remove(l.IndexOf('\"')); //firstIndex "
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    l = "";
                    return false;
                }
            }
            catch
            {
                Toast.MakeText(this, "Fehler beim Auslesen der Daten", ToastLength.Long).Show();
                l = "";
                return false;
            }
        }

        /// <summary>
        /// Cleans one page and appends it to htmlcode_ges. If check finds a next page, the
        /// accumulated pagination block is cut off and the next page is cleaned recursively. As the
        /// recursion unwinds, each level removes leftover pagination and empty paragraphs from the
        /// whole accumulation.
        /// </summary>
        public void bereinigen(string htmlcode)
        {
            try
            {
                //htmlcode: einzelne Seite ohne link

                int c;
                int a;

                //Readmore löschen   
                while ((htmlcode.Contains("<p class=\"readmore\">")))
                {
                    // Removes from the readmore paragraph up to, but not including, its "</p>", so
                    // one closing tag remains.
                    a = htmlcode.IndexOf("<p class=\"readmore\">");
                    c = htmlcode.IndexOf("</p>", a);
                    htmlcode = htmlcode.Remove(a, c - a);
                }

                //Lesedatum, Icons, Zeiger löschen            
                int z = 0;
                while (htmlcode.Contains("BlogPosting"))
                {
                    if (z == 0)
                    {
                        // For the first post, everything before the url attribute and a fixed
                        // count of characters after it is dropped.
                        htmlcode = htmlcode.Remove(0, htmlcode.IndexOf("itemprop=\"url\"") + 19); //1. Beitrag alles vor bis url
                    } else
                    {
                        // For later posts, the span from just after the preceding "</p>" up to the
                        // url attribute is removed, joining the posts' text.
                        a = htmlcode.LastIndexOf("</p>", htmlcode.IndexOf("BlogPosting")); //ab 2. Beitrag vor alles bis url
                        htmlcode = htmlcode.Remove(a + 4, htmlcode.IndexOf("itemprop=\"url\"") + 15 - a); //(... - a) Länge muss noch berücksichtigt werden bei remove
                    }
                    z++;
                }

                while ((htmlcode.Contains("<script")))
                {
                    a = htmlcode.IndexOf("<script");
                    c = htmlcode.IndexOf("</script");
                    // The extra 9 characters cover "</script>".
                    htmlcode = htmlcode.Remove(a, c - a + 9);
                }

                while ((htmlcode.Contains("<a class=\"linkthumb\""))) //Bilder löschen
                {
                    a = htmlcode.IndexOf("<a class=\"linkthumb\"");
                    c = htmlcode.IndexOf("</a", a);
                    // The extra 4 characters cover "</a>", removing thumbnail links together with
                    // their images.
                    htmlcode = htmlcode.Remove(a, c - a + 4);
                }

                while ((htmlcode.Contains("<div id")))
                {
                    a = htmlcode.IndexOf("<div id");
                    c = htmlcode.IndexOf("</div", a);
                    htmlcode = htmlcode.Remove(a, c - a + 6);
                }

                // Pages are appended in the order they are visited, so the first page comes first.
                htmlcode_ges = htmlcode_ges + htmlcode; //neue Seite mit alter Seite zusammenfügen

                if (check(htmlcode, out link)) //weitere Seiten holt der rekursive Aufruf
                {
                    link = "http://www.school.example" + link;
                    htmlcode = getHTML(link);
                    // Cuts the accumulated text at its pagination block, which trims the
                    // navigation before the next page is appended.
                    htmlcode_ges = htmlcode_ges.Remove(htmlcode_ges.IndexOf("<div class=\"pagination\">"));
                    bereinigen(htmlcode);
                }

                while ((htmlcode_ges.Contains("<div class=\"pagination\">")))
                {
                    htmlcode_ges = htmlcode_ges.Remove(htmlcode_ges.IndexOf("<div class=\"pagination\">")); //Seiten-Button löschen
                }

                while ((htmlcode_ges.Contains("<p>&nbsp;</p>"))) //<p>&nbsp;</p> doppelt
                {
                    // 13 is the length of "<p>&nbsp;</p>", so each pass removes exactly one empty
                    // paragraph.
                    htmlcode_ges = htmlcode_ges.Remove(htmlcode_ges.IndexOf("<p>&nbsp;</p>"), 13);
                }
            }
            catch
            {
                // htmlcode_ges keeps whatever was appended before the failure, so OnCreate can
                // still show the pages collected so far.
                Toast.MakeText(this, "Fehler beim Auslesen der Daten", ToastLength.Long).Show();
            }
        }
    }
}
