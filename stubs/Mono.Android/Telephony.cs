// A stand-in for the Android platform: the telephony and location services and the executor
// type. The radio reports what was set on the phone (StandIn.Phone.Cells), nothing canned.
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Util.Concurrent;
using StandIn;

namespace Android.Telephony
{
    public enum SimState
    {
        Unknown = 0,
        Absent = 1,
        Ready = 5
    }

    public class TelephonyManager
    {
        public SimState SimState => Phone.SimState;

        /// <summary>The first registered cell's MCC and MNC; "" without one.</summary>
        public string NetworkOperator =>
            Phone.Cells.Where(c => c.IsRegistered).Select(c => c.Identity.MccString + c.Identity.MncString).FirstOrDefault() ?? "";

        /// <summary>A new list of what the radio reports now.</summary>
        public IList<CellInfo> AllCellInfo => new List<CellInfo>(Phone.Cells);

        /// <summary>Hands the callback the current list through the executor.</summary>
        public void RequestCellInfoUpdate(IExecutor executor, CellInfoCallback callback)
        {
            var cells = AllCellInfo;
            executor.Execute(() => callback.OnCellInfo(cells));
        }

        public abstract class CellInfoCallback
        {
            public abstract void OnCellInfo(IList<CellInfo> cellInfo);
        }
    }

    public abstract class CellInfo
    {
        internal CellIdentity Identity;

        public bool IsRegistered { get; internal set; }

        public CellSignalStrength CellSignalStrength { get; internal set; }
    }

    public class CellInfoGsm : CellInfo
    {
        public CellIdentityGsm CellIdentity => (CellIdentityGsm)Identity;
    }

    public class CellInfoWcdma : CellInfo
    {
        public CellIdentityWcdma CellIdentity => (CellIdentityWcdma)Identity;
    }

    public class CellInfoLte : CellInfo
    {
        public CellIdentityLte CellIdentity => (CellIdentityLte)Identity;
    }

    public class CellInfoNr : CellInfo
    {
        public CellIdentity CellIdentity => Identity;
    }

    public abstract class CellIdentity
    {
        internal int Area;
        internal long Id;

        public string MccString { get; internal set; }

        public string MncString { get; internal set; }

        public int Mcc => int.Parse(MccString);

        public int Mnc => int.Parse(MncString);
    }

    public class CellIdentityGsm : CellIdentity
    {
        public int Lac => Area;

        public int Cid => (int)Id;
    }

    public class CellIdentityWcdma : CellIdentity
    {
        public int Lac => Area;

        public int Cid => (int)Id;
    }

    public class CellIdentityLte : CellIdentity
    {
        public int Tac => Area;

        public int Ci => (int)Id;
    }

    public class CellIdentityNr : CellIdentity
    {
        public int Tac => Area;

        public long Nci => Id;
    }

    public class CellSignalStrength
    {
        public int AsuLevel { get; internal set; }
    }
}

namespace Android.Locations
{
    public class LocationManager
    {
        public const string GpsProvider = "gps";

        /// <summary>
        /// Only the "gps" provider can report true, unlike Android, where other providers such as
        /// network can also be enabled.
        /// </summary>
        public bool IsProviderEnabled(string provider) => provider == GpsProvider && Phone.GpsOn;
    }
}

namespace Java.Util.Concurrent
{
    public interface IExecutor
    {
        void Execute(Action command);
    }
}
