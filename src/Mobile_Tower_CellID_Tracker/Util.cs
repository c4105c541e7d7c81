/*
 * Reads the phone's current cells from Android telephony and turns them into CellInfoEx records,
 * split into registered cells and, when asked, unregistered neighbors. Both GetCellInfos overloads
 * go through one core routine. It first checks the SIM, then maps each GSM, WCDMA, LTE or NR cell
 * to country code, network code, area code, cell id, ASU signal and generation. It drops cells
 * whose area or id is zero or a max-value sentinel. SpotInfo bundles one such reading with the
 * time it was taken. The remaining helpers serve the UI: HTML spacing and parsing, CSV file names
 * keyed on the first spot's operator, and writing content to a picked document.
 */
using Android.OS;
using Android.Telephony;
using CDRLib.Shared;
using Mobile_Tower_Cell_ID_Info;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Mobile_Tower_CellID_Tracker
{
	/// <summary>
	/// One snapshot of registered cell plus neighbors, where DateTime is the local time at
	/// construction.
	/// </summary>
	public class SpotInfo
	{
		public readonly CellInfoEx Main;
		public readonly List<CellInfoEx> Neighbors;
		public readonly DateTime DateTime = DateTime.Now;

        public SpotInfo(CellInfoEx main, List<CellInfoEx> neighbors)
        {
			Main = main;
			Neighbors = neighbors;
		}
    }
	internal static class Util
    {
		/// <summary>
		/// Registered cells only, so the neighbors list is never allocated and its out value is
		/// discarded.
		/// </summary>
		public static bool GetCellInfos(out List<CellInfoEx> main) => GetCellInfos_Core(out main, out _, false);

		public static bool GetCellInfos(out List<CellInfoEx> main, out List<CellInfoEx> neighbors) => GetCellInfos_Core(out main, out neighbors, true);

		/// <summary>
		/// Returns true only when at least one registered cell survived the filters. main is always
		/// a fresh list, and neighbors is null unless requested, even on an early false.
		/// </summary>
		private static bool GetCellInfos_Core(out List<CellInfoEx> main, out List<CellInfoEx> neighbors, bool getNeighbors)
		{
			main = new List<CellInfoEx>();
			neighbors = getNeighbors ? new List<CellInfoEx>() : null;
			// A SIM that isn't ready or an empty operator returns false with empty lists. A null
			// context is fine here because showError is false.
			if (!IsSimReady(null, false))
			{
				return false;
			}

			// A null result is handled the same as an empty list: no cells, so the method returns
			// false.
			var cellInfos = Global.GetAllCellInfo();
			if (cellInfos != null)
			{
				for (int i = 0; i < cellInfos.Count; i++)
				{
					int mcc, mnc, lac;
					long cid;
					int signal;
					MyNetType type;

					var cellInfo = cellInfos[i];
					// LTE's tracking area code and cell identity fill the same lac and cid slots
					// that GSM and WCDMA use.
					if (cellInfo is CellInfoGsm cellInfoGsm)
					{
						var cellIdentityGsm = cellInfoGsm.CellIdentity;
						mcc = cellIdentityGsm.GetMcc();
						mnc = cellIdentityGsm.GetMnc();
						lac = cellIdentityGsm.Lac;
						cid = cellIdentityGsm.Cid;
						signal = cellInfoGsm.CellSignalStrength.AsuLevel;
						type = MyNetType._2G;
					}
					else if (cellInfo is CellInfoWcdma cellInfoWcdma)
					{
						var cellIdentityWcdma = cellInfoWcdma.CellIdentity;
						mcc = cellIdentityWcdma.GetMcc();
						mnc = cellIdentityWcdma.GetMnc();
						lac = cellIdentityWcdma.Lac;
						cid = cellIdentityWcdma.Cid;
						signal = cellInfoWcdma.CellSignalStrength.AsuLevel;
						type = MyNetType._3G;
					}
					else if (cellInfo is CellInfoLte cellInfoLte)
					{
						var cellIdentityLte = cellInfoLte.CellIdentity;
						mcc = cellIdentityLte.GetMcc();
						mnc = cellIdentityLte.GetMnc();
						lac = cellIdentityLte.Tac;
						cid = cellIdentityLte.Ci;
						signal = cellInfoLte.CellSignalStrength.AsuLevel;
						type = MyNetType._4G;
					}
					else if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
					{
						if (!(cellInfo is CellInfoNr cellInfoNr))
						{
							continue;
						}

						// NR reports MCC and MNC as strings, and a null or non-numeric string
						// becomes 0. Nci is a long, which is why cid is long.
						var cellIdentityNr = (CellIdentityNr)cellInfoNr.CellIdentity;
						mcc = int.TryParse(cellIdentityNr.MccString, out var nrMcc) ? nrMcc : 0;
						mnc = int.TryParse(cellIdentityNr.MncString, out var nrMnc) ? nrMnc : 0;
						lac = cellIdentityNr.Tac;
						cid = cellIdentityNr.Nci;
						signal = cellInfoNr.CellSignalStrength.AsuLevel;
						type = MyNetType._5G;
					}
					else
                    {
						continue;
					}

					// Cells with area or id equal to 0 or a max-value sentinel are skipped. For
					// example, an LTE cell reporting Tac 65535 or Ci int.MaxValue never reaches
					// either list.
					if (lac == 0 || lac == ushort.MaxValue || lac == int.MaxValue)
					{
						continue;
					}
					if (cid == 0 || cid == ushort.MaxValue || cid == long.MaxValue || cid == int.MaxValue)
					{
						continue;
					}

					// Unregistered cells are kept only when neighbors was requested, because
					// neighbors is null otherwise.
					if (cellInfo.IsRegistered)
					{
						main.Add(new CellInfoEx(mcc, mnc, lac, cid, signal, type));
					}
					else if (getNeighbors)
					{
						neighbors.Add(new CellInfoEx(mcc, mnc, lac, cid, signal, type));
					}
				}
			}

			return main.Count > 0;
		}

		/// <summary>
		/// Strips the leading underscore, so _4G becomes "4G", and Unknown becomes an empty string.
		/// </summary>
		public static string GetMyNetTypeString(MyNetType type) => type == MyNetType.Unknown ? "" : type.ToString().Substring(1);

		/// <summary>
		/// Any exception while reading telephony state counts as not ready. The context is used
		/// only when showError is true.
		/// </summary>
		public static bool IsSimReady(Android.Content.Context context, bool showError)
		{
			try
			{
				if (Global.TM.SimState == SimState.Ready &&
					!string.IsNullOrEmpty(Global.TM.NetworkOperator))
				{
					return true;
				}
			}
			catch
			{
			}

			if (showError)
			{
				MessageTools.ShowToastLong(context, "No Network.");
			}

			return false;
		}

        /// <summary>
        /// Repeats the HTML non-breaking-space entity count times, with capacity sized at six
        /// characters each. For example, 2 gives "&amp;nbsp;&amp;nbsp;" and 0 gives "".
        /// </summary>
        public static string GetSpaces(int count)
        {
            var sb = new StringBuilder(count * 6);
            for (var i = 0; i < count; i++)
            {
                sb.Append("&nbsp;");
            }
            return sb.ToString();
        }

		/// <summary>
		/// Produces "prefix - operator - stamp.csv", or "prefix - stamp.csv" when no operator is
		/// found. The invariant culture and dotted time keep the stamp's digits and separators
		/// fixed.
		/// </summary>
		public static string GetFileName(List<SpotInfo> spotInfos, string prefix)
        {
			var df = DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss", CultureInfo.InvariantCulture);

			if (TryGetOperator(spotInfos, out var @operator))
            {
				return $"{prefix} - {@operator} - {df}.csv";
			}

			return $"{prefix} - {df}.csv";
		}

		/// <summary>
		/// Only the first spot's main cell is consulted. An empty list or an unknown MCC/MNC pair
		/// yields false and an empty string.
		/// </summary>
		private static bool TryGetOperator(List<SpotInfo> spotInfos, out string @operator)
        {
			if (spotInfos.Count > 0 && NetworkManager.TryGetValueFromMccMnc(spotInfos[0].Main.Mcc, spotInfos[0].Main.Mnc, out var cellTowerInfo))
            {
				@operator = Operator.Name(cellTowerInfo.Operator);
				return true;
            }

			@operator = "";
			return false;
		}

		public static Android.Text.ISpanned GetHtml(string s)
        {
			// From Android N, FromHtml takes a mode flag, and legacy mode keeps the older
			// single-argument overload's parsing.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
			{
				return Android.Text.Html.FromHtml(s, Android.Text.FromHtmlOptions.ModeLegacy);
			}
			else
			{
				return Android.Text.Html.FromHtml(s);
			}
        }

		/// <summary>
		/// Called after the document picker: on Result.Ok writes content to the picked document
		/// and says so; a cancelled pick writes nothing, and a failed write is shown in a dialog.
		/// </summary>
		public static void SaveFile(Android.App.Activity activity, Android.App.Result resultCode, Android.Content.Intent data, string content, string fileName)
		{
			if (resultCode != Android.App.Result.Ok)
			{
				return;
			}

			try
			{
				// Disposing the writer flushes and closes the content-resolver stream before the
				// success toast. Failures to open or write go to the dialog.
				using (var writer = new System.IO.StreamWriter(activity.ContentResolver.OpenOutputStream(data.Data)))
				{
					writer.Write(content);
				}
				MessageTools.ShowToastLong(activity, $"Saved '{fileName}'.");
			}
			catch (Exception ex)
			{
				MessageTools.ShowInfo(activity, $"Unable to save '{fileName}'. {ex.Message}");
			}
		}
	}
}
