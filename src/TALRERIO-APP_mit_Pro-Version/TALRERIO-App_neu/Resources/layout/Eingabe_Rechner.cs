/*
 * Builds one numeric field per grade, plus one for the Kursarbeit mark when that option is set. On
 * Berechnen it computes the current average and, for each possible next mark from 0 to 15, the
 * average that mark would produce. The results go as extras to Ausgabe_RechnerActivity, which
 * indexes the list as 16 entries in points mode and six in grades mode. Any field that does not
 * parse as a number ends the calculation with an error toast.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using System.Collections.Generic;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
	[Activity (Label = "Durschnittsrechner")]			
	public class Eingabe_RechnerActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.Eingabe_Rechner);

			try 
			{
				int anzahl = Intent.GetIntExtra ("anzahl", 0);
				Boolean kArbeit = Intent.GetBooleanExtra ("kArbeit", false);
				Boolean nKArbeit = Intent.GetBooleanExtra ("nKArbeit", false);
				Boolean noten = Intent.GetBooleanExtra ("noten", false);

				LinearLayout aLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout);

				TextView aText = new TextView (this);
				aText.Text = "Geben Sie die Noten ein.";
				aLayout.AddView (aText);

				List<EditText> alleText = new List<EditText> ();

				EditText kText = new EditText (this);

				for (int i = 1; i <= anzahl; i++)
				{
					EditText tempText = new EditText (this);
					alleText.Add (tempText);

					tempText.InputType = 	Android.Text.InputTypes.ClassNumber;
					tempText.Hint = "Note " + i;
					tempText.Id = i;

					aLayout.AddView (tempText);
				}

				if (kArbeit == true)
				{
					TextView kTextHeader = new TextView (this);
					kTextHeader.Text = "Kursarbeit:";
					aLayout.AddView (kTextHeader);

					kText.InputType = 	Android.Text.InputTypes.ClassNumber;
					kText.Hint = "Kursarbeit";
					kText.Id = 0;

					aLayout.AddView (kText);

				}

				Button berechnen = new Button (this);
				berechnen.Text = "Berechnen";
				berechnen.Id = 1;
				berechnen.SetBackgroundResource (Resource.Drawable.button);
				berechnen.SetTextColor (Android.Graphics.Color.White);

				aLayout.AddView (berechnen);

				berechnen.Click += (i, l) => {

					try 
					{
						Double summe = 0;

						double tempSumme = 0;

						// The plain mean of the entered grades; for 2 and 3 it is 2.5.
						for (int j = 0; j < anzahl; j++)
						{
							summe = summe + Double.Parse (alleText [j].Text);
						}

						summe = summe / anzahl;

						Double summeMitArbeit = 0;

						if (kArbeit == true)
						{
							// The Kursarbeit counts one third and the grade mean two thirds, so a
							// Kursarbeit of 4 with mean 2.5 gives 4/3 + 5/3 = 3.
							summeMitArbeit = (Double.Parse (kText.Text) / 3) + (summe * 2 / 3);
						}

						//Liste soll die Punkteanzahl zwischen 0 und 15 enthalten, sowie den jeweiligen Durchschnitt:
						List<string> liste = new List<string> ();

						for (int k = 0; k <= 15; k++)
						{
							double tempDurchschnitt = 0;

							for (int l2 = 0; l2 < anzahl; l2++)
							{
								tempDurchschnitt = tempDurchschnitt + Double.Parse (alleText [l2].Text);
							}

							// Without nKArbeit, k is treated as one more ordinary grade. With
							// nKArbeit, the grade mean stays as it is and k is weighted below as
							// the next Kursarbeit.
							if (nKArbeit == false)
							{
								tempDurchschnitt = tempDurchschnitt + k;
								tempDurchschnitt = tempDurchschnitt / (anzahl + 1);
							}
							else
							{
								tempDurchschnitt = tempDurchschnitt / anzahl;
							}

							// Example with grades 2 and 3 and k = 1: with a Kursarbeit of 4 this
							// gives (6/3)*2/3 + 4/3 = 2.67, and with nKArbeit it gives 2.5*2/3 +
							// 1/3 = 2.0.
							if(kArbeit == true)
							{
								tempDurchschnitt = tempDurchschnitt * 2 / 3;
								tempSumme = tempDurchschnitt + (Double.Parse (kText.Text) / 3);
								tempSumme = Math.Round (tempSumme, 2);
								liste.Add (tempSumme.ToString());
							}
							else if (nKArbeit == false)
							{
								tempDurchschnitt = Math.Round (tempDurchschnitt, 2);
								liste.Add (tempDurchschnitt.ToString());
							}
							else
							{
								tempDurchschnitt = tempDurchschnitt * 2 / 3;

								double k_3;

								k_3 = k / 3.0;

								tempSumme = tempDurchschnitt + k_3;
								tempSumme = Math.Round (tempSumme, 2);
								liste.Add (tempSumme.ToString());
							}

						}

						summe = Math.Round (summe, 2);
						summeMitArbeit = Math.Round (summeMitArbeit, 2);

						// Grades mode keeps only k = 1 to 6. Dropping index 0 leaves 15 entries,
						// and nine removals at index 6 cut k = 7 to 15, leaving six.
						if (noten == true)
						{
							liste.RemoveAt(0);

							for (int m = 1; m<=9; m++)
							{
								liste.RemoveAt (6);
							}

						}

						var secondActivity = new Intent (this, typeof(Ausgabe_RechnerActivity));
						secondActivity.PutExtra ("kArbeit", kArbeit);
						secondActivity.PutExtra ("summe", summe);
						secondActivity.PutExtra ("summeMitArbeit", summeMitArbeit);
						secondActivity.PutStringArrayListExtra ("Liste", liste);
						secondActivity.PutExtra ("nKArbeit", nKArbeit);
						secondActivity.PutExtra ("noten", noten);

						this.StartActivity (secondActivity);
					}
					catch
					{
						Toast.MakeText(this, "Fehler!", ToastLength.Long).Show();
					}
				};
					
			}
			catch
			{
				Toast.MakeText(this, "Fehler!", ToastLength.Long).Show();
			}
		}
	}
}
