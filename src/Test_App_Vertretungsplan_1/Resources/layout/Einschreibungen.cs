/*
 * Shows a student's existing enrollments and the open groups offered to their level, each as a
 * button that opens a detail activity with the record's fields. refresh reads the student id and
 * level from the intent and parses three server replies split on '$': the open groups, the
 * student's enrollments, and a per-group info reply whose bitmask decides whether the student's
 * level may join. Any failure shows a toast and closes the activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
    [Activity(Label = "Einschreibungen", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class EinschreibungenActivity : Activity
    {
        private string sid, klassenstufe;
        private int anzahl_server = 0, anzahl_ergebnis = 0, anzahl_bereits = 0, n = 0, anzahl_gruppen_ende = 0, anzahl_gruppen = 0;
        private double ks = 0;
        private List<string> klassen = new List<string>();
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Einschreibungen);
            // OnResume follows OnCreate, so refresh runs twice on start. The SetContentView call
            // inside refresh rebuilds the layout, so buttons are not added twice.
            refresh();
        }

        protected override void OnResume()
        {
            base.OnResume();
            refresh();
        }

        public void refresh()
        {
            sid = "";
            klassenstufe = "";
            anzahl_server = 0;
            anzahl_ergebnis = 0;
            anzahl_bereits = 0;
            ks = 0;
            n = 0;
            anzahl_gruppen_ende = 0;
            anzahl_gruppen = 0;
            klassen.Clear();
            try
            {
                SetContentView(Resource.Layout.Einschreibungen);
                sid = Intent.GetStringExtra("Schüler-Nummer");
                // If the extra is missing, Replace throws, and the catch at the end shows the
                // server error toast.
                klassenstufe = Intent.GetStringExtra("Klassenstufe").Replace(" ", "");

                String html_erg = getHTML(GetString(Resource.String.Server_anzahl_gruppen));
                // Both Replace calls strip an exact HTML wrapper, including its newlines, leaving
                // only the '$'-separated data.
                html_erg = html_erg.Replace("<html>\n<body>\n", "");
                html_erg = html_erg.Replace("</body>\n</html>\n", "");
                string[] html_ergebnis = html_erg.Split('$');

                String html_erg2 = getHTML(GetString(Resource.String.Server_Bereits) + "?sid=" + sid);
                html_erg2 = html_erg2.Replace("<html>\n<body>\n", "");
                html_erg2 = html_erg2.Replace("</body>\n</html>\n", "");
                string[] html_ergebnis2 = html_erg2.Split('$');

                klassen.Add("5");
                klassen.Add("6");
                klassen.Add("7");
                klassen.Add("8");
                klassen.Add("9");
                klassen.Add("10");
                klassen.Add("11");
                klassen.Add("12");
                // n is the level's position in klassen: "5" gives 0, "12" gives 7, and an unlisted
                // level gives -1.
                n = klassen.IndexOf(klassenstufe);

                // A reply of just "$" leaves anzahl_server at 0, so no open groups are listed.
                if (html_erg != "$")
                {
                    anzahl_server = int.Parse(html_ergebnis[0]);
                }

                anzahl_bereits = int.Parse(html_ergebnis2[0]);


                LinearLayout main = FindViewById<LinearLayout>(Resource.Id.linearLayout_Einschr);
                TextView anzahlergebnis_TextView = new TextView(this);
                if (anzahl_bereits >= 1)
                {
                    TextView bereits_TextView = new TextView(this);
                    bereits_TextView.Text = "Bereits eingeschrieben:";
                    main.AddView(bereits_TextView);
                }
                for (int i = 1; i <= anzahl_bereits; i++)
                {
                    Button bButton = new Button(this);
                    // The record number is stored in the button's Id, so the click handler
                    // recomputes the field indices from it.
                    bButton.Id = i;
                    bButton.SetBackgroundResource(Resource.Drawable.button_shape2);
                    bButton.SetTextColor(Android.Graphics.Color.White);
                    // Each enrollment uses eight fields. For record 1, the button shows fields 8
                    // and 3, and the click handler also passes fields 4 and 5.
                    bButton.Text = html_ergebnis2[i * 8] + ", " + html_ergebnis2[(i * 8) - 5];
                    bButton.Click += delegate
                    {
                        var NextIntent = new Intent(this, typeof(BereitsDetailActivity));
                        NextIntent.PutExtra("Schüler-Nummer", sid);
                        NextIntent.PutExtra("Einschreibung", html_ergebnis2[bButton.Id * 8]);
                        NextIntent.PutExtra("Name", html_ergebnis2[(bButton.Id * 8) - 5]);
                        NextIntent.PutExtra("Beschreibung", html_ergebnis2[(bButton.Id * 8) - 4]);
                        NextIntent.PutExtra("Lehrer", html_ergebnis2[(bButton.Id * 8) - 3]);
                        NextIntent.PutExtra("bnr", bButton.Id.ToString());
                        NextIntent.PutExtra("Klassenstufe", klassenstufe);
                        StartActivity(NextIntent);
                    };
                    main.AddView(bButton);
                }
                main.AddView(anzahlergebnis_TextView);

                for (int bn = 1; bn <= anzahl_server; bn++)
                {
                    // Each open group uses nine fields. For group 1, the group id is at index 6,
                    // the name at 7, the description at 8 and the level code at 9.
                    string gid = html_ergebnis[bn * 9 - 3];
                    String html_erg3 = getHTML(GetString(Resource.String.Server_GruppenInfo) + "?gid=" + gid);
                    html_erg3 = html_erg3.Replace("<html>\n<body>\n", "");
                    html_erg3 = html_erg3.Replace("</body>\n</html>\n", "");
                    string[] html_ergebnis3 = html_erg3.Split('$');

                    anzahl_gruppen = int.Parse(html_ergebnis3[0]);
                    int kursstufe = -1;

                    for (int i = 1; i <= anzahl_gruppen; i++)
                    {
                        ks = double.Parse(html_ergebnis3[(i * 7) - 4]);
                        // Decodes each info record's mask from bit 7 down to bit 0, so bit k
                        // stands for klassen[k], and stops once bit n is found. For example, ks =
                        // 5 with n = 0 first sets kursstufe to 2 and then to 0. If n is -1,
                        // kursstufe starts equal to n, and the check passes.
                        for (double j = 7; j >= 0 && ks > 0 && kursstufe != n; j--)
                        {
                            if (ks >= Math.Pow(2, j))
                            {
                                ks -= Math.Pow(2, j);
                                kursstufe = (int)j;
                            }
                        }
                    }
                    if (kursstufe == n)
                    {
                        anzahl_gruppen_ende = 1;
                    }
                    else
                    {
                        anzahl_gruppen_ende = 0;
                    }


                    // A group is shown when its level code is 98, when it equals the student's
                    // level, or when it is 99 and the student's level is 11 or higher. The mask
                    // check must also have matched.
                    if (int.Parse(html_ergebnis[bn * 9]) == 98 || html_ergebnis[bn * 9] == klassenstufe || ((int.Parse(klassenstufe) >= 11) && (int.Parse(html_ergebnis[bn * 9]) == 99)))
                    {
                        if (anzahl_gruppen_ende > 0)
                        {
                            anzahl_ergebnis++;
                            Button aButton = new Button(this);
                            aButton.Id = bn;
                            aButton.SetBackgroundResource(Resource.Drawable.button_shape2);
                            aButton.SetTextColor(Android.Graphics.Color.White);
                            aButton.Text = html_ergebnis[bn * 9 - 2];
                            aButton.Click += delegate
                            {
                                var NextIntent = new Intent(this, typeof(EinschrDetailActivity));
                                NextIntent.PutExtra("Schüler-Nummer", sid);
                                NextIntent.PutExtra("Name", html_ergebnis[(aButton.Id * 9) - 2]);
                                NextIntent.PutExtra("Beschreibung", html_ergebnis[(aButton.Id * 9) - 1]);
                                NextIntent.PutExtra("Gruppennummer", html_ergebnis[(aButton.Id * 9) - 3]);
                                NextIntent.PutExtra("Datum_b", html_ergebnis[(aButton.Id * 9) - 7]);
                                NextIntent.PutExtra("Datum_e", html_ergebnis[(aButton.Id * 9) - 5]);
                                NextIntent.PutExtra("Zeit_b", html_ergebnis[(aButton.Id * 9) - 6]);
                                NextIntent.PutExtra("Zeit_e", html_ergebnis[(aButton.Id * 9) - 4]);
                                NextIntent.PutExtra("Klassenstufe", klassenstufe);
                                StartActivity(NextIntent);
                            };
                            main.AddView(aButton);
                        }
                    }
                }

                // The count line is filled in last but was added to the layout above the group
                // buttons. It uses the singular form for exactly one enrollment.
                if (anzahl_ergebnis > 0)
                {
                    if (anzahl_ergebnis == 1)
                    {
                        anzahlergebnis_TextView.Text = anzahl_ergebnis + " Einschreibung vorhanden.";
                    }
                    else
                    {
                        anzahlergebnis_TextView.Text = anzahl_ergebnis + " Einschreibungen vorhanden.";
                    }
                }
                else
                {
                    anzahlergebnis_TextView.Text = "Aktuell sind keine Einschreibungen für Sie vorhanden!";
                }
            }
            catch
            {
                // Any exception, whether a missing extra, a failed request or a malformed reply,
                // ends up here.
                Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                Finish();
            }
        }
    }
}
