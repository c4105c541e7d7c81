using System.Globalization;
using System.Text;
using Android.Widget;

namespace Mobile_Tower_CellID_Tracker
{
    public partial class ActivityRoute
    {
        /// <summary>
        /// Appends the tower just logged, the last of SpotInfos, as a row under DisplayHeader's
        /// titles and shows the whole log. This is the only place txtDetails gets its text.
        /// </summary>
        private void DisplayUI()
        {
            var spotInfo = SpotInfos[SpotInfos.Count - 1];
            PreviousDetails.AppendFormat("<font color={0}>{1} | {2} ({3}) | {4} | {5}</font><br />",
                Global.DataColor,
                SpotInfos.Count,
                spotInfo.Main.Cgi,
                spotInfo.Main.Asu,
                spotInfo.DateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                Util.GetMyNetTypeString(spotInfo.Main.MyNetType));
            txtDetails.SetText(Util.GetHtml(PreviousDetails.ToString()), TextView.BufferType.Spannable);
        }

        /// <summary>
        /// The CSV that Save writes: a header line, then one line per logged tower.
        /// </summary>
        private string GetContent()
        {
            var content = new StringBuilder();
            content.AppendLine("No.,Cell ID,Signal ASU,Date Time,Type");
            for (var i = 0; i < SpotInfos.Count; i++)
            {
                var cell = SpotInfos[i].Main;
                content.AppendLine(string.Join(",", i + 1, cell.Cgi, cell.Asu,
                    SpotInfos[i].DateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    Util.GetMyNetTypeString(cell.MyNetType)));
            }
            return content.ToString();
        }
    }
}
