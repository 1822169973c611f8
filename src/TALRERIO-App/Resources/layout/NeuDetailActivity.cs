/*
 * Shows one group of an enrollment and lets the student join it, switch into it from another
 * group, or leave it. OnCreate reads the selection from the Intent extras and fetches several
 * '$'-separated responses through getHTML. It builds the views in code and wires one button
 * action, chosen by the free places, the existing enrollment and whether the period check returns
 * "1". Each click handler repeats the period check, and when joining also the free-place check,
 * just before its request. It then finishes both this activity and
 * EinschrDetailActivity.einschrDetail. Any exception during setup or a click shows a
 * server-not-responding toast and closes the activity.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
    [Activity(Label = "Details zur Einschreibung", Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public partial class NeuDetailActivity : Activity
    {
        /// <summary>
        /// OnCreate copies the Intent extras into these fields, and the click handlers later read
        /// eid, sid, gid and i from them.
        /// </summary>
        string name_s;
        string beschr_s;
        string einschr_s;
        string eid; //einschr-nr
        string sid; //schüler-nr
        string gid; //gruppen-ID
        string lehrer_s; 
        string klassenstufe;
        /// <summary>
        /// Parsed from the "bnr" extra and used as a record number into the link15 response. It
        /// must be at least 1, or i*7-6 is negative and the lookup throws into the outer catch.
        /// </summary>
        int i; //Nummer von Name, Bezeichnung,…
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Everything after base.OnCreate runs inside this try. A missing extra, non-numeric
            // text or a response too short for the indexes below ends in the toast and Finish at
            // the bottom instead of a crash.
            try
            {
                SetContentView(Resource.Layout.NeuDetail);
                LinearLayout mainLayout = FindViewById<LinearLayout>(Resource.Id.nachDetail_layout);

                // GetStringExtra gives null for an absent key, and C# concatenates a null string
                // as empty text in the URLs below.
                name_s = Intent.GetStringExtra("Name");
                beschr_s = Intent.GetStringExtra("Beschreibung");
                einschr_s = Intent.GetStringExtra("Einschreibung");
                lehrer_s = Intent.GetStringExtra("Lehrer");
                sid = Intent.GetStringExtra("Schüler-Nummer");
                eid = Intent.GetStringExtra("Einschr-Nr"); //auch Gruppen ID auf dem Server
                klassenstufe = Intent.GetStringExtra("Klassenstufe");
                // Int32.Parse throws on null or non-digit text, which lands in the outer catch.
                i = Int32.Parse(Intent.GetStringExtra("bnr"));

                //wird für Max + Platz abziehen
                string htmlcode5 = getHTML(GetString(Resource.String.link15) + "?gid=" + eid);
                // Strips the fixed wrapper so only the payload remains. Replace only matches these
                // exact newline sequences.
                htmlcode5 = htmlcode5.Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");
                string[] parts5 = htmlcode5.Split('$');
                // The response is read as records of seven '$'-separated fields. For record i,
                // field i*7-6 is the taken count, i*7-5 the group id and i*7 the maximum. For i=2
                // those are indices 8, 9 and 14.
                gid = parts5[i * 7 - 5]; //Gruppen ID des angeklickten
                
                //schaut ob bereits belegt
                string htmlcode6 = getHTML(GetString(Resource.String.link26) + "?sid=" + sid + "&eid=" + eid);
                htmlcode6 = htmlcode6.Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");
                // parts6 has a single element when the response holds no '$'. Further down, more
                // than one part means "already enrolled", parts6[0] is sent as the old group id
                // and parts6[1] is shown to the user.
                string[] parts6 = htmlcode6.Split('$');

                string htmlcode7 = getHTML(GetString(Resource.String.link25) + "?eid=" + eid);
                htmlcode7 = htmlcode7.Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");
                string[] parts7 = htmlcode7.Split('$');

                //schaut ob anmeldezeitraum gültig
                string htmlcode8 = getHTML(GetString(Resource.String.link17) + "?eid=" + eid);
                // htmlcode8 counts as an open period only when it equals exactly "1". Any other
                // text is treated as closed.
                htmlcode8 = htmlcode8.Replace("<html>\n<body>\n", "").Replace("</body>\n</html>", "");

                // The views are created in code and appended to the layout in the order of the
                // AddView calls.
                TextView einschrTitel = new TextView(this);
                TextView name = new TextView(this);
                TextView beschr = new TextView(this);
                TextView lehrer = new TextView(this);
                TextView plaetze = new TextView(this);
                TextView info = new TextView(this);
                Button absenden = new Button(this);
                absenden.SetBackgroundResource(Resource.Drawable.roundbutton);
                absenden.SetTextColor(Color.White);

                einschrTitel.Text = einschr_s;
                name.Text = name_s;
                beschr.Text = "Beschreibung: " + beschr_s;
                lehrer.Text = "Lehrer: " + lehrer_s;
                // Free places are the maximum minus the taken count. With parts5[14]="20" and
                // parts5[8]="18" this shows "freie Plätze: 2 (von 20)".
                plaetze.Text = "freie Plätze: "+
                    (Int32.Parse(parts5[i * 7]) - Int32.Parse(parts5[i * 7 - 6]))+ " (von "+ parts5[i*7]+")";


                mainLayout.AddView(einschrTitel);
                mainLayout.AddView(name);
                mainLayout.AddView(beschr);
                mainLayout.AddView(lehrer);
                mainLayout.AddView(plaetze);
                // info starts empty and only gets text in some branches. absenden is added later,
                // only where a button action exists.
                mainLayout.AddView(info);

                // With places left there are three cases: already in this group (leave), in
                // another group (switch), in none (join). With none left, no button is shown.
                if (Int32.Parse(parts5[i * 7]) - Int32.Parse(parts5[i * 7 - 6]) > 0)
                {
                    if (parts6.Length > 1)
                    { //steht irgendwo schon auf der Liste des Schülers
                        // Contains compares whole fields, so gid must equal one of the
                        // '$'-separated parts exactly.
                        if (parts6.Contains(gid)) //in der aktuellen Gruppe belegt -> löschen
                        {
                            info.Text = "Sie sind bereits in dieser Gruppe eingetragen!";
                            // With the period closed the button is still added, but disabled, so
                            // its text serves as the message.
                            if (htmlcode8 == "1") { absenden.Text = "Aus dieser Gruppe löschen"; }
                            else
                            {
                                absenden.Text = "Löschen nur innerhalb des zugelassenen Zeitraums möglich.";
                                absenden.Enabled = false;
                            }
                            mainLayout.AddView(absenden);
                            // Exactly one of the three branches attaches a handler, so absenden
                            // only ever carries one action.
                            absenden.Click += delegate
                            {
                                try
                                {
                                    // Disabling first keeps further taps from sending a second
                                    // request while this one runs.
                                    absenden.Enabled = false;
                                    // The period is checked again at click time, because the value
                                    // read when the screen was built may be out of date.
                                    htmlcode8 = getHTML(GetString(Resource.String.link17) + "?eid=" + eid);
                                    htmlcode8 = htmlcode8.Replace("<html>\n<body>\n", "").Replace("</body>\n</html>", "");
                                    if (htmlcode8 == "1")
                                    {
                                        // The response to this request is not read. Both
                                        // activities close whatever it contains.
                                        getHTML(GetString(Resource.String.link19) + "?gid=" + gid + "&sid=" + sid);
                                        // Closes the activity held in the static
                                        // EinschrDetailActivity.einschrDetail together with this
                                        // one.
                                        EinschrDetailActivity.einschrDetail.Finish();
                                        Finish();
                                    }
                                    else
                                    {
                                        // The button stays disabled from the start of the handler
                                        // and now shows the closed-period text.
                                        Toast.MakeText(this, "Löschen nicht erfolgreich. Der Zeitraum der Einschreibung ist abgelaufen.", ToastLength.Long).Show();
                                        absenden.Text = "Löschen nur innerhalb des zugelassenen Zeitraums möglich.";
                                    }
                                }
                                catch
                                {
                                    Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                                    Finish();
                                }
                            };
                        }
                        else
                        { //andere Einschreibung hat hier schon belegt
                            // parts6[1] is shown as the place the student is already enrolled in.
                            info.Text = "Sie sind bereits in " + parts6[1] + " eingetragen!";
                            if (htmlcode8 == "1") { absenden.Text = "Aus " + parts6[1] + " löschen und in dieser Gruppe eintragen"; }
                            else
                            {
                                absenden.Text = "Einschreibung nur innerhalb des zugelassenen Zeitraums möglich.";
                                absenden.Enabled = false;
                            }
                            mainLayout.AddView(absenden);
                            absenden.Click += delegate
                            {
                                try
                                {
                                    absenden.Enabled = false;
                                    //Zeitraum der Einschreibung ist zur Zeit
                                    htmlcode8 = getHTML(GetString(Resource.String.link17) + "?eid=" + eid);
                                    htmlcode8 = htmlcode8.Replace("<html>\n<body>\n", "").Replace("</body>\n</html>", "");
                                    if (htmlcode8 == "1")
                                    {
                                        //überprüfen ob noch Plätze vorhanden sind
                                        htmlcode5 = getHTML(GetString(Resource.String.link15) + "?gid=" + eid);
                                        htmlcode5 = htmlcode5.Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");
                                        // This reassigns the local parts5 captured by the lambda,
                                        // so the check below reads the fresh response.
                                        parts5 = htmlcode5.Split('$');
                                        if (Int32.Parse(parts5[i * 7]) - Int32.Parse(parts5[i * 7 - 6]) > 0)
                                        {
                                            // link20 gets the old group parts6[0] and the new gid
                                            // in one request, so leaving and joining happen
                                            // together.
                                            getHTML(GetString(Resource.String.link20) + "?gid=" + parts6[0] + "&gid2=" + gid + "&eid=" + eid + "&sid=" + sid);
                                            EinschrDetailActivity.einschrDetail.Finish();
                                            Finish();
                                        }
                                        else
                                        {
                                            Toast.MakeText(this, "Eintragen nicht erfolgreich. Diese Gruppe ist bereits vollständig belegt!", ToastLength.Long).Show();
                                            // Shows 0 free places without re-reading the counts.
                                            // Removing the button leaves no further attempt on
                                            // this screen.
                                            plaetze.Text = "freie Plätze: 0 (von " + parts5[i * 7] + ")";
                                            info.Text = "Diese Gruppe ist bereits vollständig belegt!";
                                            mainLayout.RemoveView(absenden);
                                        }
                                    }
                                    else
                                    {
                                        Toast.MakeText(this, "Eintragen nicht erfolgreich. Der Zeitraum der Einschreibung ist abgelaufen.", ToastLength.Long).Show();
                                        absenden.Text = "Einschreibung nur innerhalb des zugelassenen Zeitraums möglich.";
                                    }
                                }
                                catch
                                {
                                    Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                                    Finish();
                                }
                            };
                        }
                    }
                    else
                    {
                        // No existing enrollment was found, so the button joins this group
                        // directly.
                        if (htmlcode8 == "1") { absenden.Text = "Für diese Gruppe eintragen"; }
                        else
                        {
                            absenden.Text = "Einschreibung nur innerhalb des zugelassenen Zeitraums möglich.";
                            absenden.Enabled = false;
                        }
                        mainLayout.AddView(absenden);
                        absenden.Click += delegate
                        {
                            try
                            {
                                absenden.Enabled = false;
                                //prüfen ob Einschreibung zur Zeit 
                                htmlcode8 = getHTML(GetString(Resource.String.link17) + "?eid=" + eid); 
                                htmlcode8 = htmlcode8.Replace("<html>\n<body>\n", "").Replace("</body>\n</html>", "");
                                if (htmlcode8 == "1")
                                {
                                    //überprüfen ob noch Plätze vorhanden sind
                                    htmlcode5 = getHTML(GetString(Resource.String.link15) + "?gid=" + eid);
                                    htmlcode5 = htmlcode5.Replace("<html>\n<body>\n", "").Replace("</body>\n</html>\n", "");
                                    // Same fresh reload as in the switch branch; the index math on
                                    // i is unchanged.
                                    parts5 = htmlcode5.Split('$');
                                    if (Int32.Parse(parts5[i * 7]) - Int32.Parse(parts5[i * 7 - 6]) > 0)
                                    {
                                        // The join request passes gid, sid and eid, and its
                                        // response is not read.
                                        getHTML(GetString(Resource.String.link18) + "?gid= " + gid + "&sid=" + sid + "&eid=" + eid);
                                        EinschrDetailActivity.einschrDetail.Finish();
                                        Finish();
                                    }
                                    else
                                    {
                                        Toast.MakeText(this, "Eintragen nicht erfolgreich. Diese Gruppe ist bereits vollständig belegt!", ToastLength.Long).Show();
                                        plaetze.Text = "freie Plätze: 0 (von " + parts5[i * 7] + ")";
                                        info.Text = "Diese Gruppe ist bereits vollständig belegt!";
                                        // Removing the button leaves only the updated labels and
                                        // the full-group message.
                                        mainLayout.RemoveView(absenden);
                                    }
                                }
                                else
                                {
                                    Toast.MakeText(this, "Eintragen nicht erfolgreich. Der Zeitraum der Einschreibung ist abgelaufen.", ToastLength.Long).Show();
                                    absenden.Text = "Einschreibung nur innerhalb des zugelassenen Zeitraums möglich.";
                                }
                            }
                            catch
                            {
                                Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                                Finish();
                            }
                        };
                    }
                }
                else
                {
                    // No free places when the screen was built, so only the info text explains why
                    // no button appears.
                    info.Text = "Diese Gruppe ist bereits vollständig belegt!";
                    mainLayout.RemoveView(absenden);
                }
            }
            catch
            {
                // Any failure during setup, including parsing and indexing, closes the activity
                // after the toast.
                Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                Finish();
            }
        }
    }
}
