/*
 * Collects the settings for the average calculator and passes them to Eingabe_RechnerActivity: the
 * number of grades, the two checkbox flags, and whether the switch selects grades or points. The
 * switch default follows the Klassenstufe extra, and the two checkboxes are kept mutually
 * exclusive through a shared toggle flag.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Text;
using Android.Content;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
	[Activity (Label = "Durschnittsrechner")]			
	public class DurchschnittsrechnerActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.Durchschnittsrechner);

			Button absenden = FindViewById<Button> (Resource.Id.button);
			EditText etxt = FindViewById<EditText> (Resource.Id.editText1);
			CheckBox cbox = FindViewById<CheckBox> (Resource.Id.checkBox1);
			CheckBox cbox2 = FindViewById<CheckBox> (Resource.Id.checkBox2);
			Switch schalter = FindViewById<Switch> (Resource.Id.switch1);

			try 
			{
				int klassenstufe = int.Parse(Intent.GetStringExtra("Klassenstufe"));

				// Levels above 10 start in points mode, so 11 gives an unchecked switch labelled
				// Punkte. A missing or non-numeric extra throws, and then the switch and checkbox
				// handlers below are never attached.
				if(klassenstufe > 10)
				{
					schalter.Checked = false;
					schalter.Text = "Punkte";
				}
				else
				{
					schalter.Checked = true;
					schalter.Text = "Noten";
				}

				schalter.CheckedChange += (i, l) => {
					if(schalter.Checked == true)
					{
						schalter.Text = "Noten";
					}
					else
					{
						schalter.Text = "Punkte";
					}

				};

				// Both checkboxes flip this one flag. Checking either box disables the other, and
				// unchecking it flips the flag back and re-enables the other.
				Boolean state = false;

				cbox.CheckedChange += (i, l) => {
					state = !state;

					if(state == false)
					{
						cbox2.Enabled = true;
					}
					else
					{
						cbox2.Enabled = false;
					}

				};

				cbox2.CheckedChange += (i, l) => {
					state = !state;

					if(state == false)
					{
						cbox.Enabled = true;
					}
					else
					{
						cbox.Enabled = false;
					}

				};

			}
			catch
			{
				Toast.MakeText(this, "Ein Fehler ist aufgetreten!", ToastLength.Long).Show();
			}

			absenden.Click += (i, l) => {
				try 
				{
					// A non-numeric count throws here and shows the error toast instead of opening
					// the input screen.
					int anzahl = int.Parse (etxt.Text);
					Boolean kArbeit = cbox.Checked;
					Boolean nKArbeit = cbox2.Checked;
					Boolean noten = schalter.Checked;

					var nextScreen = new Intent (this, typeof(Eingabe_RechnerActivity));
					nextScreen.PutExtra ("anzahl", anzahl);
					nextScreen.PutExtra ("kArbeit", kArbeit);
					nextScreen.PutExtra ("nKArbeit", nKArbeit);
					nextScreen.PutExtra ("noten", noten);

					this.StartActivity (nextScreen);
				}
				catch
				{
					Toast.MakeText(this, "Fehler!", ToastLength.Long).Show();
				}
			};
		}
	}
}
