/*
 * Builds the tutoring overview for the student whose id arrives in the "Schüler-Nummer" extra.
 * refresh gets three '$'-separated lists through getHTML, each from a resource string plus a sid
 * query, and strips the fixed html/body wrapper from each. It then adds one button per entry to
 * the Hauptfenster layout, grouped under a heading per list. Each button opens
 * NachhilfeDetailActivity with a "Modus" extra of 1, 2 or 3 and that entry's fields. The static
 * nachhilfe field exposes the current instance so the detail screen can finish it after a join or
 * leave, and any failure shows a toast and closes the screen.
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
    [Activity(Label = "Nachhilfe", Icon = "@drawable/icon", ScreenOrientation =Android.Content.PM.ScreenOrientation.Portrait)]
    public partial class NachhilfeActivity : Activity
    {
        /// <summary>
        /// Kept as a field so the click delegates can forward the student id to the detail screen.
        /// </summary>
        private string sid;
        /// <summary>
        /// Set on every refresh; NachhilfeDetailActivity calls Finish on it before starting a fresh
        /// overview.
        /// </summary>
        public static Activity nachhilfe;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.NachhilfeView);
            
            // Android calls OnResume right after OnCreate, so refresh runs twice on first start;
            // returning from a detail screen runs it again to pick up changes.
            refresh();
        }

        protected override void OnResume()
        {
            base.OnResume();

            refresh();
        }
        public void refresh()
        {
            // Server day numbers 1 to 5 map to these names through id_tag - 1; any other value
            // throws, and the catch below closes the screen.
            string [] tag = new string[5];
            tag[0] = "Montag";
            tag[1] = "Dienstag";
            tag[2] = "Mittwoch";
            tag[3] = "Donnerstag";
            tag[4] = "Freitag";

            nachhilfe = this;

            try
            {
                // Re-inflating the layout discards buttons added by an earlier refresh, so
                // repeated calls rebuild the lists instead of appending duplicates.
                SetContentView(Resource.Layout.NachhilfeView);
                LinearLayout l = FindViewById<LinearLayout>(Resource.Id.Hauptfenster);
                
                string result;
                string result2;
                string result3;

                sid = this.Intent.GetStringExtra("Schüler-Nummer");

                // Only the exact wrapper strings are removed; if the reply is shaped differently
                // the first element is not a number and Int32.Parse throws into the catch.
                result = (getHTML(GetString(Resource.String.getNachhilfesListeHTML) + "?sid=" + sid)).Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");
                result2 = (getHTML(GetString(Resource.String.getAnderemListeHTML) + "?sid=" + sid)).Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");
                result3 = (getHTML(GetString(Resource.String.getAngebotListeHTML) + "?sid=" + sid)).Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");

                // Each list holds a count in element 0, followed by that many fixed-size records.
                string[] nsListe = result.Split('$');
                string[] avListe = result2.Split('$');
                string[] aalListe = result3.Split('$');

                int anzahl_nachhilfen = Int32.Parse(nsListe[0]);
                int anzahl_belegt = Int32.Parse(avListe[0]);
                int anzahl_angebot = Int32.Parse(aalListe[0]);

                // A message is shown only when all three counts are zero; otherwise each non-empty
                // list gets its own heading and buttons.
                if (anzahl_nachhilfen != 0 || anzahl_belegt != 0 || anzahl_angebot != 0)
                {
                    if (anzahl_nachhilfen != 0) //angebotene Veranstaltungen
                    {
                        TextView headline_angebot = new TextView(this);
                        headline_angebot.Text = "Von Ihnen angeboten:";
                        l.AddView(headline_angebot);

                        // Records have 5 fields at 5h-4 to 5h (id, subject, day number, time,
                        // room); for h = 2 that is elements 6 to 10.
                        for (int h = 1; h <= anzahl_nachhilfen; h++)
                        {
                            int id_n = Int32.Parse(nsListe[h * 5 - 4]);
                            string fach = nsListe[h * 5 - 3];
                            int id_tag = Int32.Parse(nsListe[h * 5 - 2]);
                            // Only the first two ':' parts are kept, so "14:30:00" displays as
                            // "14:30".
                            string[] zn = (nsListe[h * 5 - 1]).Split(':');
                            string raum = nsListe[h * 5];

                            //Zeitfestlegung
                            string zeit_ges = zn[0] + ":" + zn[1];

                            Button b = new Button(this);
                            b.Id = h;
                            b.SetBackgroundResource(Resource.Drawable.Button);
                            b.SetTextColor(Color.White);
                            b.Text = fach + ", " + tag[id_tag - 1] + ", " + zeit_ges + ", Raum " + raum;

                            // The delegate captures locals declared inside the loop body, so each
                            // button sends its own record rather than the last one.
                            b.Click += delegate (object sender, EventArgs e)
                            {
                                Intent getNachhilfeDetailActivity = new Intent(this, typeof(NachhilfeDetailActivity));
                                getNachhilfeDetailActivity.PutExtra("Modus", 1);
                                getNachhilfeDetailActivity.PutExtra("Nachhilfe-ID", id_n);
                                getNachhilfeDetailActivity.PutExtra("Fach", fach);
                                getNachhilfeDetailActivity.PutExtra("Wochentag", tag[id_tag - 1]);
                                getNachhilfeDetailActivity.PutExtra("Zeit", zeit_ges);
                                getNachhilfeDetailActivity.PutExtra("Raum", raum);
                                this.StartActivity(getNachhilfeDetailActivity);
                            };
                            
                            l.AddView(b);
                        }
                    }
                    if (anzahl_belegt != 0) //Veranstaltungen, in denen Schüler ist
                    {
                        TextView headline_belegt = new TextView(this);
                        headline_belegt.Text = "Bereits von Ihnen belegt:";
                        l.AddView(headline_belegt);

                        // Records have 8 fields at 8h-7 to 8h: id, subject, day number, date,
                        // time, name part, name, room; for h = 1 that is elements 1 to 8.
                        for (int h = 1; h <= anzahl_belegt; h++)
                        {
                            string fach = avListe[h * 8 - 6];
                            int id_tag = Int32.Parse(avListe[h * 8 - 5]);
                            // The date is split on '-' and reassembled in reverse order with dots,
                            // so a value "a-b-c" is shown as "c.b.a".
                            string[] dv = (avListe[h * 8 - 4]).Split('-');
                            string[] zn = (avListe[h * 8 - 3]).Split(':');
                            string lehrer;
                            string raum = avListe[h * 8];
                            // A name part of "L" means only the following field is shown as the
                            // teacher; otherwise both parts are joined with a space.
                            if (avListe[h * 8 - 2] == "L")
                            {
                                lehrer = avListe[h * 8 - 1];
                            }
                            else
                            {
                                lehrer = avListe[h * 8 - 2] + " " + avListe[h * 8 - 1];
                            }

                            //Zeit & Datumfestlegung
                            string zeit_ges = zn[0] + ":" + zn[1];
                            string datum_ges = dv[2] + "." + dv[1] + "." + dv[0];

                            int id_v = Int32.Parse(avListe[h * 8 - 7]);

                            Button b = new Button(this);
                            b.Id = h;
                            b.SetBackgroundResource(Resource.Drawable.Button);
                            b.SetTextColor(Color.White);
                            b.Text = fach + ", " + tag[id_tag - 1] + ", " + datum_ges + ", " + zeit_ges + ", " + lehrer + ", Raum " + raum;

                            b.Click += delegate (object sender, EventArgs e)
                            {
                                Intent getNachhilfeDetailActivity = new Intent(this, typeof(NachhilfeDetailActivity));
                                // Mode 2 also carries the session id, student id, date and
                                // teacher, which the detail screen needs for its enrollment query
                                // and display.
                                getNachhilfeDetailActivity.PutExtra("Modus", 2);
                                getNachhilfeDetailActivity.PutExtra("Veranstaltungs-ID", id_v);
                                getNachhilfeDetailActivity.PutExtra("Schüler-Nummer", sid);
                                getNachhilfeDetailActivity.PutExtra("Fach", fach);
                                getNachhilfeDetailActivity.PutExtra("Wochentag", tag[id_tag - 1]);
                                getNachhilfeDetailActivity.PutExtra("Zeit", zeit_ges);
                                getNachhilfeDetailActivity.PutExtra("Raum", raum);
                                getNachhilfeDetailActivity.PutExtra("Datum", datum_ges);
                                getNachhilfeDetailActivity.PutExtra("Lehrer", lehrer);
                                this.StartActivity(getNachhilfeDetailActivity);
                            };

                            l.AddView(b);
                        }
                    }
                    if (anzahl_angebot != 0) //Alle Veranstaltungen
                    {
                        TextView headline_angebot = new TextView(this);
                        headline_angebot.Text = "Für Sie belegbare Nachhilfeveranstaltungen:";
                        l.AddView(headline_angebot);

                        // Records have 7 fields at 7h-6 to 7h: offer id, subject, day number,
                        // time, name part, name, room; for h = 2 that is elements 8 to 14.
                        for (int h = 1; h <= anzahl_angebot; h++)
                        {
                            string fach = aalListe[h * 7 - 5];
                            int id_tag = Int32.Parse(aalListe[h * 7 - 4]);
                            string[] zn = (aalListe[h * 7 - 3]).Split(':');
                            string lehrer;
                            string raum = aalListe[h * 7];
                            if (aalListe[h * 7 - 2] == "L")
                            {
                                lehrer = aalListe[h * 7 - 1];
                            }
                            else
                            {
                                lehrer = aalListe[h * 7 - 2] + " " + aalListe[h * 7 - 1];
                            }

                            //Zeitfestlegung
                            string zeit_ges = zn[0] + ":" + zn[1];

                            int id_n = Int32.Parse(aalListe[h * 7 - 6]);

                            Button b = new Button(this);
                            b.Id = h;
                            b.SetBackgroundResource(Resource.Drawable.Button);
                            b.SetTextColor(Color.White);
                            b.Text = fach + ", " + tag[id_tag - 1] + ", " + zeit_ges + ", " + lehrer + ", Raum " + raum;

                            b.Click += delegate (object sender, EventArgs e)
                            {
                                Intent getNachhilfeDetailActivity = new Intent(this, typeof(NachhilfeDetailActivity));
                                // Mode 3 passes the offer id, so the detail screen lists that
                                // offer's sessions.
                                getNachhilfeDetailActivity.PutExtra("Modus", 3);
                                getNachhilfeDetailActivity.PutExtra("Schüler-Nummer", sid);
                                getNachhilfeDetailActivity.PutExtra("Fach", fach);
                                getNachhilfeDetailActivity.PutExtra("Wochentag", tag[id_tag - 1]);
                                getNachhilfeDetailActivity.PutExtra("Zeit", zeit_ges);
                                getNachhilfeDetailActivity.PutExtra("Raum", raum);
                                getNachhilfeDetailActivity.PutExtra("Lehrer", lehrer);
                                getNachhilfeDetailActivity.PutExtra("Nachhilfe-ID", id_n);
                                this.StartActivity(getNachhilfeDetailActivity);
                            };

                            l.AddView(b);
                        }
                    }
                }
                else
                {
                    TextView kein_nachhilfe = new TextView(this);
                    kein_nachhilfe.Text = "Keine verwaltbaren Nachhilfen vorhanden.";
                    l.AddView(kein_nachhilfe);
                }
            }
            catch
            {
                // Catches network errors, malformed counts and out-of-range indices alike; the
                // screen closes rather than show a partial list.
                Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                Finish();
            }
        }
    }
}
