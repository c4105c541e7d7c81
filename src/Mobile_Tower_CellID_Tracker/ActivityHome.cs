/*
 * Launcher screen of the tracker app. It asks for phone-state and location permissions. Once all
 * are granted, it stores the TelephonyManager and a cell-info lookup in Global and wires three
 * buttons that open the spot, route and track screens. OnStart enables those buttons only while
 * the GPS provider is on, and otherwise shows a dialog whose OK goes back. Run, the buttons'
 * shared handler, opens a screen only after the SIM checks pass.
 */
using Android;
using Android.App;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Mobile_Tower_Cell_ID_Info;
using System;
using System.IO;
using System.Linq;

namespace Mobile_Tower_CellID_Tracker
{
    [Activity(Label = "Mobile Tower Cell ID Tracker", MainLauncher = true,
      ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActivityHome : Activity
    {
        const int ASK_PERMISSIONS = 1;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_home);

            // CheckPermissions either calls Initialize at once, before ApplicationFolder is set
            // below, or defers it to OnRequestPermissionsResult.
            CheckPermissions();

            try
            {
                // Uses the parent of the app's external files folder. Any failure is swallowed and
                // leaves ApplicationFolder as it was.
                Global.ApplicationFolder = Path.GetDirectoryName(GetExternalFilesDir(null).AbsolutePath);
            }
            catch { }
        }

        void CheckPermissions()
        {
            var Permissions = new string[]
            {
                Manifest.Permission.ReadPhoneState,
                Manifest.Permission.AccessNetworkState,
                Manifest.Permission.AccessCoarseLocation,
                Manifest.Permission.AccessFineLocation,
            };

            // CheckSelfPermission returns 0 for granted. If any one permission is missing, all
            // four are requested again and Initialize waits for the result.
            if (Permissions.Any(p => ContextCompat.CheckSelfPermission(this, p) != 0))
                ActivityCompat.RequestPermissions(this, Permissions, ASK_PERMISSIONS);
            else Initialize();
        }

        public override
        void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode == ASK_PERMISSIONS)
            {
                // An interrupted request returns an empty grantResults, which counts as a refusal.
                if (grantResults.Length > 0 && grantResults.All(p => p == Permission.Granted))
                {
                    Initialize();
                }
                else
                {
                    // Any refusal closes this screen and moves the task to the back, so Initialize
                    // never runs.
                    MessageTools.ShowToastLong(this, "Allow required permissions and try again.");
                    Finish();
                    MoveTaskToBack(true);
                    return;
                }
            }
        }

        void Initialize()
        {
            MessageTools.SetTitle("Mobile Tower Cell ID Tracker");

            Global.TM = (Android.Telephony.TelephonyManager)GetSystemService(TelephonyService);

            // On Q and later, Global.GetAllCellInfo is set to Global.QAndAbove, and Global is
            // given the main executor and a first AllCellInfo snapshot. Older versions get
            // Global.Default.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                MyCellInfoCallback.AllCellInfo = Global.TM.AllCellInfo;
                Global.MainExecutor = MainExecutor;
                Global.GetAllCellInfo = Global.QAndAbove;
            }
            else
            {
                Global.GetAllCellInfo = Global.Default;
            }

            // Handlers are attached only here, after Global.TM is set, so Run can rely on it.
            FindViewById<Android.Widget.Button>(Resource.Id.buttonSpot).Click += (_, __) => Run(typeof(ActivitySpot));
            FindViewById<Android.Widget.Button>(Resource.Id.buttonRoute).Click += (_, __) => Run(typeof(ActivityRoute));
            FindViewById<Android.Widget.Button>(Resource.Id.buttonTrack).Click += (_, __) => Run(typeof(ActivityTrack));
        }

        /// <summary>
        /// Runs each time the screen becomes visible, so turning location on and coming back
        /// re-enables the buttons.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            var lm = (LocationManager)GetSystemService(LocationService);
            var gpsEnabled = lm.IsProviderEnabled(LocationManager.GpsProvider);

            FindViewById<Android.Widget.Button>(Resource.Id.buttonSpot).Enabled = gpsEnabled;
            FindViewById<Android.Widget.Button>(Resource.Id.buttonRoute).Enabled = gpsEnabled;
            FindViewById<Android.Widget.Button>(Resource.Id.buttonTrack).Enabled = gpsEnabled;

            if (!gpsEnabled)
            {
                using (var builder = new Android.App.AlertDialog.Builder(this)
                     .SetTitle("Error")
                     .SetMessage("Enable location and try again.")
                     .SetPositiveButton("OK", (_, __) => OnBackPressed()))
                {
                    using (var alert = builder.Create())
                    {
                        alert.Show();
                    }
                }
                return;
            }
        }

        void Run(Type type)
        {
            // An absent SIM is reported first. Otherwise Util.IsSimReady decides whether the
            // chosen screen starts as a new task.
            if (Global.TM.SimState == Android.Telephony.SimState.Absent)
            {
                MessageTools.ShowInfo(this, "No SIM card present."); return;
            }
            if (Util.IsSimReady(this, true))
            {
                var intent = new Android.Content.Intent(this, type)
                    .AddFlags(Android.Content.ActivityFlags.NewTask);
                StartActivity(intent);
            }
            else
            {
                MessageTools.ShowInfo(this, "SIM card not ready.");
            }
        }
    }
}
