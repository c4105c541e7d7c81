/*
 * Lets the user enter up to five cell ids and, while tracking is on, checks the current cell once
 * a second and sounds an alarm when it matches one of them. OnCreate wires the views, creates the
 * alarm player and five CellRecord slots, and starts a background thread that loops for the life
 * of the screen. That thread only queues TrackFunction onto the UI thread while the shared Track
 * flag is set, so all view and player work happens on the UI thread. TrackFunction shows the
 * network and type, then Match derives the cell part of the CGI and compares it with the slots,
 * turning the first hit red and starting the alarm.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CDRLib.Shared;
using Mobile_Tower_Cell_ID_Info;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace Mobile_Tower_CellID_Tracker
{
    [Activity(Label = "Track Cell ID", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ActivityTrack : Android.App.Activity
    {
        #region Variables

        Button btnStartStop;
        Button btnClear;
        TextView txtNetwork, txtType;
        TextView editCid1, editCid2, editCid3, editCid4, editCid5;

        const string Title_ = "Track Cell ID";
        const string Start = "Start";
        const string Stop = "Stop";
        /// <summary>
        /// Written only by the Start/Stop button on the UI thread. The worker reads it to decide
        /// whether to queue a poll, and TrackFunction reads it to drop a poll that became stale.
        /// </summary>
        bool Track;
        Thread thread;
        Android.Media.MediaPlayer Player;
        /// <summary>
        /// Five slots in on-screen order; each pairs an input view with the id captured at Start
        /// and whether it is currently marked.
        /// </summary>
        List<CellRecord> Records;

        #endregion

        #region Override

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.layout_track);
            MessageTools.SetTitle(Title_);

            txtNetwork = FindViewById<TextView>(Resource.Id.txtTrackNetwork);
            txtType = FindViewById<TextView>(Resource.Id.txtTrackNetType);

            editCid1 = FindViewById<TextView>(Resource.Id.editTrackCid1);
            editCid2 = FindViewById<TextView>(Resource.Id.editTrackCid2);
            editCid3 = FindViewById<TextView>(Resource.Id.editTrackCid3);
            editCid4 = FindViewById<TextView>(Resource.Id.editTrackCid4);
            editCid5 = FindViewById<TextView>(Resource.Id.editTrackCid5);

            btnStartStop = FindViewById<Button>(Resource.Id.btnTrackStartStop);
            btnStartStop.Click += btnStartStop_Click;

            btnClear = FindViewById<Button>(Resource.Id.btnTrackClear);
            btnClear.Click += btnClear_Click;

            // A single player for the alarm sound. It is paused rather than stopped, so a later
            // Start resumes it, and it is released in OnDestroy.
            Player = Android.Media.MediaPlayer.Create(this, Resource.Raw.alarm);

            Records = new List<CellRecord>
            {
                new CellRecord { TextView = editCid1 },
                new CellRecord { TextView = editCid2 },
                new CellRecord { TextView = editCid3 },
                new CellRecord { TextView = editCid4 },
                new CellRecord { TextView = editCid5 }
            };

            // The worker starts at once but only sleeps in 250 ms steps until Start sets Track.
            thread = new Thread(TrackThread);
            thread.Start();
        }

        /// <summary>
        /// Runs until aborted from OnBackPressed or OnDestroy; the empty catch absorbs the abort. It
        /// polls once a second while tracking and checks the flag every 250 ms otherwise.
        /// </summary>
        void TrackThread()
        {
            // Meant to be aborted !!!

            try
            {
                while (true)
                {
                    if (Track)
                    {
                        RunOnUiThread(TrackFunction);
                        Thread.Sleep(Global.Second);
                    }
                    else
                        Thread.Sleep(250);
                }
            }
            catch { }
        }

        void TrackFunction()
        {
            // A poll queued just before Stop does nothing.
            if (Track == false)
                return;

            // Only the first entry of the returned list is used.
            if (Util.GetCellInfos(out List<CellInfoEx> cis) == true)
            {
                CellInfoEx ci = cis[0];

                // The CellInfoEx constructor leaves Cgi empty only for a 5G cell with no
                // operator-specific format, which is why the fall-through message below names 5G.
                if (string.IsNullOrEmpty(ci.Cgi) == false)
                {
                    txtNetwork.Text = NetworkManager.TryGetValueFromMccMnc(ci.Mcc, ci.Mnc, out Network network) ?
                        $"{network.Circle.CircleNameAndroid()}, {network.Operator.OperatorNameAndroid()}" :
                        $"Unknown Network '{ci.Mcc}-{ci.Mnc}'";
                    txtNetwork.SetBackgroundColor(Global.BlueColor);

                    txtType.Text = Util.GetMyNetTypeString(ci.MyNetType);

                    // Match replaces the cell id with "?" when network is null.
                    Match(ci.Cgi, network);

                    return;
                }

                txtNetwork.Text = "5G not supported";
            }
            else
                txtNetwork.Text = "No Network";

            // Both failure paths end here: a red banner, an empty type, no marked slot and the
            // alarm paused.
            txtNetwork.SetBackgroundColor(Color.Red);
            txtType.Text = "";

            Reset();

            if (Player.IsPlaying)
                Player.Pause();
        }

        void Match(string cgi, Network network)
        {
            int i;
            string cid;

            if (network != null)
            {
                // Jio's format has no dashes and puts mcc and mnc digits in front, for
                // example "405861" + "0012345", so the cell part starts at index 6. Other formats
                // take the text after the last dash.
                i = network.Operator == Operator.Jio ? 6 : (cgi.LastIndexOf('-') + 1);
                // Leading zeros are dropped so the result compares with the entries, which Start
                // trims the same way; for example "404-45-1234-00567" yields "567".
                cid = cgi.Substring(i).TrimStart('0');
            }
            else
                cid = "?";

            // Marks from the previous poll are cleared first, so only the slot matching the
            // current cell stays red.
            Reset();

            // The loop stops at the first matching slot, so a duplicate id in a later slot is not
            // marked.
            for (i = 0; i < Records.Count; i++)
                if (MatchRecord(cid, Records[i]) == true)
                    break;

            // i reaches Count only when no slot matched, so the alarm pauses once the phone is on
            // none of the watched cells.
            if (i == Records.Count)
            {
                if (Player.IsPlaying)
                    Player.Pause();
            }
        }

        bool MatchRecord(string cid, CellRecord record)
        {
            // Case is ignored because hex-formatted ids come out uppercase while typed ids may
            // not.
            if (cid.Equals(record.Text, StringComparison.OrdinalIgnoreCase) == true)
            {
                record.Match = true;
                record.TextView.SetTextColor(Color.Red);

                if (Player.IsPlaying == false)
                    Player.Start();

                return true;
            }

            return false;
        }

        void btnStartStop_Click(object sender, EventArgs e)
        {
            if (btnStartStop.Text == Start)
            {
                bool any = false;

                // Each entry is captured into Text with leading zeros removed; an entry of only
                // zeros becomes empty and does not count toward any.
                for (int i = 0; i < Records.Count; i++)
                    any |= (Records[i].Text = Records[i].TextView.Text.TrimStart('0')) != "";

                if (any == false)
                {
                    MessageTools.ShowToastShort(this, "Enter one or more valid cell ids and try again.");

                    return;
                }

                for (int i = 0; i < Records.Count; i++)
                {
                    Records[i].TextView.Enabled = false;
                    btnStartStop.Text = Stop;
                    btnClear.Enabled = false;

                    // While tracking, the screen stays on and the activity shows over the lock
                    // screen; Stop clears both flags.
                    Window.AddFlags(WindowManagerFlags.ShowWhenLocked);
                    Window.AddFlags(WindowManagerFlags.KeepScreenOn);

                    Track = true;
                }
            }
            else
            {
                // Clearing the flag first stops the worker from queueing further polls, and a poll
                // already queued does nothing.
                Track = false;

                for (int i = 0; i < Records.Count; i++)
                    Records[i].TextView.Enabled = true;

                btnStartStop.Text = Start;
                btnClear.Enabled = true;

                Window.ClearFlags(WindowManagerFlags.ShowWhenLocked);
                Window.ClearFlags(WindowManagerFlags.KeepScreenOn);

                if (Player.IsPlaying)
                {
                    Player.Pause();
                    Reset();
                }
            }
        }

        /// <summary>
        /// Clear needs confirmation, and the button is disabled while tracking, so clearing only
        /// happens when stopped.
        /// </summary>
        void btnClear_Click(object sender, EventArgs e)
        {
            using var builder = new AlertDialog.Builder(this);
            builder.SetTitle(Title_);
            builder.SetMessage("Clear ?");
            builder.SetPositiveButton("Yes", (_, __) => { OnClear(); return; });
            builder.SetNegativeButton("No", (_, __) => { });
            using var dialog = builder.Create();
            dialog.Show();
        }

        void OnClear()
        {
            // Only the views are emptied; Records[i].Text is refilled from them on the next Start.
            for (int i = 0; i < Records.Count; i++)
                Records[i].TextView.Text = "";

            Reset();

            txtNetwork.Text = "";
            txtNetwork.SetBackgroundColor(Global.BlueColor);
            txtType.Text = "";
        }

        void Reset()
        {
            for (int i = 0; i < Records.Count; i++)
                if (Records[i].Match == true)
                {
                    Records[i].Match = false;
                    Records[i].TextView.SetTextColor(Global.DefaultColor);
                }
        }

        protected override void OnDestroy()
        {
            // However the screen ends, the worker stops and the player, with any alarm, is released.
            thread.Abort();
            Player.Release();
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            using var builder = new AlertDialog.Builder(this);
            builder.SetTitle(Title_);
            builder.SetMessage("Cancel ?");
            // The worker is aborted and joined before Finish, so no further poll is queued;
            // OnDestroy then aborts it again.
            builder.SetPositiveButton("Yes", (_, __) => { thread.Abort(); thread.Join(); Finish(); return; });
            builder.SetNegativeButton("No", (_, __) => { });
            using var dialog = builder.Create();
            dialog.Show();
        }

        #endregion
    }
}
