/*
 * Builds a CellInfoEx from raw cell fields, picking the CGI text by the operator found for its mcc
 * and mnc and otherwise using a dashed mcc-mnc-lac-cid form. The extension classes read mcc and
 * mnc from GSM and LTE identities, parsing the string fields on API level 28 and later and using
 * the integer ones before that. Equality and hashing use only Cgi, so two infos with the same CGI
 * compare equal.
 */
using Android.Telephony;
using Android.OS;
using System;
using CDRLib.Shared;

namespace Mobile_Tower_CellID_Tracker
{
    public static class CellIdentityGsmEx
    {
        public static int GetMcc(this CellIdentityGsm ci)
        {
            // From API level 28 the string field is parsed, and text that is not a number yields
            // 0.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
            {
                if (int.TryParse(ci.MccString, out int mcc) == false)
                    return 0; // For Invalid Sim

                return mcc;
            }
            else
                return ci.Mcc;
        }

        public static int GetMnc(this CellIdentityGsm ci)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
            {
                if (int.TryParse(ci.MncString, out int mnc) == false)
                    return 0; // For Invalid Sim

                return mnc;
            }
            else
                return ci.Mnc;
        }
    }

    public static class CellIdentityLteEx
    {
        public static int GetMcc(this CellIdentityLte ci)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
            {
                if (int.TryParse(ci.MccString, out int mcc) == false)
                    return 0; // For Invalid Sim

                return mcc;
            }
            else
                return ci.Mcc;
        }

        public static int GetMnc(this CellIdentityLte ci)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
            {
                if (int.TryParse(ci.MncString, out int mnc) == false)
                    return 0; // For Invalid Sim

                return mnc;
            }
            else
                return ci.Mnc;
        }
    }

    public class CellInfoEx : IEquatable<CellInfoEx>
    {
        public int Mcc, Mnc;
        public int Asu;
        public MyNetType MyNetType;
        public string Cgi;

        public CellInfoEx(int mcc, int mnc, int lac, long cid, int asu, MyNetType net)
        {
            Mcc = mcc;
            Mnc = mnc;
            Asu = asu;
            MyNetType = net;

            // Each operator formatter returns an empty string for network types it has no format
            // for, so those cells get the generic form below.
            if (NetworkManager.TryGetValueFromMccMnc(mcc, mnc, out var network))
            {
                if (network.Operator == Operator.Airtel)
                    Cgi = GetCgi.Airtel(mcc, mnc, lac, cid, net);
                else if (network.Operator == Operator.Jio)
                    Cgi = GetCgi.Jio(mcc, mnc, cid, net);
                else if (network.Operator == Operator.Idea || network.Operator == Operator.Vodafone)
                    Cgi = GetCgi.IdeaVodafone(mcc, mnc, lac, cid, net);
            }

            // A 5G cell keeps an empty Cgi when no operator format applied; ActivityTrack shows
            // that as unsupported.
            if (string.IsNullOrEmpty(Cgi) && net != MyNetType._5G)
            {
                // 2G and 3G ids keep only their low 16 bits; for example 0x12345 (74565) becomes
                // 0x2345 (9029).
                if (net == MyNetType._2G || net == MyNetType._3G)
                    cid &= 0xFFFF;

                Cgi = $"{mcc}-{mnc}-{lac}-{cid}";
            }
        }

        public override string ToString()
        {
            return Cgi;
        }

        public bool Equals(CellInfoEx other)
        {
            return Cgi == other.Cgi;
        }

        public override bool Equals(object obj)
        {
            return obj is CellInfoEx other && Equals(other);
        }

        public override int GetHashCode()
        {
            // A null Cgi hashes to 0, which agrees with Equals treating two null Cgis as equal.
            return Cgi?.GetHashCode() ?? 0;
        }
    }

    public static class GetCgi
    {
        public static string Airtel(
            int mcc, int mnc, int lac, long cid, MyNetType net)
        {
            if (net == MyNetType._5G)
                return $"{mcc}-{mnc}-{lac}-{cid}";
            else
                return "";
        }

        public static string Jio(
            int mcc, int mnc, long cid, MyNetType net)
        {
            // The id is written in uppercase hex padded to 7 digits for 4G and 9 for 5G, right
            // after mcc and mnc; mcc 405, mnc 861, cid 255 on 4G gives "40586100000FF".
            if (net == MyNetType._4G)
                return $"{mcc}{mnc}{cid:X7}";
            else if (net == MyNetType._5G)
                return $"{mcc}{mnc}{cid:X9}";
            else
                return "";
        }

        public static string IdeaVodafone(
            int mcc, int mnc, int lac, long cid, MyNetType net)
        {
            if (net == MyNetType._4G)
            {
                // The 4G id is split into everything above the low byte and the low byte, printed
                // as two decimals side by side: 74565 gives 291 and 69, so the last field reads
                // "29169".
                long h = cid >> 8;
                long l = cid & 0xFF;

                return $"{mcc}-{mnc}-{lac}-{h}{l}";
            }
            else if (net == MyNetType._5G)
            {
                return $"{mcc}-{mnc}-{lac}-{cid}";
            }
            else
                return "";
        }
    }
}
