/*
 * Start page where each of seven buttons opens its own activity. Each opened activity gets the
 * student number and grade level that this page was started with.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
    [Activity(Label = "TALRERIO-App", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class StartseiteActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Startseite);

            oeffnen(Resource.Id.button1, typeof(EinschreibungenActivity));
            oeffnen(Resource.Id.button2, typeof(NachhilfeActivity));
            oeffnen(Resource.Id.button3, typeof(NachrichtenActivity));
            oeffnen(Resource.Id.button4, typeof(AbirechnerActivity));
            oeffnen(Resource.Id.button7, typeof(DurchschnittsrechnerActivity));
            oeffnen(Resource.Id.button8, typeof(OptionenActivity));
            oeffnen(Resource.Id.button9, typeof(AppInfoActivity));
        }

        //jede Seite bekommt die Daten des angemeldeten Schülers
        void oeffnen(int button, Type activity)
        {
            // The extras are read from this page's Intent only when the button is clicked. An
            // extra this page was started without is passed on as null, because GetStringExtra
            // returns null for missing keys.
            FindViewById<Button>(button).Click += delegate
            {
                var intent = new Intent(this, activity);
                intent.PutExtra("Schüler-Nummer", Intent.GetStringExtra("Schüler-Nummer"));
                intent.PutExtra("Klassenstufe", Intent.GetStringExtra("Klassenstufe"));
                StartActivity(intent);
            };
        }
    }
}
