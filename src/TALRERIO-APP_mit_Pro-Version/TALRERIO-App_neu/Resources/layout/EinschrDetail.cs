/*
 * Lists the groups of one enrolment that are open to the student's class level, and opens
 * NeuDetailActivity for the group tapped. OnCreate fetches the groups for the Gruppennummer extra
 * via getHTML, reads their count from the first '$'-separated field, and decodes each group's
 * class-level bit mask. It adds a button only when the bit for the student's level is set. Each
 * button's Id is its record number, which the click handler uses to pick that record's fields for
 * the extras, and any failure shows a toast and finishes the activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
	[Activity (Label = "Details zur Einschreibung", Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
	public partial class EinschrDetailActivity : Activity
	{
		string sid;
		string name;
		string beschr;
		string klassenstufe;
		string beginn_d;
		string ende_d;
		string beginn_z;
		string ende_z;
		int anzahl;
		int eid;
		double ks;
		int n;
		List<string> klassen = new List<string>();

		/// <summary>
		/// Set to the current instance at the start of each OnCreate.
		/// </summary>
		public static Activity einschrDetail;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			einschrDetail = this;

			try 
			{
				SetContentView (Resource.Layout.EinschrDetail);

				klassenstufe = Intent.GetStringExtra ("Klassenstufe");
				sid = Intent.GetStringExtra ("Schüler-Nummer");
				name = Intent.GetStringExtra ("Name");
				beschr = Intent.GetStringExtra ("Beschreibung");

				eid = int.Parse (Intent.GetStringExtra ("Gruppennummer"));

				beginn_d = Intent.GetStringExtra ("Datum_b");
				ende_d = Intent.GetStringExtra ("Datum_e");
				beginn_z = Intent.GetStringExtra ("Zeit_b");
				ende_z = Intent.GetStringExtra ("Zeit_e");

				var htmlcode = GetString(Resource.String.gr_makt_g_anzahl);
				htmlcode = getHTML (htmlcode + "?gid=" + eid);

				htmlcode = htmlcode.Replace ("<html>\n<body>\n", "");
				htmlcode = htmlcode.Replace ("</body>\n</html>\n", "");

				var parts4 = htmlcode.Split('$');

				klassen.Add ("5");
				klassen.Add ("6");
				klassen.Add ("7");
				klassen.Add ("8");
				klassen.Add ("9");
				klassen.Add ("10");
				klassen.Add ("11");
				klassen.Add ("12");

				// n is the bit position of the student's level: "5" gives 0 and "12" gives 7.
				n = klassen.IndexOf (klassenstufe);

				anzahl = Int32.Parse (parts4 [0]);

				LinearLayout aLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout);
				TextView aText = new TextView (this);
				TextView bText = new TextView (this);
				TextView cText = new TextView (this);
				TextView dText = new TextView (this);

				string[] array1, array2;

				// Dates arrive as year-month-day and are shown as day.month.year, followed by the
				// time.
				array1 = beginn_d.Split ('-');
				array2 = ende_d.Split ('-');

				aText.Text = name;
				bText.Text = beschr;
				cText.Text = "Beginn: " + array1[2] + "." + array1[1] + "." + array1[0] + ", " + beginn_z;
				dText.Text = "Ende: " + array2[2] + "." + array2[1] + "." + array2[0] + ", " + ende_z;

				aLayout.AddView (aText);
				aLayout.AddView (bText);
				aLayout.AddView (cText);
				aLayout.AddView (dText);

				for (int i = 1; i <= anzahl; i++) 
				{
					int kursstufe = -1;

					// Record i spans indices i*7-6 to i*7, holding the occupied count, the group
					// number, this bit mask, name, description, teacher and total places.
					ks = Double.Parse(parts4 [(i*7) - 4]);

					// Subtracts powers of two from the highest down, stopping once the bit for n
					// is found. With ks = 6 and n = 1 it removes 4, then 2, and ends with
					// kursstufe 1.
					for (double j = 7; j >= 0 && ks>0 && kursstufe!=n; j--) 
					{
						if (ks >= Math.Pow (2, j)) 
						{	
							ks = ks - Math.Pow (2, j);
							kursstufe = (int)j;
						}
					}


					if (kursstufe == n) 
					{

						Button aButton = new Button (this);
						aButton.Id = i;
						aButton.SetBackgroundResource (Resource.Drawable.button);
						aButton.SetTextColor (Color.White);

						// Free places are total minus occupied, which for the first record means
						// indices 7 and 1.
						aButton.Text = parts4 [(aButton.Id * 7) - 3] + ", " + "freie Plätze: " + (int.Parse (parts4 [aButton.Id * 7]) - int.Parse (parts4 [(aButton.Id * 7) - 6])) + " (von " + parts4 [aButton.Id * 7] + ")";

						aButton.Click += (l, m) => {
							var activity = new Intent (this, typeof(NeuDetailActivity));
							activity.PutExtra ("Einschreibung", name);
							activity.PutExtra ("Schüler-Nummer", sid);
							activity.PutExtra ("Name", parts4 [aButton.Id * 7 - 3]);
							activity.PutExtra ("Beschreibung", parts4 [aButton.Id * 7 - 2]);
							activity.PutExtra ("Gruppennummer", parts4 [aButton.Id * 7 - 5]);
							activity.PutExtra ("Lehrer", parts4 [aButton.Id * 7 - 1]);
							activity.PutExtra ("Belegt", parts4 [aButton.Id * 7 - 6]);
							activity.PutExtra ("Plätze", parts4 [aButton.Id * 7]);

							activity.PutExtra ("bnr", aButton.Id.ToString());
							activity.PutExtra ("Einschr-Nr", eid.ToString());

							activity.PutExtra ("Klassenstufe", klassenstufe);

							StartActivity (activity);
						};


						aLayout.AddView (aButton);
					}
				}
			}
			catch
			{
				Toast.MakeText (this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show ();
				Finish ();
			}
		}
	}
}
