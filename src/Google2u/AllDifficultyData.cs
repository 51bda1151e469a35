/*
 * Holds a difficulty table as a list of typed rows, one per level from level_1 to level_30. Each
 * row is built from a list of strings, and the nine strings after the first are parsed with the
 * invariant culture into the row's int and float fields. AddRowGeneric appends rows in call order.
 * Lookups turn a rowIds value or its name into a list index, so the list order must match the enum
 * order. Rows can be read back as strings by column position or by field name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
namespace Google2u {
	[Serializable]
	public class AllDifficultyDataRow : IGoogle2uRow {
		/// <summary>
		/// Stays 0 if its string fails to parse, and the same holds for every field below, because
		/// a failed parse only logs an error.
		/// </summary>
		public Int32 _Difficulty;
		public Single _PlatformStartSizeMultiplier;
		public Single _PlatformEndSizeMultiplier;
		public Single _PlatformStartSpeedMultiplier;
		public Single _PlatformEndSpeedMultiplier;
		public Int32 _RewardType;
		public Int32 _RewardValue;
		public Single _SliderSpeedMultiplier;
		public Single _SliderHitZoneWidthMultiplier;
		/// <summary>
		/// Parameters come in column order, matching input[0] through input[9] in AddRowGeneric.
		/// Each field is parsed on its own, so one bad value logs an error without stopping the
		/// others.
		/// </summary>
		public AllDifficultyDataRow (
			string __ID,
			string __Difficulty,
			string __PlatformStartSizeMultiplier,
			string __PlatformEndSizeMultiplier,
			string __PlatformStartSpeedMultiplier,
			string __PlatformEndSpeedMultiplier,
			string __RewardType,
			string __RewardValue,
			string __SliderSpeedMultiplier,
			string __SliderHitZoneWidthMultiplier) {
			Int32 int_Difficulty;
			// With NumberStyles.Any and the invariant culture, '.' is the decimal separator and
			// ',' is a group separator, so "1,000" gives 1000 on any device. For ints a decimal
			// point is accepted only with a zero fraction: "3.0" gives 3, but "3.5" fails.
			if (Int32.TryParse (__Difficulty, NumberStyles.Any, CultureInfo.InvariantCulture, out int_Difficulty))
				_Difficulty = int_Difficulty;
			else
				Debug.LogError ("Failed To Convert _Difficulty string: " + __Difficulty + " to int");
			Single float_PlatformStartSizeMultiplier;
			// Float parsing also accepts exponents, so "1e-1" gives 0.1.
			if (Single.TryParse (__PlatformStartSizeMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture, out float_PlatformStartSizeMultiplier))
				_PlatformStartSizeMultiplier = float_PlatformStartSizeMultiplier;
			else
				Debug.LogError ("Failed To Convert _PlatformStartSizeMultiplier string: " + __PlatformStartSizeMultiplier + " to float");
			Single float_PlatformEndSizeMultiplier;
			if (Single.TryParse (__PlatformEndSizeMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture, out float_PlatformEndSizeMultiplier))
				_PlatformEndSizeMultiplier = float_PlatformEndSizeMultiplier;
			else
				Debug.LogError ("Failed To Convert _PlatformEndSizeMultiplier string: " + __PlatformEndSizeMultiplier + " to float");
			Single float_PlatformStartSpeedMultiplier;
			if (Single.TryParse (__PlatformStartSpeedMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture, out float_PlatformStartSpeedMultiplier))
				_PlatformStartSpeedMultiplier = float_PlatformStartSpeedMultiplier;
			else
				Debug.LogError ("Failed To Convert _PlatformStartSpeedMultiplier string: " + __PlatformStartSpeedMultiplier + " to float");
			Single float_PlatformEndSpeedMultiplier;
			if (Single.TryParse (__PlatformEndSpeedMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture, out float_PlatformEndSpeedMultiplier))
				_PlatformEndSpeedMultiplier = float_PlatformEndSpeedMultiplier;
			else
				Debug.LogError ("Failed To Convert _PlatformEndSpeedMultiplier string: " + __PlatformEndSpeedMultiplier + " to float");
			Int32 int_RewardType;
			if (Int32.TryParse (__RewardType, NumberStyles.Any, CultureInfo.InvariantCulture, out int_RewardType))
				_RewardType = int_RewardType;
			else
				Debug.LogError ("Failed To Convert _RewardType string: " + __RewardType + " to int");
			Int32 int_RewardValue;
			if (Int32.TryParse (__RewardValue, NumberStyles.Any, CultureInfo.InvariantCulture, out int_RewardValue))
				_RewardValue = int_RewardValue;
			else
				Debug.LogError ("Failed To Convert _RewardValue string: " + __RewardValue + " to int");
			Single float_SliderSpeedMultiplier;
			if (Single.TryParse (__SliderSpeedMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture, out float_SliderSpeedMultiplier))
				_SliderSpeedMultiplier = float_SliderSpeedMultiplier;
			else
				Debug.LogError ("Failed To Convert _SliderSpeedMultiplier string: " + __SliderSpeedMultiplier + " to float");
			Single float_SliderHitZoneWidthMultiplier;
			if (Single.TryParse (__SliderHitZoneWidthMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture, out float_SliderHitZoneWidthMultiplier))
				_SliderHitZoneWidthMultiplier = float_SliderHitZoneWidthMultiplier;
			else
				Debug.LogError ("Failed To Convert _SliderHitZoneWidthMultiplier string: " + __SliderHitZoneWidthMultiplier + " to float");
		}
		/// <summary>
		/// Equals the number of parsed fields and of the index cases 0 to 8 in
		/// GetStringDataByIndex.
		/// </summary>
		public Int32 Length { get { return 9; } }
		public string this[Int32 i] { get { return GetStringDataByIndex (i); } }
		/// <summary>
		/// Index follows field declaration order, so 1 returns _PlatformStartSizeMultiplier. Any
		/// index outside 0 to 8 falls through the switch and yields an empty string rather than
		/// throwing.
		/// </summary>
		public string GetStringDataByIndex (Int32 index) {
			string return_value = string.Empty;
			switch (index) {
				case 0: return_value = _Difficulty.ToString (); break;
				case 1: return_value = _PlatformStartSizeMultiplier.ToString (); break;
				case 2: return_value = _PlatformEndSizeMultiplier.ToString (); break;
				case 3: return_value = _PlatformStartSpeedMultiplier.ToString (); break;
				case 4: return_value = _PlatformEndSpeedMultiplier.ToString (); break;
				case 5: return_value = _RewardType.ToString (); break;
				case 6: return_value = _RewardValue.ToString (); break;
				case 7: return_value = _SliderSpeedMultiplier.ToString (); break;
				case 8: return_value = _SliderHitZoneWidthMultiplier.ToString (); break;
			}
			return return_value;
		}

		/// <summary>
		/// The name must match a field name exactly, including case and the leading underscore. Any
		/// other name returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string return_value = string.Empty;
			switch (colID) {
                case "_Difficulty": return_value = _Difficulty.ToString(); break;
                case "_PlatformStartSizeMultiplier": return_value = _PlatformStartSizeMultiplier.ToString(); break;
                case "_PlatformEndSizeMultiplier": return_value = _PlatformEndSizeMultiplier.ToString(); break;
                case "_PlatformStartSpeedMultiplier": return_value = _PlatformStartSpeedMultiplier.ToString(); break;
                case "_PlatformEndSpeedMultiplier": return_value = _PlatformEndSpeedMultiplier.ToString(); break;
                case "_RewardType": return_value = _RewardType.ToString(); break;
                case "_RewardValue": return_value = _RewardValue.ToString(); break;
                case "_SliderSpeedMultiplier": return_value = _SliderSpeedMultiplier.ToString(); break;
                case "_SliderHitZoneWidthMultiplier": return_value = _SliderHitZoneWidthMultiplier.ToString(); break;
			}
			return return_value;
		}
		/// <summary>
		/// Builds one "{name : value} " pair per field in declaration order, with a trailing space,
		/// e.g. "{_Difficulty : 3} {_PlatformStartSizeMultiplier : ...".
		/// </summary>
		public override string ToString()
		{
			string return_value = string.Empty;
			return_value += "{_Difficulty : " + _Difficulty.ToString() + "} ";
			return_value += "{_PlatformStartSizeMultiplier : " + _PlatformStartSizeMultiplier.ToString() + "} ";
			return_value += "{_PlatformEndSizeMultiplier : " + _PlatformEndSizeMultiplier.ToString() + "} ";
			return_value += "{_PlatformStartSpeedMultiplier : " + _PlatformStartSpeedMultiplier.ToString() + "} ";
			return_value += "{_PlatformEndSpeedMultiplier : " + _PlatformEndSpeedMultiplier.ToString() + "} ";
			return_value += "{_RewardType : " + _RewardType.ToString() + "} ";
			return_value += "{_RewardValue : " + _RewardValue.ToString() + "} ";
			return_value += "{_SliderSpeedMultiplier : " + _SliderSpeedMultiplier.ToString() + "} ";
			return_value += "{_SliderHitZoneWidthMultiplier : " + _SliderHitZoneWidthMultiplier.ToString() + "} ";
			return return_value;
		}
	}
	public class AllDifficultyData : Google2uComponentBase, IGoogle2uDB {
		/// <summary>
		/// Each member's value is its zero-based position, so level_1 is 0 and level_30 is 29.
		/// Lookups use that value directly as an index into Rows.
		/// </summary>
		public enum rowIds { 
			level_1, level_2, level_3, level_4, level_5, level_6, level_7, level_8, level_9, level_10, level_11, level_12, level_13, level_14, level_15, level_16, level_17, level_18, level_19, level_20, level_21, level_22, level_23, level_24, level_25, level_26, level_27, level_28, level_29, level_30 		};
		/// <summary>
		/// The same 30 names, in the same order as rowIds.
		/// </summary>
		public string[] rowNames = { "level_1", "level_2", "level_3", "level_4", "level_5", "level_6", "level_7", "level_8", "level_9", "level_10", "level_11", "level_12", "level_13", "level_14", "level_15", "level_16", "level_17", "level_18", "level_19", "level_20", "level_21", "level_22", "level_23", "level_24", "level_25", "level_26", "level_27", "level_28", "level_29", "level_30" };
		/// <summary>
		/// Kept in insertion order. Entry N must be the row for the rowIds value N, or lookups
		/// return the wrong level.
		/// </summary>
		public List<AllDifficultyDataRow> Rows = new List<AllDifficultyDataRow>();
		/// <summary>
		/// Expects at least ten strings. A shorter list makes input[...] throw
		/// ArgumentOutOfRangeException before anything is added. Each call appends, so loading the
		/// same data twice without Clear doubles the list, and lookups still reach only the first
		/// copy.
		/// </summary>
		public override void AddRowGeneric(List<string> input) {
			Rows.Add(new AllDifficultyDataRow (
			input[0],
			input[1],
			input[2],
			input[3],
			input[4],
			input[5],
			input[6],
			input[7],
			input[8],
			input[9]));
		}
		/// <summary>
		/// Empties the table, so lookups find no rows until rows are added again.
		/// </summary>
		public override void Clear () {
			Rows.Clear();
		}
		/// <summary>
		/// Enum.Parse is case-sensitive, so "Level_1" fails. It also accepts numeric text, so "2"
		/// resolves to level_3 and returns Rows[2]. The handler catches ArgumentException and its
		/// subclasses. These include a null name and the ArgumentOutOfRangeException raised when
		/// the index is at or past Rows.Count, so each of these cases logs the same message and
		/// returns null.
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
		/// <summary>
		/// Returns the row at the enum's integer value as the interface row type, e.g. level_10
		/// gives Rows[9].
		/// </summary>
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
		/// Does the same lookup as GetGenRow(rowIds), but returns AllDifficultyDataRow, so callers
		/// can read fields without casting.
		/// </summary>
		public AllDifficultyDataRow GetRow(rowIds in_RowID)
		{
			AllDifficultyDataRow RowFound = null;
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
		/// Typed form of GetGenRow(string). A failed name lookup logs an error and returns null, so
		/// callers need to check the result before reading fields.
		/// </summary>
		public AllDifficultyDataRow GetRow(string in_RowString){
			AllDifficultyDataRow RowFound = null;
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
