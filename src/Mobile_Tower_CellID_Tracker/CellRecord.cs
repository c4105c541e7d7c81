using Android.Widget;

namespace Mobile_Tower_CellID_Tracker
{
	/// <summary>
	/// One of Track's cell id fields: Text is its entry with leading zeros trimmed, taken on Start,
	/// and Match is set while the serving cell matches it.
	/// </summary>
	public class CellRecord
	{
		public TextView TextView;
		public string Text;
		public bool Match;
	}
}
