/*
 * Parses the daily bonus table from spreadsheet cells into one row object per day and keeps them
 * in a list indexed by the rowIds enum. AddRowGeneric passes raw cells to the AllDailyBonusDataRow
 * constructor, which reads every column as an int with invariant culture and logs failures,
 * leaving that field 0. dailyBonus_1 through dailyBonus_5 map to indexes 0 to 4, so rows must be
 * added in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	/* Row: dailyBonus_1, dailyBonus_2, dailyBonus_3, dailyBonus_4, dailyBonus_5 */
	[System.Serializable]
	public class AllDailyBonusDataRow : IGoogle2uRow
	{
		/// <summary>
		/// Each field is an int read from its own column; a blank or non-numeric cell leaves 0.
		/// </summary>
		public int _Day;
		public int _CrystalValue;
		public int _RhythmValue;
		public int _Skin;
		public int _Track;
		
		/// <summary>
		/// Parses the five numeric columns independently, so one bad cell does not stop the rest.
		/// </summary>
		public AllDailyBonusDataRow(string __ID, string __Day, string __CrystalValue, string __RhythmValue, string __Skin, string __Track)
		{
			int _parsedint;
			// Invariant culture keeps parsing the same on every device locale; " 7 " with spaces
			// still gives 7.
			if(int.TryParse(__Day, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_Day = _parsedint;
			else
				Debug.LogError("Failed To Convert _Day string: " + __Day + " to int");


			if(int.TryParse(__CrystalValue, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_CrystalValue = _parsedint;
			else
				Debug.LogError("Failed To Convert _CrystalValue string: " + __CrystalValue + " to int");


			if(int.TryParse(__RhythmValue, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_RhythmValue = _parsedint;
			else
				Debug.LogError("Failed To Convert _RhythmValue string: " + __RhythmValue + " to int");


			if(int.TryParse(__Skin, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_Skin = _parsedint;
			else
				Debug.LogError("Failed To Convert _Skin string: " + __Skin + " to int");


			if(int.TryParse(__Track, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_Track = _parsedint;
			else
				Debug.LogError("Failed To Convert _Track string: " + __Track + " to int");
		}

		/// <summary>
		/// Five columns, indexed 0 to 4 in declaration order.
		/// </summary>
		public int Length
		{
		get 
			{ 
				return 5;
			}
		}
		public string this[int i]
		{
			get
			{ 
				return GetStringDataByIndex(i); 
			}
		}
		/// <summary>
		/// Column index to text; anything outside 0 to 4 gives an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;
			switch(index) {
			case 0:
				ret = ((_Day).ToString());
			break;
			case 1:
				ret = ((_CrystalValue).ToString());
			break;
			case 2:
				ret = ((_RhythmValue).ToString());
			break;
			case 3:
				ret = ((_Skin).ToString());
			break;
			case 4:
				ret = ((_Track).ToString());
			break;
			}
			return ret;
		}

		/// <summary>
		/// Needs the exact underscored field name, e.g. "_CrystalValue"; no match returns an empty
		/// string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			switch(colID) {
			case "_Day":
				ret = ((_Day).ToString());
			break;
			case "_CrystalValue":
				ret = ((_CrystalValue).ToString());
			break;
			case "_RhythmValue":
				ret = ((_RhythmValue).ToString());
			break;
			case "_Skin":
				ret = ((_Skin).ToString());
			break;
			case "_Track":
				ret = ((_Track).ToString());
			break;
			}
			return ret;
		}

		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{" + "_Day" + " : " + ((_Day).ToString()) + "} ";
			ret += "{" + "_CrystalValue" + " : " + ((_CrystalValue).ToString()) + "} ";
			ret += "{" + "_RhythmValue" + " : " + ((_RhythmValue).ToString()) + "} ";
			ret += "{" + "_Skin" + " : " + ((_Skin).ToString()) + "} ";
			ret += "{" + "_Track" + " : " + ((_Track).ToString()) + "} ";
			return ret;
		}
	}

	/// <summary>
	/// Each rowIds value doubles as a position in Rows.
	/// </summary>
	public class AllDailyBonusData : Google2uComponentBase, IGoogle2uDB
	{
		public string[] rowNames = new string[]{"dailyBonus_1","dailyBonus_2","dailyBonus_3","dailyBonus_4","dailyBonus_5"};

		public List<AllDailyBonusDataRow> Rows = new List<AllDailyBonusDataRow>();
		/// <summary>
		/// Input needs six cells, ID first then the five columns; appends, so the fourth call
		/// becomes Rows[3].
		/// </summary>
		public override void AddRowGeneric( List<string> input)
		{
			Rows.Add(new AllDailyBonusDataRow(input[0], input[1], input[2], input[3], input[4], input[5]));
		}
		
		public override void Clear()
		{
			Rows.Clear();
		}
		
		
		
		/// <summary>
		/// dailyBonus_1 = 0, so the row name's number is one more than its index.
		/// </summary>
		public enum rowIds : int
		{
			dailyBonus_1 = 0,
			dailyBonus_2 = 1,
			dailyBonus_3 = 2,
			dailyBonus_4 = 3,
			dailyBonus_5 = 4
		}

		/// <summary>
		/// "dailyBonus_3" parses to 2 and returns Rows[2]; an unknown name is caught, logged and
		/// gives null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow ret = null;
			try
			{
				ret = Rows[(int)Enum.Parse(typeof (rowIds), in_RowString)];
			}
			catch(System.ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return ret;
		}
		
		/// <summary>
		/// Uses the enum as a list index, so Rows must already contain that many rows.
		/// </summary>
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow ret = null;
			try
			{
				ret = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException _snfe)
			{
				Debug.LogError(in_RowID + " not found: " + _snfe.Message);
			}
			return ret;
		}
		
		/// <summary>
		/// Typed form of GetGenRow(rowIds) returning the concrete daily bonus row.
		/// </summary>
		public AllDailyBonusDataRow GetRow(rowIds in_RowID)
		{
			AllDailyBonusDataRow ret = null;
			try
			{
				ret = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException _snfe)
			{
				Debug.LogError(in_RowID + " not found: " + _snfe.Message);
			}
			return ret;
		}

		/// <summary>
		/// Typed form of GetGenRow(string); an unparsable name logs and returns null.
		/// </summary>
		public AllDailyBonusDataRow GetRow(string in_RowString)
		{
			AllDailyBonusDataRow ret = null;
			try
			{
				ret = Rows[(int)Enum.Parse(typeof (rowIds), in_RowString)];
			}
			catch(System.ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return ret;
		}
	}
}
