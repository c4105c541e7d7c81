/*
 * Extension methods that read a WCDMA cell's MCC and MNC as integers. From Android 9 (P) they
 * parse the string properties, where an unparsable value gives 0; earlier versions use the integer
 * properties.
 */
using Android.OS;
using Android.Telephony;

namespace Mobile_Tower_CellID_Tracker
{
    public static class CellIdentityWcdmaEx
    {
        public static int GetMcc(this CellIdentityWcdma ci)
        {
            return Build.VERSION.SdkInt >= BuildVersionCodes.P
                ? int.TryParse(ci.MccString, out int result) ? result : 0
                : ci.Mcc;
        }

        public static int GetMnc(this CellIdentityWcdma ci)
        {
            return Build.VERSION.SdkInt >= BuildVersionCodes.P
                ? int.TryParse(ci.MncString, out int result) ? result : 0
                : ci.Mnc;
        }
    }
}
