/*
 * Turns a cell's MCC, MNC, LAC and cell ID into one identity string, Cgi, and uses it as the
 * cell's whole identity. The constructor looks up the operator for the MCC/MNC pair, picks a
 * format string, then formats all values into Cgi; ToString, Equals and GetHashCode all compare or
 * return only Cgi.
 */
using System;
using System.Collections.Generic;

using CDRLib.Shared;

namespace Mobile_Tower_CellID_Tracker
{
	public class CellInfo : IEquatable<CellInfo>
	{
		public readonly int Mcc;
		public readonly int Mnc;
		public readonly string Cgi;
		public readonly int Asu;

		public readonly MyNetType MyNetType;

		/// <summary>
		/// Maps lookup keys to format strings; argument 3 is the cell ID, and 4 and 5 are its upper
		/// bits and low byte.
		/// </summary>
		static Dictionary<int, string> Dict = new Dictionary<int, string>
			{
				{ OperatorKey(Operator.Jio), "{0}{1}{3:X7}" },
				{ OperatorTypeKey(Operator.Idea, MyNetType._4G), "{0}-{1}-{2}-{4}{5}" },
				{ OperatorTypeKey(Operator.Vodafone, MyNetType._4G), "{0}-{1}-{2}-{4}{5}" },
			};
		static int OperatorKey(int @operator) => @operator * 10;
		static int OperatorTypeKey(int @operator, MyNetType type) => @operator * 10 + (int)type;
		public CellInfo(int mcc, int mnc, int lac, int cid, int asu, MyNetType net)
		{
			Mcc = mcc;
			Mnc = mnc;
			Asu = asu;
			MyNetType = net;

			int cell4_hi;
			int cell4_lo;

			bool isvalid = NetworkManager.TryGetValueFromMccMnc(mcc, mnc, out var network);
			// The && binds first, so a 4G cell is split even when no operator is found; for
			// example cid 300 gives hi 1 and lo 44.
			if (isvalid && network.Operator == Operator.Jio || net == MyNetType._4G)
			{
				cell4_hi = cid >> 8;
				cell4_lo = cid & 0xFF;
			}
			else
			{
				cell4_hi = 0;
				cell4_lo = 0;
				// Other cells keep only the low 16 bits of the ID, so 0x12345 becomes 0x2345.
				cid &= 0xFFFF;
			}

			string fmt = "{0}-{1}-{2}-{3}";
			if(isvalid)
			{
				// The operator-only key is checked first, so Jio uses its format whatever the
				// network type.
				if(Dict.TryGetValue(OperatorKey(network.Operator), out var val))
				{
					fmt = val;
				}
				else if (Dict.TryGetValue(OperatorTypeKey(network.Operator, net), out val))
				{
					fmt = val;
				}
			}

			Cgi = string.Format(fmt, mcc, mnc, lac, cid, cell4_hi, cell4_lo);
		}
		public override string ToString()
		{
			return Cgi;
		}

		public bool Equals(CellInfo other)
		{
			// Two cells are equal when their Cgi strings match, even if Asu or other fields
			// differ.
			return other != null && Cgi == other.Cgi;
		}

		public override bool Equals(object obj)
		{
			return (obj is CellInfo info) && Equals(info);
		}

		public override int GetHashCode()
		{
			return Cgi.GetHashCode();
		}
	}
}
