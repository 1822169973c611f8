/*
 * Background service that keeps starting CheckVplan. OptionenActivity starts and stops it through
 * the notification check box.
 */
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
    //prüft den Vertretungsplan sofort und dann alle fünf Minuten, bis der Dienst beendet wird
    [Service]
    public class VplanService : Service
    {
        Timer timer;

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Only the first start request creates the timer and runs the immediate check; later
            // requests only return Sticky.
            if (timer == null)
            {
                StartService(new Intent(this, typeof(CheckVplan)));
                // 300000 ms is five minutes, for both the first delay and the period.
                timer = new Timer(delegate { StartService(new Intent(this, typeof(CheckVplan))); }, null, 300000, 300000);
            }
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            timer?.Dispose();
            base.OnDestroy();
        }
    }
}
