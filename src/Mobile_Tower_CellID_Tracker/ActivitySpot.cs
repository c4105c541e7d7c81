/*
 * Shows the serving cell and its neighbours once when the screen opens and again on each tap of
 * the refresh button. OnCreate finds the two text views, wires the button and calls SpotFunction.
 * SpotFunction asks Util.GetCellInfos for the current cells and reports no network, or an empty
 * CGI, in red on the network line. Otherwise it names the circle and operator from the MCC and MNC
 * and has DisplayCells build the HTML rows for the serving cell and then the neighbours. Each
 * reading replaces the previous one's text rather than adding to it.
 */
using System.Collections.Generic;
using System.Text;
using Mobile_Tower_Cell_ID_Info;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using CDRLib.Shared;

namespace Mobile_Tower_CellID_Tracker
{
    /// <summary>
    /// One reading of the serving cell and its neighbours, taken on opening and on each Refresh.
    /// </summary>
    [Activity(Label = Title_, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActivitySpot : Activity
    {
        private const string Title_ = "Spot Cell ID";

        private Android.Widget.TextView txtNetwork, txtDetails;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_spot);

            MessageTools.SetTitle(Title_);
            txtNetwork = FindViewById<Android.Widget.TextView>(Resource.Id.txtSpotNetwork);
            txtDetails = FindViewById<Android.Widget.TextView>(Resource.Id.txtSpotDetails);
            FindViewById<Android.Widget.Button>(Resource.Id.btnSpotRefresh).Click += (_, __) => SpotFunction();

            SpotFunction();
        }

        private void SpotFunction()
        {
            // Cleared first, so a failed reading leaves no cells from the last one under the red
            // banner.
            txtDetails.Text = "";
            if (!Util.GetCellInfos(out List<CellInfoEx> main, out List<CellInfoEx> neighbors))
            {
                txtNetwork.Text = "No Network";
                txtNetwork.SetBackgroundColor(Color.Red);
                return;
            }
            // Only the first serving cell is shown, so a successful GetCellInfos must give a
            // non-empty main list.
            var spotInfo = new SpotInfo(main[0], neighbors);
            var cell = spotInfo.Main;
            // As on Route, an empty CGI is an unsupported 5G cell.
            if (string.IsNullOrEmpty(cell.Cgi))
            {
                txtNetwork.Text = "5G not supported";
                txtNetwork.SetBackgroundColor(Color.Red);
                return;
            }
            // For a pair that is not known, the raw codes are shown instead: MCC 404 and MNC 45
            // give "Unknown Network '404-45'".
            txtNetwork.Text = NetworkManager.TryGetValueFromMccMnc(cell.Mcc, cell.Mnc, out Network network)
                ? $"{Circle.CircleNameAndroid(network.Circle)}, {Operator.OperatorNameAndroid(network.Operator)}"
                : $"Unknown Network '{cell.Mcc}-{cell.Mnc}'";
            txtNetwork.SetBackgroundColor(Global.BlueColor);

            var details = new StringBuilder();
            details.AppendFormat("<font color={0}>Cell ID (Signal ASU) Type</font><br />", Global.LabelColor);
            DisplayCells(details, "Serving cell", new List<CellInfoEx> { cell });
            DisplayCells(details, "Neighbours", spotInfo.Neighbors);
            txtDetails.SetText(Util.GetHtml(details.ToString()), TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Appends a heading line and then one indented row per cell in the form "CGI (ASU) type";
        /// an empty list gives the heading alone.
        /// </summary>
        private static void DisplayCells(StringBuilder details, string title, List<CellInfoEx> cells)
        {
            details.AppendFormat("<font color={0}>{1}</font><br />", Global.LabelColor, title);
            foreach (var cell in cells)
            {
                details.AppendFormat("<font color={0}>{1}{2} ({3}) {4}</font><br />",
                    Global.DataColor, Util.GetSpaces(2), cell.Cgi, cell.Asu, Util.GetMyNetTypeString(cell.MyNetType));
            }
        }
    }
}
