/*
 * Cellular generation labels, where the leading underscores let the names start with digits.
 */
namespace Mobile_Tower_CellID_Tracker
{
	public enum MyNetType
    {
        Unknown,
        _2G,
        _3G,
        _4G,
		_5G
	}
}
