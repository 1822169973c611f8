/*
 * Shows one group taken from an earlier enrolment list and offers a button to delete the student
 * from it. OnCreate fetches a '$'-separated reply for the student id via getHTML, picks the record
 * selected by the bnr extra, then asks again with that record's eid and enables the button only on
 * a reply of exactly "1". The click handler repeats that check before calling getHTML on the
 * loes_sus_auser_gr resource with gid and sid and finishing. The fields carry the extras and
 * parsed ids from OnCreate into the click closure, and any failure shows a toast and finishes the
 * activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.OS;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
	[Activity (Label = "Details zur Einschreibung", Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
	public partial class BereitsDetailActivity : Activity
	{
		string name_s;
		string beschr_s;
		string einschr_s;
		string eid;
		string sid;
		string gid;
		string lehrer_s;
		string klassenstufe;
		/// <summary>
		/// One-based position of the chosen record in the '$'-separated reply, parsed from the bnr
		/// extra.
		/// </summary>
		int i;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			try 
			{
				SetContentView (Resource.Layout.BereitsDetail);

				LinearLayout aLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout);

				name_s = Intent.GetStringExtra ("Name");
				beschr_s = Intent.GetStringExtra ("Beschreibung");
				einschr_s = Intent.GetStringExtra ("Einschreibung");
				lehrer_s = Intent.GetStringExtra ("Lehrer");
				klassenstufe = Intent.GetStringExtra ("Klassenstufe");
				sid = Intent.GetStringExtra ("Schüler-Nummer");

			    i = int.Parse(Intent.GetStringExtra ("bnr"));

				var htmlcode1 = GetString (Resource.String.ertem_bereits);
				htmlcode1 = getHTML (htmlcode1 + "?sid=" + sid);

				htmlcode1 = htmlcode1.Replace ("<html>\n<body>\n", "");
				htmlcode1 = htmlcode1.Replace ("</body>\n</html>\n", "");

				// The reply is read as records of eight '$'-separated fields, with record i
				// spanning indices i*8-7 to i*8. For bnr 2 that is indices 9 to 16, giving gid at
				// 9 and eid at 15.
				var eidstring = htmlcode1.Split ('$');

				eid = eidstring [(i * 8) - 1];
				gid = eidstring [(i * 8) - 7];

				var htmlcode8 = GetString (Resource.String.pruf_za);
				htmlcode8 = getHTML (htmlcode8 + "?eid=" + eid);

				htmlcode8 = htmlcode8.Replace ("<html>\n<body>\n", "");
				htmlcode8 = htmlcode8.Replace ("</body>\n</html>", "");

				TextView aText = new TextView (this);
				TextView bText = new TextView (this);
				TextView cText = new TextView (this);
				TextView dText = new TextView (this);
				TextView eText = new TextView (this);
				Button absenden = new Button (this);

				absenden.SetBackgroundResource (Resource.Drawable.button);
				absenden.SetTextColor (Color.White);

				aText.Text = einschr_s;
				bText.Text = name_s;
				cText.Text = "Beschreibung: " + beschr_s;
				dText.Text = "Lehrer: " + lehrer_s;
				// Free places are the total at i*8-2 minus the count at i*8-6. With 20 and 14 this
				// shows 6 (von 20).
				eText.Text = "freie Plätze: " + (int.Parse(eidstring [(i * 8) - 2]) - int.Parse(eidstring [(i * 8) - 6])) + " (von " + eidstring [(i * 8) - 2] + ")";

				aLayout.AddView (aText);
				aLayout.AddView (bText);
				aLayout.AddView (cText);
				aLayout.AddView (dText);
				aLayout.AddView (eText);

				if(htmlcode8 == "1")
				{
					absenden.Text = "Aus dieser Gruppe löschen";
				}
				else
				{
					absenden.Text = "Löschen nur innerhalb des zugelassenen Zeitraums möglich.";
					absenden.Enabled = false;
				}

				aLayout.AddView (absenden);

				absenden.Click += delegate {
					try
					{
						// Disabling first keeps further taps from resending while the check runs.
						// If the check is refused, the button stays disabled.
						absenden.Enabled = false;
						htmlcode8 = GetString (Resource.String.pruf_za);
						htmlcode8 = getHTML (htmlcode8 + "?eid=" + eid);

						htmlcode8 = htmlcode8.Replace ("<html>\n<body>\n", "");
						htmlcode8 = htmlcode8.Replace ("</body>\n</html>", "");

						if(htmlcode8 == "1")
						{
							var htmlcode7 = GetString (Resource.String.loes_sus_auser_gr);
							getHTML (htmlcode7 + "?gid=" + gid + "&sid=" + sid);
							Finish ();
						}
						else
						{
							Toast.MakeText(this, "Löschen nicht erfolgreich. Der Zeitraum der Einschreibung ist abgelaufen.", ToastLength.Long).Show();
							absenden.Text = "Löschen nur innerhalb des zugelassenen Zeitraums möglich.";

						}
					}
					catch
					{
						Toast.MakeText (this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show ();
						Finish ();
					}
				};

			}
			catch
			{
				Toast.MakeText (this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show ();
				Finish ();
			}
		}
	}
}
