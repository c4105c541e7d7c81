/*
 * Tracks the serving cell tower along a route. A background thread, gated by the Route flag, posts
 * RouteFunction to the UI thread about once a second. Each time the first reported cell differs
 * from the last recorded one, a new SpotInfo is appended; otherwise the time served by the current
 * tower is shown. Start/Stop and Pause/Resume only flip that flag and the button labels, which
 * double as the activity's state. After Stop, Save sends the content through the system
 * create-document picker and Clear resets the list and the HTML buffer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Mobile_Tower_Cell_ID_Info;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CDRLib.Shared;

using Thread = System.Threading.Thread;

namespace Mobile_Tower_CellID_Tracker
{
    [Activity(Label = Title_, ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class ActivityRoute : Activity
    {
        #region Fields

        /// <summary>
        /// Towers in the order they were met; an entry is added only when the polled cell is not
        /// equal to the last entry's Main.
        /// </summary>
        private readonly List<SpotInfo> SpotInfos = new List<SpotInfo>();

        private Android.Widget.Button btnStartStop;
        private Android.Widget.Button btnPauseResume;
        private Android.Widget.Button btnSave;
        private Android.Widget.Button btnClear;

        /// <summary>
        /// HTML text buffer; it starts with the column header from DisplayHeader and gets the
        /// header again after OnClear empties it.
        /// </summary>
        private System.Text.StringBuilder PreviousDetails = new System.Text.StringBuilder();
        private Thread Thread;
        /// <summary>
        /// Number of polls in a row on the same tower; reset to 0 on a tower change and on Stop,
        /// but kept across Pause/Resume.
        /// </summary>
        private int ServedSeconds;

        #endregion Fields

        #region Constants

        /// <summary>
        /// The Start, Stop, Pause and Resume strings are also compared against the button text to
        /// decide which state a click toggles.
        /// </summary>
        private const string
            Title_ = "Route Cell ID",
            Start = "Start",
            Stop = "Stop",
            Pause = "Pause",
            Resume = "Resume",
            Default = "Click 'Start' to begin...";

        /// <summary>
        /// Request code that OnActivityResult matches to recognise the save picker's reply.
        /// </summary>
        private const int ID_SAVE = 1;

        #endregion Constants

        #region Overrides

        /// <summary>
        /// Finds the views and wires the buttons. Pause, Save and Clear stay disabled until a route
        /// has been started or stopped.
        /// </summary>
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_route);

            MessageTools.SetTitle(Title_);
            txtRefresh = FindViewById<Android.Widget.TextView>(Resource.Id.txtRefresh);
            txtRefresh.Text = Default;
            txtNetwork = FindViewById<Android.Widget.TextView>(Resource.Id.txtNetwork);
            txtDetails = FindViewById<Android.Widget.TextView>(Resource.Id.txtDetails);

            btnStartStop = FindViewById<Android.Widget.Button>(Resource.Id.btnStartStop);
            btnStartStop.Click += btnStartStop_Click;
            btnPauseResume = FindViewById<Android.Widget.Button>(Resource.Id.btnPauseResume);
            btnPauseResume.Click += btnPauseResume_Click;
            btnSave = FindViewById<Android.Widget.Button>(Resource.Id.btnSave);
            btnSave.Click += btnSave_Click;
            btnClear = FindViewById<Android.Widget.Button>(Resource.Id.btnClear);
            btnClear.Click += btnClear_Click;

            btnPauseResume.Enabled = false;
            btnSave.Enabled = false;
            btnClear.Enabled = false;

            // The header must be in PreviousDetails before the first tower is recorded.
            DisplayHeader();

            // The polling thread runs for the whole life of the activity, until OnDestroy at the
            // latest, and only watches Route.
            // Start and Pause toggle that flag rather than creating threads.
            Thread = new Thread(RouteThread);
            Thread.Start();
        }

        protected override void OnDestroy()
        {
            // Stops the polling loop; the catch in RouteThread ends the method when the abort is
            // raised.
            Thread.Abort();
            base.OnDestroy();
        }

        #endregion Overrides

        #region Private methods & events

        /// <summary>
        /// The button label says which half runs: "Start" begins polling, anything else stops it.
        /// </summary>
        private void btnStartStop_Click(object sender, EventArgs e)
        {
            if (btnStartStop.Text == Start)
            {
                btnStartStop.Text = Stop;
                btnPauseResume.Enabled = true;
                // Saving or clearing while recording is blocked until Stop.
                btnSave.Enabled = btnClear.Enabled = false;

                Window.AddFlags(WindowManagerFlags.KeepScreenOn); // keep display on
                Window.AddFlags(WindowManagerFlags.ShowWhenLocked); // allow showing when locked

                Route = true;
            }
            else
            {
                Route = false;

                btnStartStop.Text = Start;
                btnPauseResume.Text = Pause;
                btnPauseResume.Enabled = false;
                // Save and Clear come back only if something was written to the details view.
                btnSave.Enabled = btnClear.Enabled = !string.IsNullOrEmpty(txtDetails.Text);

                Window.ClearFlags(WindowManagerFlags.KeepScreenOn); // allow display to turn off
                Window.ClearFlags(WindowManagerFlags.ShowWhenLocked); // disallow showing when locked

                ServedSeconds = 0;
            }
        }

        private void btnPauseResume_Click(object sender, EventArgs e)
        {
            // Pause only clears Route; the Start/Stop button still reads Stop, so Stop works while
            // paused.
            if (btnPauseResume.Text == Pause)
            {
                Route = false;
                btnPauseResume.Text = Resume;
            }
            else
            {
                Route = true;
                btnPauseResume.Text = Pause;
            }
        }

        /// <summary>
        /// Read by RouteThread on every pass; true means poll once a second, false means idle.
        /// </summary>
        private bool Route;

        /// <summary>
        /// While Route is true it polls and sleeps 1000 ms; while false it rechecks every 250 ms,
        /// so Start or Resume takes effect within about a quarter second.
        /// </summary>
        private void RouteThread()
        {
            try
            {
                while (true)
                {
                    if (Route)
                    {
                        // RouteFunction touches views, so it must run on the UI thread rather than
                        // this one.
                        RunOnUiThread(RouteFunction);
                        Thread.Sleep(Global.Second);
                    }
                    else
                    {
                        Thread.Sleep(Global.Second / 4);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses the first entry of the cell list as the serving cell. Failure or an empty Cgi only
        /// paints the network banner red and leaves the recorded route untouched.
        /// </summary>
        private void RouteFunction()
        {
            if (!Util.GetCellInfos(out List<CellInfoEx> cells))
            {
                txtNetwork.Text = "No Network";
                txtNetwork.SetBackgroundColor(Color.Red);
                return;
            }
            var cell = cells[0];
            if (string.IsNullOrEmpty(cell.Cgi))
            {
                txtNetwork.Text = $"5G not supported";
                txtNetwork.SetBackgroundColor(Color.Red);
                return;
            }
            else
            {
                // Shows circle and operator names when the MCC/MNC pair is known, else the raw
                // pair.
                txtNetwork.Text = NetworkManager.TryGetValueFromMccMnc(cell.Mcc, cell.Mnc, out Network network)
                    ? $"{Circle.CircleNameAndroid(network.Circle)}, {Operator.OperatorNameAndroid(network.Operator)}"
                    : $"Unknown Network '{cell.Mcc}-{cell.Mnc}'";
                txtNetwork.SetBackgroundColor(Global.BlueColor);
            }
            // A new tower is recorded when the list is empty or the cell no longer equals the last
            // Main, and the served counter starts again from 0.
            if (SpotInfos.Count == 0 || !cell.Equals(SpotInfos[SpotInfos.Count - 1].Main))
            {
                SpotInfos.Add(new SpotInfo(cell, null));
                ServedSeconds = 0;
                DisplayUI();
            }
            else
            {
                // Post-increment shows the count before adding one. For example, with
                // ServedSeconds at 75 the view shows 00:01:15 and the field becomes 76.
                var detail = $"<font color=#A3E0FF>Current tower served for {new TimeSpan(0, 0, ServedSeconds++)}</font>";
                txtRefresh.SetText(Util.GetHtml(detail), TextView.BufferType.Spannable);
            }
        }

        /// <summary>
        /// The save picker's reply reaches only OnActivityResult, so the text and file name are
        /// kept here between the two calls.
        /// </summary>
        private string Content, FileName;
        private Android.Widget.TextView txtRefresh, txtNetwork, txtDetails;

        private void btnSave_Click(object sender, EventArgs e)
        {
            Save_impl(GetContent(), Util.GetFileName(SpotInfos, "Route"));
        }

        private void Save_impl(string content, string fileName)
        {
            Content = content;
            FileName = fileName;

            // Lets the user choose where a CSV document is created; the file name is offered as
            // its default title.
            var intent = new Intent(Intent.ActionCreateDocument)
                .AddCategory(Intent.CategoryOpenable)
                .SetType("text/comma-separated-values")
                .PutExtra(Intent.ExtraTitle, fileName);
            StartActivityForResult(intent, ID_SAVE);
        }

        /// <summary>
        /// Clearing asks for confirmation; only Yes calls OnClear.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            using var builder = new AlertDialog.Builder(this);
            builder.SetTitle(Title_)
                .SetMessage("Clear ?")
                .SetPositiveButton("Yes", (_, __) => OnClear())
                .SetNegativeButton("No", (_, __) => { /* do nothing */ });
            using var alert = builder.Create();
            alert.Show();
        }

        /// <summary>
        /// Resets the views, the tower list and the buffer. It then adds the header back, because
        /// PreviousDetails was emptied.
        /// </summary>
        private void OnClear()
        {
            txtRefresh.Text = Default;
            txtNetwork.Text = "";
            txtDetails.Text = "";
            SpotInfos.Clear();
            PreviousDetails.Clear();
            DisplayHeader();
            btnSave.Enabled = false;
            btnClear.Enabled = false;
        }

        private void DisplayHeader()
        {
            // {0} is the label colour used for the column titles and {1} the data colour used for
            // the "|" separators. {2} to {5} are the titles, padded with spaces.
            PreviousDetails.AppendFormat(
                "<font color={0}>{2} </font><font color={1}>| </font>" +
                "<font color={0}>{3} </font><font color={1}>| </font>" +
                "<font color={0}>{4} </font><font color={1}>| </font>" +
                "<font color={0}>{5}</font><br />",
                Global.LabelColor,
                Global.DataColor,
                "No." + Util.GetSpaces(1),
                Util.GetSpaces(6) + "Cell ID (Signal ASU)" + Util.GetSpaces(7),
                Util.GetSpaces(4) + "Time" + Util.GetSpaces(4),
                "Type");
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Other request codes are ignored; the stored Content and FileName are handed on with
            // the picker's result.
            if (requestCode == ID_SAVE)
                Util.SaveFile(this, resultCode, data, Content, FileName);
        }

        /// <summary>
        /// Back asks before leaving. Yes aborts the polling thread, waits for it to end with Join,
        /// and then finishes the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            using var builder = new AlertDialog.Builder(this);
            builder.SetTitle(Title_)
                .SetMessage("Cancel ?")
                .SetPositiveButton("Yes", (_, __) =>
                {
                    Thread.Abort();
                    Thread.Join();
                    Finish();
                })
                .SetNegativeButton("No", (_, __) => { /* do nothing */ });
            using var alert = builder.Create();
            alert.Show();
        }

        #endregion Private methods & events
    }
}
