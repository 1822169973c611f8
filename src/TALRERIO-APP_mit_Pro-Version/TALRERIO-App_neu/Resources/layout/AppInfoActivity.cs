/*
 * Shows a fixed info screen: the portrait-locked activity only inflates the appinfo layout in
 * OnCreate and holds no state or handlers of its own.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;


namespace Test_App_Vertretungsplan_1.Resources.layout
{
	[Activity (Label = "Über die App", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class AppInfoActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.appinfo);
		}

	}
}
