/*
 * Shows two check boxes, one for substitution-plan notifications and one for their sound. Each box
 * is loaded from and saved to its own text file under VertretungsplanDaten on external storage.
 * Switching notifications on or off also starts or stops VplanService, so the service follows the
 * box.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
    [Activity(Label = "Optionen", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OptionenActivity : Activity
    {
        string dirnpath = Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Optionen);

            CheckBox benachrichtigung = FindViewById<CheckBox>(Resource.Id.checkBox1);
            CheckBox ton = FindViewById<CheckBox>(Resource.Id.checkBox2);

            // The saved values are set before the handlers below are attached, so loading them
            // neither rewrites the files nor starts or stops the service.
            benachrichtigung.Checked = lesen("optionen_n_Vplan.txt");
            ton.Checked = lesen("optionen_n_Vplan_Sound.txt");

            benachrichtigung.CheckedChange += delegate
            {
                speichern("optionen_n_Vplan.txt", benachrichtigung.Checked);
                // Starting VplanService when it already runs only calls its OnStartCommand again,
                // which does nothing more once its timer exists.
                var vplanService = new Intent(this, typeof(VplanService));
                if (benachrichtigung.Checked)
                {
                    StartService(vplanService);
                }
                else
                {
                    StopService(vplanService);
                }
            };
            ton.CheckedChange += delegate
            {
                speichern("optionen_n_Vplan_Sound.txt", ton.Checked);
            };
        }

        bool lesen(string datei)
        {
            try
            {
                // A missing file or folder, or text that bool.Parse rejects, gives false, so both
                // options start unchecked on a fresh install.
                return bool.Parse(File.ReadAllText(dirnpath + datei));
            }
            catch
            {
                return false;
            }
        }

        void speichern(string datei, bool wert)
        {
            // Creating an existing folder does nothing; the first save may come before the folder
            // exists.
            Directory.CreateDirectory(dirnpath);
            File.WriteAllText(dirnpath + datei, wert.ToString());
        }
    }
}
