/*
 * Launcher screen that logs a student in. A tap sends name and password as query parameters to the
 * address in the string resource VerPlanKlasseClient. On success it stores both encrypted under
 * FilesDir, opens StartseiteActivity with the Schüler-Nummer and Klassenstufe taken from the
 * reply, and then closes itself.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
    [Activity(Label = "TALRERIO-App", MainLauncher = true, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Login);

            EditText name = FindViewById<EditText>(Resource.Id.anmeldename);
            EditText kennwort = FindViewById<EditText>(Resource.Id.kennwort);
            Button anmelden = FindViewById<Button>(Resource.Id.anmelden);

            anmelden.Click += async delegate
            {
                // The button stays off for the whole request, so a second tap cannot send a second
                // login; finally turns it on again on every exit path, including the early return
                // on "fehler".
                anmelden.Enabled = false;
                try
                {
                    // Escaping keeps an & or = inside the name or password from splitting the
                    // query string.
                    string anfrage = GetString(Resource.String.VerPlanKlasseClient) + "?anmeldename=" + Uri.EscapeDataString(name.Text) + "&kennwort=" + Uri.EscapeDataString(kennwort.Text);
                    string antwort = (await Task.Run(() => Server.getHTML(anfrage))).Replace("\n", ""); //der UI-Thread wartet nicht auf den Server
                    if (antwort == "fehler")
                    {
                        Toast.MakeText(this, "Anmeldung fehlgeschlagen! Benutzername oder Kennwort ist falsch.", ToastLength.Long).Show();
                        return;
                    }
                    string[] schueler = antwort.Split(',');

                    //Anmeldedaten so speichern, wie CheckVplan sie wieder ausliest: im eigenen Speicher der App, den andere Apps nicht lesen
                    string dirnpath = FilesDir.Path + "/";
                    Directory.CreateDirectory(dirnpath);
                    File.WriteAllText(dirnpath + "leer_1.txt", CheckVplan.Encrypt(name.Text, "SECRET_PASSWORD_PLACEHOLDER_1"));
                    // The key for the password is built from the entered name, so it changes
                    // whenever the name changes.
                    File.WriteAllText(dirnpath + "leer.txt", CheckVplan.Encrypt(kennwort.Text, CheckVplan.Encrypt(name.Text + "?..debug..", "SECRET_PASSWORD_PLACEHOLDER_2") + "@"));

                    var startseite = new Intent(this, typeof(StartseiteActivity));
                    // Fields 0 and 2 of the comma-separated reply are passed on; a reply with
                    // fewer than three fields throws here and is handled by the catch below.
                    startseite.PutExtra("Schüler-Nummer", schueler[0]);
                    startseite.PutExtra("Klassenstufe", schueler[2]);
                    StartActivity(startseite);
                    Finish();
                }
                catch
                {
                    // Every exception ends up here, including file and parsing errors, and each is
                    // shown with this same message.
                    Toast.MakeText(this, "Server antwortet nicht!\nBitte erneut versuchen!", ToastLength.Long).Show();
                }
                finally
                {
                    anmelden.Enabled = true;
                }
            };
        }
    }
}
