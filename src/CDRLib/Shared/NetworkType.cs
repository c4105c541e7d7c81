/*
 * Numeric codes for a network's radio family, where zero means unknown.
 */
namespace CDRLib.Shared
{
    public enum NetworkType
    {
        UNKNOWN = 0,
        CDMA = 1,
        GSM = 2
    }
}
