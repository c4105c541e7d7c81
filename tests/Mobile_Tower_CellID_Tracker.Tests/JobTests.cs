/*
 * Drives the app end to end the way a person would. Each test feeds text commands through Run,
 * which passes every line to Example.Program.Run and then runs Phone's queue. The test then checks
 * Phone's log, its open screens, or the text Describe gives for the current screen. The
 * constructor resets the shared Phone state before every test. Because that state is global, the
 * assembly attribute turns off parallel test runs, so two tests can't touch it at once.
 */
using System.IO;
using System.Linq;
using StandIn;
using Xunit;

// The phone is one global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mobile_Tower_CellID_Tracker.Tests
{
    /// <summary>
    /// Each job as a person runs it: the phone's commands on the real activities.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test. The
        /// final Run leaves a baseline of location on, a ready SIM, API level 29 and a bare cells
        /// command, which the Spot test also uses to empty the cell list.
        /// </summary>
        public JobTests()
        {
            Phone.Screens.Clear();
            Phone.Dialogs.Clear();
            Phone.Granted.Clear();
            Phone.Log.Clear();
            Run("gps on", "sim ready", "api 29", "cells");
        }

        /// <summary>
        /// Internal so that RuleTests can set phone conditions the same way. RunQueue follows each
        /// line, so whatever a command queued runs before the next line is given or an assertion
        /// reads the state.
        /// </summary>
        internal static void Run(params string[] lines)
        {
            foreach (var line in lines)
            {
                Example.Program.Run(line);
                Phone.RunQueue();
            }
        }

        static string Screen => Phone.Describe();

        [Fact]
        public void Home_AsksPermissions_ChecksGpsAndSim_OpensTheScreens()
        {
            // Denying permission ends with a toast and no screen left open.
            Run("launch", "deny");
            Assert.Contains("toast: Allow required permissions and try again.", Phone.Log);
            Assert.Empty(Phone.Screens);

            // An interrupted request answers with empty arrays: a refusal, not a grant.
            Run("launch");
            Phone.Top.OnRequestPermissionsResult(1, new string[0], new Android.Content.PM.Permission[0]);
            Assert.Empty(Phone.Screens);

            // With location off, the home screen still opens after allow, but Spot is disabled and
            // an error dialog shows; OK on it closes every screen.
            Run("gps off", "launch", "allow");
            Assert.Contains("buttonSpot: Spot Cell ID [disabled]", Screen);
            Assert.Contains("dialog: Error / Enable location and try again. [OK]", Screen);
            Run("press OK");
            Assert.Empty(Phone.Screens);

            // A missing SIM is only reported once Spot is tapped. With the SIM ready but no cells
            // configured, the same tap gives a No Network toast as well as the dialog text.
            Run("gps on", "sim absent", "launch", "tap buttonSpot");
            Assert.Contains("No SIM card present.", Screen);
            Run("press OK", "sim ready", "tap buttonSpot");
            Assert.Contains("toast: No Network.", Phone.Log);
            Assert.Contains("SIM card not ready.", Screen);

            // Back on the route screen asks for confirmation; Yes returns to ActivityHome.
            Run("press OK", "cells lte 404 10 1234 25857 30", "tap buttonRoute");
            Assert.IsType<ActivityRoute>(Phone.Top);
            Run("back", "press Yes");
            Assert.IsType<ActivityHome>(Phone.Top);
        }

        [Fact]
        public void Route_LogsTowerChanges_SavesCsv_Cancels()
        {
            // On a 2G cell, 70000 is cut to its low 16 bits: 70000 − 65536 = 4464, giving
            // 404-10-1234-4464. MCC 404 with MNC 10 names Delhi, Airtel.
            Run("cells gsm 404 10 1234 70000 20", "launch", "allow", "tap buttonRoute", "tap btnStartStop", "wait 3");
            Assert.Contains("txtNetwork: Delhi, Airtel", Screen);
            // 74565 is 0x12345, so the Jio 4G cell reads 405, 861 and the hex padded to seven
            // digits: 4058610012345. Stopping after this wait leaves two numbered rows.
            Run("cells lte 405 861 4660 74565 31", "wait 3", "tap btnStartStop");
            Assert.Contains("txtNetwork: Karnataka, Jio", Screen);
            Assert.Matches(@"txtDetails: No\..*Type\s+1 \| 404-10-1234-4464 \(20\) \| \S+ \| 2G\s+2 \| 4058610012345 \(31\) \| \S+ \| 4G", Screen);
            Assert.DoesNotContain("btnSave: Save [disabled]", Screen);

            var file = Path.GetTempFileName();
            // The suggested file name carries Airtel, the operator of the route's first cell, even
            // though the last cell was Jio. The pick then writes to the temp file.
            Run("tap btnSave", "pick " + file);
            Assert.Matches("document picker: save as 'Route - Airtel - .*\\.csv'", string.Join("\n", Phone.Log));
            var csv = File.ReadAllLines(file);
            // A header row plus one line per logged cell, with the time written as yyyy-MM-dd
            // HH:mm:ss.
            Assert.Equal(3, csv.Length);
            Assert.Equal("No.,Cell ID,Signal ASU,Date Time,Type", csv[0]);
            Assert.Matches(@"^1,404-10-1234-4464,20,\d{4}-\d\d-\d\d \d\d:\d\d:\d\d,2G$", csv[1]);
            Assert.Matches(@"^2,4058610012345,31,.+,4G$", csv[2]);

            // Clearing with Yes empties the log, so Save is disabled again.
            Run("tap btnClear", "press Yes");
            Assert.Contains("btnSave: Save [disabled]", Screen);
            Run("back", "press Yes");
            Assert.IsType<ActivityHome>(Phone.Top);
        }

        [Fact]
        public void Track_AlarmsWhileTheServingCellMatches()
        {
            // With both track fields empty, Start refuses with a toast and the button still reads
            // Start.
            Run("cells lte 405 861 4660 74565 31", "launch", "allow", "tap buttonTrack", "tap btnTrackStartStop");
            Assert.Contains("toast: Enter one or more valid cell ids and try again.", Phone.Log);
            Assert.Contains("btnTrackStartStop: Start", Screen);

            // Jio matches on the hex after MCC and MNC; Idea and Vodafone after the last dash.
            Run("type editTrackCid1 1011", "type editTrackCid2 0012345", "tap btnTrackStartStop", "wait 2");
            // Cid2 0012345 matches the serving Jio cell 4058610012345, so that field turns red and
            // the alarm starts.
            Assert.Contains("txtTrackNetType: 4G", Screen);
            Assert.Contains("editTrackCid2: 0012345 [disabled] [text #FF0000]", Screen);
            Assert.Equal("alarm starts", Phone.Log.Last());
            // The Vodafone cell 404-20-100-25857 ends in 1011, because 25857 = 101 × 256 + 1. So
            // Cid1 turns red and Cid2 goes back to #A3E0FF.
            Run("cells lte 404 20 100 25857 20", "wait 3");
            Assert.Contains("editTrackCid1: 1011 [disabled] [text #FF0000]", Screen);
            Assert.Contains("editTrackCid2: 0012345 [disabled] [text #A3E0FF]", Screen);

            // Cid 74566 gives 0012346, which matches neither field, so the alarm stops and no
            // field stays red.
            Run("cells lte 405 861 4660 74566 31", "wait 3");
            Assert.Equal("alarm stops", Phone.Log.Last());
            Assert.DoesNotContain("#FF0000", Screen);
            Run("back", "press Yes");
            Assert.IsType<ActivityHome>(Phone.Top);
        }

        [Fact]
        public void Spot_ShowsTheServingCellAndNeighbours()
        {
            // Cells are separated by semicolons. A trailing n marks a neighbour; the cell without
            // it is the serving cell.
            Run("cells lte 404 10 1234 25857 30; gsm 404 10 1234 5678 12 n; wcdma 404 10 1234 9999 8 n",
                "launch", "allow", "tap buttonSpot");
            Assert.Contains("txtSpotNetwork: Delhi, Airtel", Screen);
            // The 4G cell keeps its full cid 25857; the neighbour cids fit in 16 bits, so the 2G
            // and 3G cells show them unchanged.
            Assert.Matches(@"Serving cell\s+404-10-1234-25857 \(30\) 4G\s+Neighbours\s+404-10-1234-5678 \(12\) 2G\s+404-10-1234-9999 \(8\) 3G", Screen);

            // A bare cells command empties the radio, so refresh shows No Network on a red
            // background.
            Run("cells", "tap btnSpotRefresh");
            Assert.Contains("txtSpotNetwork: No Network [background #FF0000]", Screen);
            Run("back");
            Assert.IsType<ActivityHome>(Phone.Top);
        }
    }
}
