/*
 * Holds a one-row settings table named settings with four values: two floats and two ints parsed
 * from strings with the invariant culture. AddRowGeneric turns a five-string list into a row.
 * Lookups map the rowIds value or name to a list index, so the settings row must be the first one
 * added. The row exposes its values as strings by position or by field name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
namespace Google2u {
	[Serializable]
	public class AllDodgingArrowDataRow : IGoogle2uRow {
		/// <summary>
		/// Each field keeps 0 when its string fails to parse, because the constructor only logs an
		/// error on failure.
		/// </summary>
		public Single _SliderSpeed;
		public Single _DeadZoneFallSpeed;
		/// <summary>
		/// _SafeZoneWidth and _PlatformSpawnRate are ints, so "2.5" fails and leaves 0, while "2.0"
		/// parses to 2.
		/// </summary>
		public Int32 _SafeZoneWidth;
		public Int32 _PlatformSpawnRate;
		/// <summary>
		/// Arguments arrive in the order AddRowGeneric reads input[0] to input[4], and the fields
		/// are filled from the second through the fifth.
		/// </summary>
		public AllDodgingArrowDataRow (
			string __ID,
			string __SliderSpeed,
			string __DeadZoneFallSpeed,
			string __SafeZoneWidth,
			string __PlatformSpawnRate) {
			Single float_SliderSpeed;
			if (Single.TryParse (__SliderSpeed, NumberStyles.Any, CultureInfo.InvariantCulture, out float_SliderSpeed))
				_SliderSpeed = float_SliderSpeed;
			else
				Debug.LogError ("Failed To Convert _SliderSpeed string: " + __SliderSpeed + " to float");
			Single float_DeadZoneFallSpeed;
			if (Single.TryParse (__DeadZoneFallSpeed, NumberStyles.Any, CultureInfo.InvariantCulture, out float_DeadZoneFallSpeed))
				_DeadZoneFallSpeed = float_DeadZoneFallSpeed;
			else
				Debug.LogError ("Failed To Convert _DeadZoneFallSpeed string: " + __DeadZoneFallSpeed + " to float");
			Int32 int_SafeZoneWidth;
			if (Int32.TryParse (__SafeZoneWidth, NumberStyles.Any, CultureInfo.InvariantCulture, out int_SafeZoneWidth))
				_SafeZoneWidth = int_SafeZoneWidth;
			else
				Debug.LogError ("Failed To Convert _SafeZoneWidth string: " + __SafeZoneWidth + " to int");
			Int32 int_PlatformSpawnRate;
			if (Int32.TryParse (__PlatformSpawnRate, NumberStyles.Any, CultureInfo.InvariantCulture, out int_PlatformSpawnRate))
				_PlatformSpawnRate = int_PlatformSpawnRate;
			else
				Debug.LogError ("Failed To Convert _PlatformSpawnRate string: " + __PlatformSpawnRate + " to int");
		}
		/// <summary>
		/// One per parsed field, matching index cases 0 to 3.
		/// </summary>
		public Int32 Length { get { return 4; } }
		public string this[Int32 i] { get { return GetStringDataByIndex (i); } }
		/// <summary>
		/// Index follows field order, e.g. 2 returns _SafeZoneWidth. Indexes outside 0 to 3 yield
		/// an empty string.
		/// </summary>
		public string GetStringDataByIndex (Int32 index) {
			string return_value = string.Empty;
			switch (index) {
				case 0: return_value = _SliderSpeed.ToString (); break;
				case 1: return_value = _DeadZoneFallSpeed.ToString (); break;
				case 2: return_value = _SafeZoneWidth.ToString (); break;
				case 3: return_value = _PlatformSpawnRate.ToString (); break;
			}
			return return_value;
		}

		/// <summary>
		/// Names must match exactly, underscore and case included. Any other name yields an empty
		/// string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string return_value = string.Empty;
			switch (colID) {
                case "_SliderSpeed": return_value = _SliderSpeed.ToString(); break;
                case "_DeadZoneFallSpeed": return_value = _DeadZoneFallSpeed.ToString(); break;
                case "_SafeZoneWidth": return_value = _SafeZoneWidth.ToString(); break;
                case "_PlatformSpawnRate": return_value = _PlatformSpawnRate.ToString(); break;
			}
			return return_value;
		}
		public override string ToString()
		{
			string return_value = string.Empty;
			return_value += "{_SliderSpeed : " + _SliderSpeed.ToString() + "} ";
			return_value += "{_DeadZoneFallSpeed : " + _DeadZoneFallSpeed.ToString() + "} ";
			return_value += "{_SafeZoneWidth : " + _SafeZoneWidth.ToString() + "} ";
			return_value += "{_PlatformSpawnRate : " + _PlatformSpawnRate.ToString() + "} ";
			return return_value;
		}
	}
	public class AllDodgingArrowData : Google2uComponentBase, IGoogle2uDB {
		/// <summary>
		/// The only member, with value 0, so every successful lookup reads Rows[0].
		/// </summary>
		public enum rowIds { 
			settings 		};
		public string[] rowNames = { "settings" };
		public List<AllDodgingArrowDataRow> Rows = new List<AllDodgingArrowDataRow>();
		/// <summary>
		/// Needs at least five strings. Each call appends, so rows added after the first are not
		/// reached by any rowIds value.
		/// </summary>
		public override void AddRowGeneric(List<string> input) {
			Rows.Add(new AllDodgingArrowDataRow (
			input[0],
			input[1],
			input[2],
			input[3],
			input[4]));
		}
		public override void Clear () {
			Rows.Clear();
		}
		/// <summary>
		/// Parsing "settings" yields index 0. Numeric text such as "1" also parses; when Rows holds
		/// one row, the List indexer throws ArgumentOutOfRangeException. That exception is an
		/// ArgumentException, so it is caught here, logged, and null is returned.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString) {
			IGoogle2uRow RowFound = null;
			try {
				RowFound = Rows[(Int32)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return RowFound;
		}
		public IGoogle2uRow GetGenRow(rowIds in_RowID){
			IGoogle2uRow RowFound = null;
			try {
				RowFound = (Rows[(Int32)in_RowID]);
			}
			catch (KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return RowFound;
		}
		/// <summary>
		/// Typed lookup: it returns AllDodgingArrowDataRow so callers can read the four fields
		/// directly.
		/// </summary>
		public AllDodgingArrowDataRow GetRow(rowIds in_RowID)
		{
			AllDodgingArrowDataRow RowFound = null;
			try
			{
				RowFound = (Rows[(Int32)in_RowID]);
			}
			catch (KeyNotFoundException e)
			{
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return RowFound;
		}
		/// <summary>
		/// Same name parsing and error handling as GetGenRow(string), so check for null before use.
		/// </summary>
		public AllDodgingArrowDataRow GetRow(string in_RowString){
			AllDodgingArrowDataRow RowFound = null;
			try {
				RowFound = Rows[(Int32)Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return RowFound;
		}
	}
}
