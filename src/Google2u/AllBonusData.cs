/*
 * Turns raw spreadsheet cells for each bonus into typed fields and keeps the parsed rows in a list
 * that callers look up by a fixed row name or enum value. AddRowGeneric hands a list of cell
 * strings to the AllBonusDataRow constructor, which parses each column with invariant culture and
 * logs any cell it cannot read, leaving that field at its default. Lookups turn a rowIds value, or
 * its name, into a position in Rows, so rows must be added in rowIds order. Clear empties the
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	/* Row: LeapZone, MultiplierZone, SlowDownZone, DestructableWholeZone, LockedPlatform, PushPlatform */
	[System.Serializable]
	public class AllBonusDataRow : IGoogle2uRow
	{
		/// <summary>
		/// Each field holds one parsed column, in the order GetStringDataByIndex uses; a number or
		/// bool cell that fails to parse leaves 0 or false.
		/// </summary>
		public int _BonusID;
		public string _BonusName;
		public bool _IsUpgradable;
		public float _BonusValue;
		/// <summary>
		/// _BonusTime and _UpgradePrice hold one entry per non-empty ';'-separated part of their
		/// cell.
		/// </summary>
		public List<int> _BonusTime;
		public List<int> _UpgradePrice;
		public Color32 _StartBackColor;
		public Color32 _EndBackColor;
		public string _Description;
		
		/// <summary>
		/// Parses every column on its own, so one bad cell does not stop the rest from being read.
		/// </summary>
		public AllBonusDataRow(string __ID, string __BonusID, string __BonusName, string __IsUpgradable, string __BonusValue, string __BonusTime, string __UpgradePrice, string __StartBackColor, string __EndBackColor, string __Description)
		{
			// The lists are created before parsing, so an empty cell still yields an empty list
			// rather than null.
			_BonusTime = new List<int>();
			_UpgradePrice = new List<int>();
			int _parsedint;
			// NumberStyles.Any with invariant culture accepts surrounding spaces and group
			// separators, so "1,000" gives 1000 whatever the device locale.
			if(int.TryParse(__BonusID, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_BonusID = _parsedint;
			else
				Debug.LogError("Failed To Convert _BonusID string: " + __BonusID + " to int");
			
			
			_BonusName = __BonusName.Trim();

			bool _parsedbool;
			// bool.TryParse accepts "true" or "false" in any letter case; "1" or "yes" fails, is
			// logged and leaves false.
			if(bool.TryParse(__IsUpgradable, out _parsedbool))
				_IsUpgradable = _parsedbool;
			else
				Debug.LogError("Failed To Convert _IsUpgradable string: " + __IsUpgradable + " to bool");

			float _parsedfloat;
			// Invariant culture makes '.' the decimal point: "1.5" gives 1.5, while "1,5" reads
			// ',' as a group separator and gives 15.
			if(float.TryParse(__BonusValue, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedfloat))
				_BonusValue = _parsedfloat;
			else
				Debug.LogError("Failed To Convert _BonusValue string: " + __BonusValue + " to float");

			int _parsedTimePart;
			// RemoveEmptyEntries drops blank parts, so "5;10;;15" yields 5, 10, 15 and a trailing
			// ';' adds nothing.
			string[] _parsedTime = __BonusTime.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < _parsedTime.Length; i++) {
				if(int.TryParse(_parsedTime[i], NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedTimePart))
					this._BonusTime.Add(_parsedTimePart);
				else
				{
					// A part that is present but unreadable is stored as 0 instead of skipped, so
					// each value keeps its position: "5;x;15" gives 5, 0, 15.
					this._BonusTime.Add(0);
					Debug.LogError("Failed To Convert _BonusTime string: " + _parsedTime[i] + " to int");
				}
			}
			
			int _parsedPricePart;
			string[] _parsedPrice = __UpgradePrice.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < _parsedPrice.Length; i++) {
				if(int.TryParse(_parsedPrice[i], NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedPricePart))
					this._UpgradePrice.Add(_parsedPricePart);
				else
				{
					this._UpgradePrice.Add(0);
					Debug.LogError("Failed To Convert _UpgradePrice string: " + _parsedPrice[i] + " to int");
				}
			}
			

			// Empty parts are kept here, so "255||0" has three parts and the blank middle one
			// fails to parse.
			string[] _StartBackColor_parse = __StartBackColor.Split("|".ToCharArray());
			// A wrong part count is only logged; parsing continues with whatever parts exist.
			if (_StartBackColor_parse.Length != 3 && _StartBackColor_parse.Length != 4)
				Debug.LogError("Incorrect number of parameters for Color32 in " + __StartBackColor);
			
			// The buffer always has at least three slots so r, g and b can be read: "10|20" leaves
			// b at 0, and five parts fill five slots of which only the first three are used.
			byte[] _StartBackColor_outputValues = new byte[System.Math.Max(_StartBackColor_parse.Length, 3)];
			for (int i=0;i<_StartBackColor_parse.Length;i++) {
				byte _ParsedSBColor;
				// Each component must fit in a byte: "300" or "-1" fails, is logged and leaves
				// that slot at 0.
				if(byte.TryParse(_StartBackColor_parse[i], NumberStyles.Any, CultureInfo.InvariantCulture, out _ParsedSBColor))
				{
					_StartBackColor_outputValues[i] = _ParsedSBColor;
				}
				else
				{
					Debug.LogError("Error parsing " + __StartBackColor + " Component: " + _StartBackColor_parse[i] + " parameter " + i + " of variable _StartBackColor");
				}
			}
			
			_StartBackColor.r = _StartBackColor_outputValues[0];
			_StartBackColor.g = _StartBackColor_outputValues[1];
			_StartBackColor.b = _StartBackColor_outputValues[2];
			
			// Alpha is set only for exactly four parts; with three, a keeps the struct field's
			// default of 0.
			if (_StartBackColor_parse.Length == 4)
				_StartBackColor.a = _StartBackColor_outputValues[3];
			


			string[] _EndBackColor_parse = __EndBackColor.Split("|".ToCharArray());
			if (_EndBackColor_parse.Length != 3 && _EndBackColor_parse.Length != 4)
				Debug.LogError("Incorrect number of parameters for Color32 in " + __EndBackColor);
			
			byte[] _EndBackColor_outputValues = new byte[System.Math.Max(_EndBackColor_parse.Length, 3)];
			for (int i=0;i<_EndBackColor_parse.Length;i++) {
				byte _ParsedEBColor;
				if(byte.TryParse(_EndBackColor_parse[i], NumberStyles.Any, CultureInfo.InvariantCulture, out _ParsedEBColor))
				{
					_EndBackColor_outputValues[i] = _ParsedEBColor;
				}
				else
				{
					Debug.LogError("Error parsing " + __EndBackColor + " Component: " + _EndBackColor_parse[i] + " parameter " + i + " of variable _EndBackColor");
				}
			}
			
			_EndBackColor.r = _EndBackColor_outputValues[0];
			_EndBackColor.g = _EndBackColor_outputValues[1];
			_EndBackColor.b = _EndBackColor_outputValues[2];
			
			if (_EndBackColor_parse.Length == 4)
				_EndBackColor.a = _EndBackColor_outputValues[3];
			
			
			_Description = __Description.Trim();

		}

		/// <summary>
		/// Reports nine columns, one per stored field, matching the indexes GetStringDataByIndex
		/// answers.
		/// </summary>
		public int Length
		{
		get 
			{ 
				return 9;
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
		/// Maps 0 to 8 to the fields in declaration order; any other index returns an empty string
		/// instead of throwing.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;

			switch(index) {
			case 0:
				ret = ((_BonusID).ToString());
			break;
			case 1:
				ret = ((_BonusName).ToString());
			break;
			case 2:
				ret = ((_IsUpgradable).ToString());
			break;
			case 3:
				ret = ((_BonusValue).ToString());
			break;
			case 4:
				ret = ((_BonusTime).ToString());
			break;
			case 5:
				ret = ((_UpgradePrice).ToString());
			break;
			case 6:
				ret = ((_StartBackColor).ToString());
			break;
			case 7:
				ret = ((_EndBackColor).ToString());
			break;
			case 8:
				ret = ((_Description).ToString());
			break;
			}
			return ret;
		}

		/// <summary>
		/// Matches the exact field name including its leading underscore, such as "_BonusName"; the
		/// match is case-sensitive and an unknown name returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string ret = string.Empty;

			switch(colID) {
			case "_BonusID":
				ret = ((_BonusID).ToString());
			break;
			case "_BonusName":
				ret = ((_BonusName).ToString());
			break;
			case "_IsUpgradable":
				ret = ((_IsUpgradable).ToString());
			break;
			case "_BonusValue":
				ret = ((_BonusValue).ToString());
			break;
			case "_BonusTime":
				ret = ((_BonusTime).ToString());
			break;
			case "_UpgradePrice":
				ret = ((_UpgradePrice).ToString());
			break;
			case "_StartBackColor":
				ret = ((_StartBackColor).ToString());
			break;
			case "_EndBackColor":
				ret = ((_EndBackColor).ToString());
			break;
			case "_Description":
				ret = ((_Description).ToString());
			break;
			}
			return ret;
		}

		/// <summary>
		/// Joins every field as "{name : value} " in column order into a single line.
		/// </summary>
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{" + "_BonusID" + " : " + ((_BonusID).ToString()) + "} ";
			ret += "{" + "_BonusName" + " : " + ((_BonusName).ToString()) + "} ";
			ret += "{" + "_IsUpgradable" + " : " + ((_IsUpgradable).ToString()) + "} ";
			ret += "{" + "_BonusValue" + " : " + ((_BonusValue).ToString()) + "} ";
			ret += "{" + "_BonusTime" + " : " + ((_BonusTime).ToString()) + "} ";
			ret += "{" + "_UpgradePrice" + " : " + ((_UpgradePrice).ToString()) + "} ";
			ret += "{" + "_StartBackColor" + " : " + ((_StartBackColor).ToString()) + "} ";
			ret += "{" + "_EndBackColor" + " : " + ((_EndBackColor).ToString()) + "} ";
			ret += "{" + "_Description" + " : " + ((_Description).ToString()) + "} ";
			return ret;
		}
	}


	/// <summary>
	/// The rowIds values double as positions in Rows, so the sheet's row order must match the enum.
	/// </summary>
	public class AllBonusData : Google2uComponentBase, IGoogle2uDB
	{
		public string[] rowNames = new string[]{"LeapZone","MultiplierZone","SlowDownZone","DestructableWholeZone","LockedPlatform","PushPlatform"};

		public List<AllBonusDataRow> Rows = new List<AllBonusDataRow>();
		/// <summary>
		/// Needs at least ten cells; fewer makes the list indexer throw
		/// ArgumentOutOfRangeException. Rows are appended, so call order fixes each row's index.
		/// </summary>
		public override void AddRowGeneric( List<string> input)
		{
			Rows.Add(new AllBonusDataRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9]));
		}
		
		public override void Clear()
		{
			Rows.Clear();
		}
		
		
		
		/// <summary>
		/// Each value is its row's index in Rows, e.g. SlowDownZone = 2 reads Rows[2].
		/// </summary>
		public enum rowIds : int
		{
			LeapZone = 0,
			MultiplierZone = 1,
			SlowDownZone = 2,
			DestructableWholeZone = 3,
			LockedPlatform = 4,
			PushPlatform = 5
		}

		/// <summary>
		/// Enum.Parse is case-sensitive here, so "leapzone" throws ArgumentException, which is
		/// logged and null returned. An index past Rows.Count throws ArgumentOutOfRangeException, a
		/// subclass of ArgumentException, and is handled the same way.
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
		/// Casts the enum straight to a list index, so Rows must already hold at least
		/// (int)in_RowID + 1 rows.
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
		/// Same lookup as GetGenRow(rowIds) but returns the concrete row type, so fields can be
		/// read without a cast.
		/// </summary>
		public AllBonusDataRow GetRow(rowIds in_RowID)
		{
			AllBonusDataRow ret = null;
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
		/// Typed form of GetGenRow(string): "PushPlatform" parses to 5 and returns Rows[5]; an
		/// unknown name logs and returns null.
		/// </summary>
		public AllBonusDataRow GetRow(string in_RowString)
		{
			AllBonusDataRow ret = null;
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
