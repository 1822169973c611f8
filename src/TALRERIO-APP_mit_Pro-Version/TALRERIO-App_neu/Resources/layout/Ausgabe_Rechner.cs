/*
 * Displays the results computed by Eingabe_RechnerActivity: OnCreate reads the averages, the list
 * of projected averages and three flags from the intent extras, then appends one TextView per line
 * to the layout. The flags pick which averages appear, which heading introduces the list, and
 * whether the list is shown as six grade rows or sixteen point rows. Any exception, such as a
 * missing or too short list, ends in a toast, and rows added before it stay visible.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
namespace Test_App_Vertretungsplan_1.Resources.layout
{
	[Activity (Label = "Durschnittsrechner")]			
	public class Ausgabe_RechnerActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.Ausgabe_Rechner);

			try
			{
				LinearLayout aLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout);

				Boolean kArbeit = Intent.GetBooleanExtra ("kArbeit", false);
				Double  summe = Intent.GetDoubleExtra ("summe", 0);
				Double summeMitArbeit = Intent.GetDoubleExtra ("summeMitArbeit", 0);
				IList<string> liste = Intent.GetStringArrayListExtra ("Liste");
				Boolean nKArbeit = Intent.GetBooleanExtra ("nKArbeit", false);
				Boolean noten = Intent.GetBooleanExtra ("noten", false);

				if (kArbeit == true)
				{
					TextView aText = new TextView (this);
					aText.Text = "Der aktuelle Durchschnitt der Noten ohne Kursarbeit:\n" + summe;
					aLayout.AddView (aText);

					TextView bText = new TextView (this);
					bText.Text = "Der aktuelle Durchschnitt der Noten mit Kursarbeit:\n" + summeMitArbeit + "\n";
					aLayout.AddView (bText);
				}
				else
				{
					TextView aText = new TextView (this);
					aText.Text = "Der aktuelle Durchschnitt der Noten.\n" + summe;
					aLayout.AddView (aText);
				}

				if (nKArbeit == false)
				{
					TextView TextZu = new TextView (this);
					TextZu.Text = "Durchschnitt der Noten bei der nächsten LK mit:";
					aLayout.AddView (TextZu);
				}
				else
				{
					TextView TextZu = new TextView (this);
					TextZu.Text = "Durchschnitt der Noten bei der nächsten Kursarbeit mit:";
					aLayout.AddView (TextZu);
				}

				if (noten == true)
				{
					// With noten set, the sender has cut the list to six entries, the projections
					// for grades 1 to 6, so index i is labelled grade i+1.
					for (int i = 0; i<=5; i++)
					{
						TextView ntText = new TextView (this);
						ntText.Text = "Note " + (i + 1) + ": " + liste [i];
						aLayout.AddView (ntText);
					}

				}
				else
				{
					// Otherwise the list holds 16 entries, and index i is the projection for i
					// points.
					for (int i = 0; i<=15; i++)
					{
						TextView ptText = new TextView (this);
						ptText.Text = i + " Punkte: " + liste [i];
						aLayout.AddView (ptText);
					}
				}
			}
			catch
			{
				Toast.MakeText(this, "Fehler!", ToastLength.Long).Show();
			}
		}
	}
}
