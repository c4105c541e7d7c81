/*
 * Holds shared static state for cell lookups: the TelephonyManager, the executor and a delegate
 * for fetching cell info, plus timing and colour constants.
 */
using System;
using System.Collections.Generic;
using Android.Telephony;
using Android.Graphics;
using Java.Util.Concurrent;

namespace Mobile_Tower_CellID_Tracker
{
    static class Global
    {
        public static TelephonyManager TM;
        public static IExecutor MainExecutor;
        public static Func<IList<Android.Telephony.CellInfo>> GetAllCellInfo;

        public static IList<Android.Telephony.CellInfo> Default() => TM.AllCellInfo;
        /// <summary>
        /// Requests a fresh update through MainExecutor but returns the list stored by the last
        /// callback that ran, which is null until one has.
        /// </summary>
        public static IList<Android.Telephony.CellInfo> QAndAbove()
        {
            TM.RequestCellInfoUpdate(MainExecutor, new MyCellInfoCallback());
            return MyCellInfoCallback.AllCellInfo;
        }

        /// <summary>
        /// Milliseconds, used directly as a Thread.Sleep argument.
        /// </summary>
        public const int Second = 1000;

        public static Color
            BlueColor = new Color(10, 72, 136),
            DefaultColor = new Color(163, 224, 255);

        //#A3E0FF

        public const string
            DataColor = "#FFFFFF",
            LabelColor = "#000000";

        public static string ApplicationFolder = "";
    }

    public class MyCellInfoCallback : TelephonyManager.CellInfoCallback
    {
        /// <summary>
        /// Static so QAndAbove can read what any callback instance stored.
        /// </summary>
        public static IList<Android.Telephony.CellInfo> AllCellInfo;

        public override void OnCellInfo(IList<Android.Telephony.CellInfo> info)
        {
            AllCellInfo = info;
        }
    }
}
