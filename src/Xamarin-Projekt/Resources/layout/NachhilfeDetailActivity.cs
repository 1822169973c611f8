/*
 * Shows one tutoring offer or session in a mode chosen by the "Modus" extra: 1 for an offer of the
 * student's own, 2 for a session that can be joined or left, 3 for an available offer, and 4 for a
 * session's participant list. Modes 1 and 3 list the offer's sessions as buttons that reopen this
 * same activity in mode 4 or mode 2, so instances stack on each other. Mode 2 asks the server for
 * the student's status and offers join or leave. After either action it finishes the overview, the
 * stored mode-3 instance and itself, then starts a fresh NachhilfeActivity. Any exception shows a
 * toast and closes the screen.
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
    [Activity(Label = "Nachhilfe", Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public partial class NachhilfeDetailActivity : Activity
    {
        private string fach;
        private string tag;
        private string raum;
        private string zeit;
        private string datum;
        private string lehrer;
        private string name_s;
        private string sid;
        private int id_n;
        private int anzahl_angebot_veranstaltung;
        private int anzahl_schueler;
        /// <summary>
        /// Holds the most recent mode-3 instance so a mode-2 screen opened from it can close it
        /// after joining or leaving.
        /// </summary>
        public static Activity nachhilfe_3;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Loop counter shared by the list loops of modes 1, 3 and 4.
            int h;
            try
            {
                SetContentView(Resource.Layout.NachhilfeDetailView);
                LinearLayout l = FindViewById<LinearLayout>(Resource.Id.Hauptfenster);
                int modus;
                // A missing extra yields 0, which matches no branch and leaves only the inflated
                // layout.
                modus = this.Intent.GetIntExtra("Modus", 0);
                // Only the callers of modes 2 and 3 put this extra; in modes 1 and 4 it stays null
                // and is not used.
                sid = this.Intent.GetStringExtra("Schüler-Nummer");
                TextView information = new TextView(this);
                fach = this.Intent.GetStringExtra("Fach");
                tag = this.Intent.GetStringExtra("Wochentag");
                zeit = this.Intent.GetStringExtra("Zeit");
                raum = this.Intent.GetStringExtra("Raum");
                if (modus == 1) //von Nachhilfe = 1 (hat selbst Schüler angeboten)
                {
                    // Defaults to -1 when the extra is missing, and that value is still sent in
                    // the query.
                    id_n = this.Intent.GetIntExtra("Nachhilfe-ID", -1);
                    string result = (getHTML(GetString(Resource.String.getVeranstaltungListeHTML) + "?nid=" + id_n)).Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");
                    // After the count in element 0 come pairs, with session id at 2h-1 and date at
                    // 2h; for h = 3 they are elements 5 and 6.
                    string[] avListe = result.Split('$');

                    information.Text = fach + "\nRaum " + raum + "\n" + tag + ", " + zeit;
                    l.AddView(information);

                    anzahl_angebot_veranstaltung = Int32.Parse(avListe[0]);
                    if (anzahl_angebot_veranstaltung > 0)
                    {
                        for (h = 1; h <= anzahl_angebot_veranstaltung; h++)
                        {
                            string[] dv = (avListe[h * 2]).Split('-');
                            // The date is reordered from "a-b-c" to "c.b.a" for display.
                            string datum_v_ges = dv[2] + "." + dv[1] + "." + dv[0];

                            Button b = new Button(this);
                            b.Id = h;
                            b.SetBackgroundResource(Resource.Drawable.Button);
                            b.SetTextColor(Color.White);
                            b.Text = "Veranstaltung am " + datum_v_ges;

                            int id_v = Int32.Parse(avListe[h * 2 - 1]);

                            // Opens mode 4, which needs only the session id and display fields to
                            // list participants, so no student id is passed.
                            b.Click += delegate (object sender, EventArgs e)
                            {
                                Intent getNachhilfeDetailActivity = new Intent(this, typeof(NachhilfeDetailActivity));
                                getNachhilfeDetailActivity.PutExtra("Modus", 4);
                                getNachhilfeDetailActivity.PutExtra("Veranstaltungs-ID", id_v);
                                getNachhilfeDetailActivity.PutExtra("Datum", datum_v_ges);
                                getNachhilfeDetailActivity.PutExtra("Fach", fach);
                                getNachhilfeDetailActivity.PutExtra("Wochentag", tag);
                                getNachhilfeDetailActivity.PutExtra("Zeit", zeit);
                                getNachhilfeDetailActivity.PutExtra("Raum", raum);
                                this.StartActivity(getNachhilfeDetailActivity);
                            };

                            l.AddView(b);
                        }
                    }
                    else
                    {
                        information.Text = information.Text + "\n\nKeine Veranstaltungen für diese Nachhilfe vorhanden!";
                    }
                }
                else if (modus == 2) //von Veranstaltung ausgehend = 2 (selbst belegt)
                {
                    Button b = new Button(this);
                    b.SetBackgroundResource(Resource.Drawable.Button);
                    b.SetTextColor(Color.White);

                    datum = this.Intent.GetStringExtra("Datum");
                    lehrer = this.Intent.GetStringExtra("Lehrer");
                    int id_v = this.Intent.GetIntExtra("Veranstaltungs-ID", -1);

                    // The wrapper is stripped in two steps; the remaining body is compared exactly
                    // against "0" and "1" below.
                    string result = getHTML(GetString(Resource.String.getModusHTML) + "?sid=" + sid + "&vid=" + id_v);

                    result = result.Replace("<html>\n<body>\n", "");
                    result = result.Replace("</body>\n</html>\n", "");

                    information.Text = fach + "\n" + lehrer + "\nRaum " + raum + "\n" + tag + ", " + datum + ", " + zeit;
                    l.AddView(information);

                    // "0" offers joining and "1" offers leaving; the server call runs only when
                    // the button is clicked.
                    if (result == "0")
                    {
                        b.Text = "Veranstaltung beitreten";
                        b.Click += delegate (object sender, EventArgs e)
                        {
                            try
                            {
                                getHTML(GetString(Resource.String.joinVeranstaltungHTML) + "?sid=" + sid + "&vid=" + id_v);
                                // Both overview and offer screens are closed before a new overview
                                // with the same student id starts, so the user returns to lists
                                // that reflect the change.
                                NachhilfeActivity.nachhilfe.Finish();
                                nachhilfe_3.Finish();
                                Finish();
                                Intent getNachhilfeActivity = new Intent(this, typeof(NachhilfeActivity));
                                getNachhilfeActivity.PutExtra("Schüler-Nummer", sid);
                                this.StartActivity(getNachhilfeActivity);
                            }
                            catch
                            {
                                Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                                Finish();
                            }
                        };
                    }
                    else if (result == "1")
                    {
                        b.Text = "Veranstaltung verlassen";
                        b.Click += delegate (object sender, EventArgs e)
                        {
                            try
                            {
                                getHTML(GetString(Resource.String.leaveVeranstaltungHTML) + "?sid=" + sid + "&vid=" + id_v);
                                NachhilfeActivity.nachhilfe.Finish();
                                // Null when no mode-3 screen has been opened since the process
                                // started, for example when mode 2 was reached straight from the
                                // overview.
                                if (nachhilfe_3 != null)
                                {
                                    nachhilfe_3.Finish();
                                }
                                Finish();
                                Intent getNachhilfeActivity = new Intent(this, typeof(NachhilfeActivity));
                                getNachhilfeActivity.PutExtra("Schüler-Nummer", sid);
                                this.StartActivity(getNachhilfeActivity);
                            }
                            catch
                            {
                                Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                                Finish();
                            }
                        };
                    }
                    else
                    {
                        // Any other reply leaves a button with no click handler, showing only the
                        // error text.
                        b.Text = "Fehler beim Auslesen der Daten. Bitte Seite erneut aufrufen.";
                    }
                    l.AddView(b);
                }
                else if (modus == 3) //von verfügbarer Nachhilfe ausgehend = 3
                {
                    // Registered before the network call, so it is set even if loading fails.
                    nachhilfe_3 = this;
                    id_n = this.Intent.GetIntExtra("Nachhilfe-ID", -1);
                    string result = (getHTML(GetString(Resource.String.getVeranstaltungListeHTML) + "?nid=" + id_n)).Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");
                    string[] avListe = result.Split('$');
                    lehrer = this.Intent.GetStringExtra("Lehrer");

                    information.Text = fach + "\n" + lehrer + "\nRaum " + raum + "\n" + tag + ", " + zeit;
                    l.AddView(information);

                    anzahl_angebot_veranstaltung = Int32.Parse(avListe[0]);
                    if (anzahl_angebot_veranstaltung > 0)
                    {
                        for (h = 1; h <= anzahl_angebot_veranstaltung; h++)
                        {
                            // Same pair layout as mode 1: session id at 2h-1 and date at 2h.
                            string[] dv = (avListe[h * 2]).Split('-');
                            string datum_v_ges = dv[2] + "." + dv[1] + "." + dv[0];

                            Button b = new Button(this);
                            b.Id = h;
                            b.SetBackgroundResource(Resource.Drawable.Button);
                            b.SetTextColor(Color.White);
                            b.Text = "Veranstaltung am " + datum_v_ges;

                            int id_v = Int32.Parse(avListe[h * 2 - 1]);

                            b.Click += delegate (object sender, EventArgs e)
                            {
                                Intent getNachhilfeDetailActivity = new Intent(this, typeof(NachhilfeDetailActivity));
                                // Unlike mode 1, this opens mode 2 and forwards the student id and
                                // teacher, which mode 2 needs for its status query and header.
                                getNachhilfeDetailActivity.PutExtra("Modus", 2);
                                getNachhilfeDetailActivity.PutExtra("Schüler-Nummer", sid);
                                getNachhilfeDetailActivity.PutExtra("Veranstaltungs-ID", id_v);
                                getNachhilfeDetailActivity.PutExtra("Datum", datum_v_ges);
                                getNachhilfeDetailActivity.PutExtra("Fach", fach);
                                getNachhilfeDetailActivity.PutExtra("Wochentag", tag);
                                getNachhilfeDetailActivity.PutExtra("Zeit", zeit);
                                getNachhilfeDetailActivity.PutExtra("Raum", raum);
                                getNachhilfeDetailActivity.PutExtra("Lehrer", lehrer);
                                this.StartActivity(getNachhilfeDetailActivity);
                            };

                            l.AddView(b);
                        }
                    }
                    else
                    {
                        information.Text = information.Text + "\n\nKeine Veranstaltungen für diese Nachhilfe vorhanden!";
                    }
                }
                else if (modus == 4) //von Veranstaltung ausgehend = 4 //alle Schüler anzeigen
                {
                    TextView schueler_veranstaltung_liste = new TextView(this);

                    datum = this.Intent.GetStringExtra("Datum");
                    int id_v = this.Intent.GetIntExtra("Veranstaltungs-ID", -1);

                    information.Text = fach + "\nRaum " + raum + "\n" + tag + ", " + datum + ", " + zeit;
                    l.AddView(information);

                    string result = (getHTML(GetString(Resource.String.getSchuelerListeHTML) + "?vid=" + id_v)).Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n","");
                    string[] sListe = result.Split('$');

                    // After the count come pairs; if the field at 2h-1 is "L", only the name at 2h
                    // is shown, otherwise both are joined with a space.
                    anzahl_schueler = Int32.Parse(sListe[0]);
                    if (anzahl_schueler > 0)
                    {
                        for (h = 1; h <= anzahl_schueler; h++)
                        {
                            if (sListe[h * 2 - 1] != "L")
                            {
                                name_s = sListe[h * 2 - 1] + " " + sListe[h * 2];
                            }
                            else
                            {
                                name_s = sListe[h * 2];
                            }

                            // The heading goes before the first name and later names start on a
                            // new line, so the text has no trailing newline.
                            if (h == 1)
                            {
                                schueler_veranstaltung_liste.Text = schueler_veranstaltung_liste.Text + "Teilnehmende Schüler:\n";
                            } else
                            {
                                schueler_veranstaltung_liste.Text = schueler_veranstaltung_liste.Text + "\n";
                            }
                            schueler_veranstaltung_liste.Text = schueler_veranstaltung_liste.Text + name_s;
                        }
                        l.AddView(schueler_veranstaltung_liste);
                    }
                    else
                    {
                        // With no participants, the empty list view is never added; the note is
                        // appended to the header text instead.
                        information.Text = information.Text + "\n\nBisher haben sich keine Schüler für diese Veranstaltung angemeldet!";
                    }
                }
            }
            catch
            {
                // Covers a failed request and any malformed reply in every mode.
                Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                Finish();
            }
        }
    }
}
