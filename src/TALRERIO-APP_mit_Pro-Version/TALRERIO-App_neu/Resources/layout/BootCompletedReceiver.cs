/*
 * Starts VplanService after the device boots, but only when the file optionen_n_Vplan.txt in the
 * VertretungsplanDaten folder on external storage holds the text true.
 */
using System;
using Android.App;
using Android.Content;
using System.IO;
using Android.OS;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
	[BroadcastReceiver]
	[IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED" })]
	class BootCompletedReceiver: BroadcastReceiver
	{


		public override void OnReceive (Context context, Intent intent)
		{
			if (intent.Action.Equals ("android.intent.action.BOOT_COMPLETED")) {
				Intent serviceIntent;


				// A missing or unreadable file, or text that bool.Parse rejects, is swallowed, and
				// the service is then not started.
				try {
					string path = Path.Combine (Android.OS.Environment.ExternalStorageDirectory.Path + "/VertretungsplanDaten/", "optionen_n_Vplan.txt");
					var checkbox = bool.Parse(System.IO.File.ReadAllText(path));

					if (checkbox) {
						serviceIntent = new Intent (context, typeof(VplanService));
						serviceIntent.AddFlags (ActivityFlags.NewTask);
						context.StartService (serviceIntent); 
					}
				} catch {
				}

			}
		}

	}
}
