/*
 * Turns rows of spreadsheet-style string cells into typed records and serves them back by row id,
 * column index or column name. AllTutorialLevelData receives each row as a list of strings through
 * AddRowGeneric, which passes the cells in fixed order to the AllTutorialLevelDataRow constructor.
 * That constructor parses numbers, pipe-separated lists and pipe-separated colours, and logs any
 * cell it cannot convert before moving on. Lookups treat a rowIds member as a position in Rows, so
 * rows must be added in the same order as the enum. LocalizationDataRow is a separate record whose
 * constructor only trims twelve text cells; both row types expose their values as strings through
 * the same indexer, index and name accessors.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System;

namespace Google2u{
	/// <summary>
	/// One parsed row of the tutorial level table; [System.Serializable] lets Unity serialize its
	/// public fields with the owning component. A cell that fails to parse leaves its scalar field
	/// at 0 or 0f, so the logged error is the only sign of bad input.
	/// </summary>
	[System.Serializable]
	public class AllTutorialLevelDataRow : IGoogle2uRow {
		public int _Zone;
		public int _ZoneType;
		public int _PlatformCount;
		public int _InitialSpawnOffsetMultiplier;
		public float _FallSpeedClamp;
		public float _JumpSpeedClamp;
		public int _MinLocksCount;
		public int _MaxLocksCount;
		public int _MinRhythmPlatform;
		public int _MaxRhythmPlatform;
		public int _MinBonusPlatform;
		public int _MaxBonusPlatform;
		/// <summary>
		/// Filled from a pipe-separated cell such as "1|4|7", which gives [1, 4, 7]; an entry that
		/// cannot be parsed adds 0, so later entries keep their positions.
		/// </summary>
		public List<int> _AvailableBonusID;
		public float _StartPlatformSpeed_X;
		public float _EndPlatformSpeed_X;
		public float _MinPlatformHeight;
		public float _MaxPlatformHeight;
		public float _StartPlatformWidth;
		public float _EndPlatformWidth;
		public float _WipeTime;
		/// <summary>
		/// Pipe-separated like _AvailableBonusID, but an unparseable entry adds float.NaN instead
		/// of 0, which stays distinguishable from a real value.
		/// </summary>
		public List<float> _ComboTime;
		/// <summary>
		/// Parsed from "r|g|b" or "r|g|b|a" byte values; with three parts alpha is never assigned
		/// and keeps the struct default of 0.
		/// </summary>
		public Color32 _StartBackColor;
		public Color32 _EndBackColor;
		/// <summary>
		/// Takes 24 cells in column order; __ID is accepted but not stored, which is why Length
		/// reports 23. Each field is parsed in its own block so the _temp names do not clash. A
		/// failed parse only logs, which leaves the field at its default and lets the rest of the
		/// row load.
		/// </summary>
		public AllTutorialLevelDataRow(	string __ID ,
				string __Zone ,
				string __ZoneType ,
				string __PlatformCount ,
				string __InitialSpawnOffsetMultiplier ,
				string __FallSpeedClamp ,
				string __JumpSpeedClamp ,
				string __MinLocksCount ,
				string __MaxLocksCount ,
				string __MinRhythmPlatform ,
				string __MaxRhythmPlatform ,
				string __MinBonusPlatform ,
				string __MaxBonusPlatform ,
				string __AvailableBonusID ,
				string __StartPlatformSpeed_X ,
				string __EndPlatformSpeed_X ,
				string __MinPlatformHeight ,
				string __MaxPlatformHeight ,
				string __StartPlatformWidth ,
				string __EndPlatformWidth ,
				string __WipeTime ,
				string __ComboTime ,
				string __StartBackColor ,
				string __EndBackColor ){
			// The lists are created before any parsing, so they are non-null even when their cells
			// are empty or fail to parse.
			_AvailableBonusID = new List<int>();
			_ComboTime = new List<float>();
			{ //Zone
				int _temp;
				// NumberStyles.Any with InvariantCulture accepts surrounding whitespace, a sign
				// and a '.' decimal point whatever the device locale is; for an int, a value with
				// a non-zero fraction such as "2.5" fails and _Zone stays 0.
				if (int.TryParse(__Zone, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _Zone = _temp;
				else Debug.LogError("Failed To Convert _Zone string: " + __Zone + " to int");
			}
			{ //ZoneType
				int _temp;
				if (int.TryParse(__ZoneType, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _ZoneType = _temp;
				else Debug.LogError("Failed To Convert _ZoneType string: " + __ZoneType + " to int");
			}
			{ //PlatformCount
				int _temp;
				if (int.TryParse(__PlatformCount, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _PlatformCount = _temp;
				else Debug.LogError("Failed To Convert _PlatformCount string: " + __PlatformCount + " to int");
			}
			{ //InitialSpawnOffsetMultiplier
				int _temp;
				if (int.TryParse(__InitialSpawnOffsetMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _InitialSpawnOffsetMultiplier = _temp;
				else Debug.LogError("Failed To Convert _InitialSpawnOffsetMultiplier string: " + __InitialSpawnOffsetMultiplier + " to int");
			}
			{ //FallSpeedClamp
				float _temp;
				// Float cells use the same invariant rules, so "0.5" reads as 0.5 even on a device
				// whose locale writes decimals with a comma.
				if (float.TryParse(__FallSpeedClamp, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _FallSpeedClamp = _temp;
				else Debug.LogError("Failed To Convert _FallSpeedClamp string: " + __FallSpeedClamp + " to float");
			}
			{ //JumpSpeedClamp
				float _temp;
				if (float.TryParse(__JumpSpeedClamp, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _JumpSpeedClamp = _temp;
				else Debug.LogError("Failed To Convert _JumpSpeedClamp string: " + __JumpSpeedClamp + " to float");
			}
			{ //MinLocksCount
				int _temp;
				if (int.TryParse(__MinLocksCount, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _MinLocksCount = _temp;
				else Debug.LogError("Failed To Convert _MinLocksCount string: " + __MinLocksCount + " to int");
			}
			{ //MaxLocksCount
				int _temp;
				if (int.TryParse(__MaxLocksCount, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _MaxLocksCount = _temp;
				else Debug.LogError("Failed To Convert _MaxLocksCount string: " + __MaxLocksCount + " to int");
			}
			{ //MinRhythmPlatform
				int _temp;
				if (int.TryParse(__MinRhythmPlatform, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _MinRhythmPlatform = _temp;
				else Debug.LogError("Failed To Convert _MinRhythmPlatform string: " + __MinRhythmPlatform + " to int");
			}
			{ //MaxRhythmPlatform
				int _temp;
				if (int.TryParse(__MaxRhythmPlatform, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _MaxRhythmPlatform = _temp;
				else Debug.LogError("Failed To Convert _MaxRhythmPlatform string: " + __MaxRhythmPlatform + " to int");
			}
			{ //MinBonusPlatform
				int _temp;
				if (int.TryParse(__MinBonusPlatform, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _MinBonusPlatform = _temp;
				else Debug.LogError("Failed To Convert _MinBonusPlatform string: " + __MinBonusPlatform + " to int");
			}
			{ //MaxBonusPlatform
				int _temp;
				if (int.TryParse(__MaxBonusPlatform, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _MaxBonusPlatform = _temp;
				else Debug.LogError("Failed To Convert _MaxBonusPlatform string: " + __MaxBonusPlatform + " to int");
			}
			{ //AvailableBonusID
				int _temp;
				// Splitting on '|' with RemoveEmptyEntries turns "3||5|" into two entries, 3 and
				// 5, and turns an empty cell into an empty list rather than an error.
				string[] __TempArray = __AvailableBonusID.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
				for (int colB = 0; colB < __TempArray.Length; colB++) {
				if (int.TryParse(__TempArray[colB], NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _AvailableBonusID.Add(_temp);
					else {
						// The placeholder 0 keeps the list length equal to the number of non-empty
						// entries in the cell.
						_AvailableBonusID.Add(0);
						Debug.LogError("Failed To Convert _AvailableBonusID string: " + __TempArray[colB] + " to int");
					}
				}
			
			}
			{ //StartPlatformSpeed_X
				float _temp;
				if (float.TryParse(__StartPlatformSpeed_X, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _StartPlatformSpeed_X = _temp;
				else Debug.LogError("Failed To Convert _StartPlatformSpeed_X string: " + __StartPlatformSpeed_X + " to float");
			}
			{ //EndPlatformSpeed_X
				float _temp;
				if (float.TryParse(__EndPlatformSpeed_X, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _EndPlatformSpeed_X = _temp;
				else Debug.LogError("Failed To Convert _EndPlatformSpeed_X string: " + __EndPlatformSpeed_X + " to float");
			}
			{ //MinPlatformHeight
				float _temp;
				if (float.TryParse(__MinPlatformHeight, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _MinPlatformHeight = _temp;
				else Debug.LogError("Failed To Convert _MinPlatformHeight string: " + __MinPlatformHeight + " to float");
			}
			{ //MaxPlatformHeight
				float _temp;
				if (float.TryParse(__MaxPlatformHeight, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _MaxPlatformHeight = _temp;
				else Debug.LogError("Failed To Convert _MaxPlatformHeight string: " + __MaxPlatformHeight + " to float");
			}
			{ //StartPlatformWidth
				float _temp;
				if (float.TryParse(__StartPlatformWidth, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _StartPlatformWidth = _temp;
				else Debug.LogError("Failed To Convert _StartPlatformWidth string: " + __StartPlatformWidth + " to float");
			}
			{ //EndPlatformWidth
				float _temp;
				if (float.TryParse(__EndPlatformWidth, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _EndPlatformWidth = _temp;
				else Debug.LogError("Failed To Convert _EndPlatformWidth string: " + __EndPlatformWidth + " to float");
			}
			{ //WipeTime
				float _temp;
				if (float.TryParse(__WipeTime, NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _WipeTime = _temp;
				else Debug.LogError("Failed To Convert _WipeTime string: " + __WipeTime + " to float");
			}
			{ //ComboTime
				float _temp;
				// Same splitting as _AvailableBonusID: "1.5|2|3" gives [1.5, 2, 3].
				string[] __TempArray = __ComboTime.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
				for (int colB = 0; colB < __TempArray.Length; colB++) {
				if (float.TryParse(__TempArray[colB], NumberStyles.Any, CultureInfo.InvariantCulture, out _temp)) _ComboTime.Add(_temp);
					else {
						// NaN compares unequal to everything, including itself, so code reading
						// _ComboTime must use float.IsNaN to detect a bad entry.
						_ComboTime.Add(float.NaN);
						Debug.LogError("Failed To Convert _ComboTime string: " + __TempArray[colB] + " to float");
					}
				}
			
			}
			{ //StartBackColor
				// Example: "255|128|0" splits into three parts, giving r=255, g=128 and b=0 with a
				// left at 0; "10|20|30|40" also sets a=40.
				string[] __tempStringArray = __StartBackColor.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
					// A wrong part count is only logged and execution continues. The r, g and b
					// reads below index parts 0 to 2, so the cell needs at least three parts.
					if (__tempStringArray.Length != 3 && __tempStringArray.Length != 4){
						Debug.LogError("Incorrect number of parameters for Color32 in " + __StartBackColor );
					}
				// The array is sized to the part count; a component that fails to parse, for
				// example "300", which is beyond the byte range, stays 0.
				byte[] __tempByteArray = new byte[__tempStringArray.Length];
				for (int i = 0; i < __tempStringArray.Length; i++) {
					byte __tempByte;
					// NumberStyles.Any allows surrounding whitespace, so "255| 128 |0" still
					// yields 255, 128 and 0.
					if (byte.TryParse(__tempStringArray[i], NumberStyles.Any, CultureInfo.InvariantCulture, out __tempByte)){
						__tempByteArray[i] = __tempByte;
					}else{
						Debug.LogError("Error parsing " + __StartBackColor + " Component: " + __tempStringArray[i] + " parameter " + i + " of variable _StartBackColor");
					}
				}
				_StartBackColor.r = __tempByteArray[0];
				_StartBackColor.g = __tempByteArray[1];
				_StartBackColor.b = __tempByteArray[2];
				// Alpha is written only when there are exactly four parts; a fifth part would be
				// parsed but not used.
				if (__tempStringArray.Length == 4) _StartBackColor.a = __tempByteArray[3];
			}
			{ //EndBackColor
				// Same procedure as _StartBackColor, applied to the end colour cell.
				string[] __tempStringArray = __EndBackColor.Split("|".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
					if (__tempStringArray.Length != 3 && __tempStringArray.Length != 4){
						Debug.LogError("Incorrect number of parameters for Color32 in " + __EndBackColor );
					}
				byte[] __tempByteArray = new byte[__tempStringArray.Length];
				for (int i = 0; i < __tempStringArray.Length; i++) {
					byte __tempByte;
					if (byte.TryParse(__tempStringArray[i], NumberStyles.Any, CultureInfo.InvariantCulture, out __tempByte)){
						__tempByteArray[i] = __tempByte;
					}else{
						Debug.LogError("Error parsing " + __EndBackColor + " Component: " + __tempStringArray[i] + " parameter " + i + " of variable _EndBackColor");
					}
				}
				_EndBackColor.r = __tempByteArray[0];
				_EndBackColor.g = __tempByteArray[1];
				_EndBackColor.b = __tempByteArray[2];
				if (__tempStringArray.Length == 4) _EndBackColor.a = __tempByteArray[3];
			}
		}
		/// <summary>
		/// Fixed at 23, the number of stored columns and of indices handled by
		/// GetStringDataByIndex; the ID cell is not counted.
		/// </summary>
		public int Length { get { return 23; } }
        /// <summary>
        /// Delegates to GetStringDataByIndex, so row[0] is _Zone and row[22] is _EndBackColor.
        /// </summary>
        public string this[int i] { get { return GetStringDataByIndex(i); } }
		/// <summary>
		/// Indices follow field order, not constructor argument order: index 0 is _Zone, which is
		/// the constructor's second argument. Any index outside 0 to 22 falls through the switch
		/// and returns an empty string. Numbers are formatted with the current culture, unlike the
		/// invariant parsing in the constructor, so text such as 0.5 may come back written with a
		/// comma.
		/// </summary>
		public string GetStringDataByIndex(int index){
			string __tempString = string.Empty;
	        switch (index){
				case 0: 
				__tempString = _Zone.ToString();
				break;
				case 1: 
				__tempString = _ZoneType.ToString();
				break;
				case 2: 
				__tempString = _PlatformCount.ToString();
				break;
				case 3: 
				__tempString = _InitialSpawnOffsetMultiplier.ToString();
				break;
				case 4: 
				__tempString = _FallSpeedClamp.ToString();
				break;
				case 5: 
				__tempString = _JumpSpeedClamp.ToString();
				break;
				case 6: 
				__tempString = _MinLocksCount.ToString();
				break;
				case 7: 
				__tempString = _MaxLocksCount.ToString();
				break;
				case 8: 
				__tempString = _MinRhythmPlatform.ToString();
				break;
				case 9: 
				__tempString = _MaxRhythmPlatform.ToString();
				break;
				case 10: 
				__tempString = _MinBonusPlatform.ToString();
				break;
				case 11: 
				__tempString = _MaxBonusPlatform.ToString();
				break;
				case 12: 
				// For the list fields this calls List<T>.ToString, which gives the type name
				// rather than the elements.
				__tempString = _AvailableBonusID.ToString();
				break;
				case 13: 
				__tempString = _StartPlatformSpeed_X.ToString();
				break;
				case 14: 
				__tempString = _EndPlatformSpeed_X.ToString();
				break;
				case 15: 
				__tempString = _MinPlatformHeight.ToString();
				break;
				case 16: 
				__tempString = _MaxPlatformHeight.ToString();
				break;
				case 17: 
				__tempString = _StartPlatformWidth.ToString();
				break;
				case 18: 
				__tempString = _EndPlatformWidth.ToString();
				break;
				case 19: 
				__tempString = _WipeTime.ToString();
				break;
				case 20: 
				__tempString = _ComboTime.ToString();
				break;
				case 21: 
				__tempString = _StartBackColor.ToString();
				break;
				case 22: 
				__tempString = _EndBackColor.ToString();
				break;
			}
	        return __tempString; 
		}
		/// <summary>
		/// Looks fields up by their name with the leading underscore, for example "_WipeTime".
		/// Matching is case-sensitive, and an unknown name returns an empty string.
		/// </summary>
		public string GetStringData(string colID){
			string __tempString = string.Empty;
	        switch (colID){
				case "_Zone": 
				__tempString = _Zone.ToString();
				break;
				case "_ZoneType": 
				__tempString = _ZoneType.ToString();
				break;
				case "_PlatformCount": 
				__tempString = _PlatformCount.ToString();
				break;
				case "_InitialSpawnOffsetMultiplier": 
				__tempString = _InitialSpawnOffsetMultiplier.ToString();
				break;
				case "_FallSpeedClamp": 
				__tempString = _FallSpeedClamp.ToString();
				break;
				case "_JumpSpeedClamp": 
				__tempString = _JumpSpeedClamp.ToString();
				break;
				case "_MinLocksCount": 
				__tempString = _MinLocksCount.ToString();
				break;
				case "_MaxLocksCount": 
				__tempString = _MaxLocksCount.ToString();
				break;
				case "_MinRhythmPlatform": 
				__tempString = _MinRhythmPlatform.ToString();
				break;
				case "_MaxRhythmPlatform": 
				__tempString = _MaxRhythmPlatform.ToString();
				break;
				case "_MinBonusPlatform": 
				__tempString = _MinBonusPlatform.ToString();
				break;
				case "_MaxBonusPlatform": 
				__tempString = _MaxBonusPlatform.ToString();
				break;
				case "_AvailableBonusID": 
				__tempString = _AvailableBonusID.ToString();
				break;
				case "_StartPlatformSpeed_X": 
				__tempString = _StartPlatformSpeed_X.ToString();
				break;
				case "_EndPlatformSpeed_X": 
				__tempString = _EndPlatformSpeed_X.ToString();
				break;
				case "_MinPlatformHeight": 
				__tempString = _MinPlatformHeight.ToString();
				break;
				case "_MaxPlatformHeight": 
				__tempString = _MaxPlatformHeight.ToString();
				break;
				case "_StartPlatformWidth": 
				__tempString = _StartPlatformWidth.ToString();
				break;
				case "_EndPlatformWidth": 
				__tempString = _EndPlatformWidth.ToString();
				break;
				case "_WipeTime": 
				__tempString = _WipeTime.ToString();
				break;
				case "_ComboTime": 
				__tempString = _ComboTime.ToString();
				break;
				case "_StartBackColor": 
				__tempString = _StartBackColor.ToString();
				break;
				case "_EndBackColor": 
				__tempString = _EndBackColor.ToString();
				break;

			}
	        return __tempString; 
		}
		/// <summary>
		/// Builds one "{name : value} " pair per field, in field order, leaving a space after the
		/// last pair; values come from the same per-field ToString calls as GetStringData.
		/// </summary>
		public override string ToString(){
			string __tempString = string.Empty;
				__tempString += "{_Zone : " + _Zone.ToString() + "} ";
				__tempString += "{_ZoneType : " + _ZoneType.ToString() + "} ";
				__tempString += "{_PlatformCount : " + _PlatformCount.ToString() + "} ";
				__tempString += "{_InitialSpawnOffsetMultiplier : " + _InitialSpawnOffsetMultiplier.ToString() + "} ";
				__tempString += "{_FallSpeedClamp : " + _FallSpeedClamp.ToString() + "} ";
				__tempString += "{_JumpSpeedClamp : " + _JumpSpeedClamp.ToString() + "} ";
				__tempString += "{_MinLocksCount : " + _MinLocksCount.ToString() + "} ";
				__tempString += "{_MaxLocksCount : " + _MaxLocksCount.ToString() + "} ";
				__tempString += "{_MinRhythmPlatform : " + _MinRhythmPlatform.ToString() + "} ";
				__tempString += "{_MaxRhythmPlatform : " + _MaxRhythmPlatform.ToString() + "} ";
				__tempString += "{_MinBonusPlatform : " + _MinBonusPlatform.ToString() + "} ";
				__tempString += "{_MaxBonusPlatform : " + _MaxBonusPlatform.ToString() + "} ";
				__tempString += "{_AvailableBonusID : " + _AvailableBonusID.ToString() + "} ";
				__tempString += "{_StartPlatformSpeed_X : " + _StartPlatformSpeed_X.ToString() + "} ";
				__tempString += "{_EndPlatformSpeed_X : " + _EndPlatformSpeed_X.ToString() + "} ";
				__tempString += "{_MinPlatformHeight : " + _MinPlatformHeight.ToString() + "} ";
				__tempString += "{_MaxPlatformHeight : " + _MaxPlatformHeight.ToString() + "} ";
				__tempString += "{_StartPlatformWidth : " + _StartPlatformWidth.ToString() + "} ";
				__tempString += "{_EndPlatformWidth : " + _EndPlatformWidth.ToString() + "} ";
				__tempString += "{_WipeTime : " + _WipeTime.ToString() + "} ";
				__tempString += "{_ComboTime : " + _ComboTime.ToString() + "} ";
				__tempString += "{_StartBackColor : " + _StartBackColor.ToString() + "} ";
				__tempString += "{_EndBackColor : " + _EndBackColor.ToString() + "} ";
			return __tempString;
		}
	}
	/// <summary>
	/// Unity component that holds the parsed table. Rows is filled by AddRowGeneric and emptied by
	/// Clear, and every lookup method turns a row id into a position in Rows.
	/// </summary>
	public class AllTutorialLevelData : Google2uComponentBase, IGoogle2uDB{
		/// <summary>
		/// Each member's underlying value, 0 to 8, is the index of its row in Rows, so the enum and
		/// the row order must stay aligned.
		/// </summary>
		public enum rowIds{
		id_0,
		id_1,
		id_2,
		id_3,
		id_4,
		id_5,
		id_6,
		id_7,
		id_8		}

		/// <summary>
		/// Holds the same names as rowIds, in the same order.
		/// </summary>
		public string [] rowNames = new string[] {
			"id_0", 
            "id_1", 
            "id_2", 
            "id_3", 
            "id_4", 
            "id_5", 
            "id_6", 
            "id_7", 
            "id_8", 
            };
		/// <summary>
		/// Each AddRowGeneric call appends one entry here, in call order.
		/// </summary>
		public List<AllTutorialLevelDataRow> Rows = new List<AllTutorialLevelDataRow>();
		/// <summary>
		/// Expects at least 24 cells in column order; with fewer, an input[...] read throws
		/// ArgumentOutOfRangeException before the row is added. Each call appends to the end, so
		/// the n-th call becomes the row reached by rowIds value n-1.
		/// </summary>
		public override void AddRowGeneric(List<string> input) {
			Rows.Add(new AllTutorialLevelDataRow(input[0], //ID
							input[1], //Zone
							input[2], //ZoneType
							input[3], //PlatformCount
							input[4], //InitialSpawnOffsetMultiplier
							input[5], //FallSpeedClamp
							input[6], //JumpSpeedClamp
							input[7], //MinLocksCount
							input[8], //MaxLocksCount
							input[9], //MinRhythmPlatform
							input[10], //MaxRhythmPlatform
							input[11], //MinBonusPlatform
							input[12], //MaxBonusPlatform
							input[13], //AvailableBonusID
							input[14], //StartPlatformSpeed_X
							input[15], //EndPlatformSpeed_X
							input[16], //MinPlatformHeight
							input[17], //MaxPlatformHeight
							input[18], //StartPlatformWidth
							input[19], //EndPlatformWidth
							input[20], //WipeTime
							input[21], //ComboTime
							input[22], //StartBackColor
							input[23]  //EndBackColor
							));
		}

		/// <summary>
		/// Removes all rows; lookups find nothing until AddRowGeneric runs again.
		/// </summary>
		public override void Clear(){
			Rows.Clear();
		}

		/// <summary>
		/// Enum.Parse is case-sensitive, so "ID_0" fails; it also accepts numeric text, so "3"
		/// reads Rows[3]. The ArgumentException catch covers an unknown or null name. Because
		/// ArgumentOutOfRangeException derives from ArgumentException, it also covers a parsed
		/// value past the end of Rows. In each case the method logs and returns null.
		/// </summary>
		public IGoogle2uRow GetGenRow (string in_RowString){
			IGoogle2uRow _tempRow = null;
			try {
				_tempRow = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			} catch(ArgumentException) {
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return _tempRow;
		}
		//This generic function can be used by all classes that implement IGoogle2uDB to get access to there data as IGoogle2uRow
		public IGoogle2uRow GetGenRow (rowIds in_RowID){
			IGoogle2uRow _tempRow = null;
			try{
				// The cast makes id_4 read Rows[4], which relies on rows having been added in enum
				// order.
				_tempRow = Rows[(int)in_RowID];
			} catch(System.Collections.Generic.KeyNotFoundException e) {
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return _tempRow;
		}
		/// <summary>
		/// Typed counterpart of GetGenRow(rowIds): the same positional lookup, but it returns
		/// AllTutorialLevelDataRow so callers need no cast.
		/// </summary>
		public AllTutorialLevelDataRow GetRow (AllTutorialLevelData.rowIds in_RowID){
			AllTutorialLevelDataRow _tempRow = null;
			try{
				_tempRow = Rows[(int)in_RowID];
			} catch(System.Collections.Generic.KeyNotFoundException e) {
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return _tempRow;
		}
		/// <summary>
		/// Typed counterpart of GetGenRow(string), with the same name parsing and the same null
		/// result after a caught ArgumentException.
		/// </summary>
		public AllTutorialLevelDataRow GetRow (string in_RowString){
			AllTutorialLevelDataRow _tempRow = null;
			try{
				_tempRow = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			} catch(ArgumentException) {
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return _tempRow;
		}
	}
	/// <summary>
	/// One localisation entry holding the text of a string in twelve languages; the field order, EN
	/// through NL, is also the index order the accessors use.
	/// </summary>
	[System.Serializable]
	public class LocalizationDataRow : IGoogle2uRow {
		public string _EN;
		public string _RU;
		public string _IT;
		public string _ZH_CN;
		public string _JA;
		public string _KO;
		public string _VI;
		public string _FR;
		public string _DE;
		public string _ES;
		public string _AR;
		public string _NL;
		/// <summary>
		/// Takes 13 cells; __STRING_ID is not stored. Each text cell is trimmed of leading and
		/// trailing whitespace, so "  Play " is stored as "Play". Every argument must be non-null
		/// because Trim is called on it directly.
		/// </summary>
		public LocalizationDataRow(	string __STRING_ID ,
				string __EN ,
				string __RU ,
				string __IT ,
				string __ZH_CN ,
				string __JA ,
				string __KO ,
				string __VI ,
				string __FR ,
				string __DE ,
				string __ES ,
				string __AR ,
				string __NL ){
			_EN = __EN.Trim();
			_RU = __RU.Trim();
			_IT = __IT.Trim();
			_ZH_CN = __ZH_CN.Trim();
			_JA = __JA.Trim();
			_KO = __KO.Trim();
			_VI = __VI.Trim();
			_FR = __FR.Trim();
			_DE = __DE.Trim();
			_ES = __ES.Trim();
			_AR = __AR.Trim();
			_NL = __NL.Trim();
		}
		/// <summary>
		/// Counts the 12 stored languages; the string ID is not included.
		/// </summary>
		public int Length { get { return 12; } }
        public string this[int i] { get { return GetStringDataByIndex(i); } }
		/// <summary>
		/// Index 0 is _EN and 11 is _NL; any other index returns an empty string. The fields are
		/// already strings, so ToString returns the same text.
		/// </summary>
		public string GetStringDataByIndex(int index){
			string __tempString = string.Empty;
	        switch (index){
				case 0: 
				__tempString = _EN.ToString();
				break;
				case 1: 
				__tempString = _RU.ToString();
				break;
				case 2: 
				__tempString = _IT.ToString();
				break;
				case 3: 
				__tempString = _ZH_CN.ToString();
				break;
				case 4: 
				__tempString = _JA.ToString();
				break;
				case 5: 
				__tempString = _KO.ToString();
				break;
				case 6: 
				__tempString = _VI.ToString();
				break;
				case 7: 
				__tempString = _FR.ToString();
				break;
				case 8: 
				__tempString = _DE.ToString();
				break;
				case 9: 
				__tempString = _ES.ToString();
				break;
				case 10: 
				__tempString = _AR.ToString();
				break;
				case 11: 
				__tempString = _NL.ToString();
				break;
			}
	        return __tempString; 
		}
		/// <summary>
		/// Case-sensitive lookup by field name with the underscore, for example "_ZH_CN"; an
		/// unknown name returns an empty string.
		/// </summary>
		public string GetStringData(string colID){
			string __tempString = string.Empty;
	        switch (colID){
				case "_EN": 
				__tempString = _EN.ToString();
				break;
				case "_RU": 
				__tempString = _RU.ToString();
				break;
				case "_IT": 
				__tempString = _IT.ToString();
				break;
				case "_ZH_CN": 
				__tempString = _ZH_CN.ToString();
				break;
				case "_JA": 
				__tempString = _JA.ToString();
				break;
				case "_KO": 
				__tempString = _KO.ToString();
				break;
				case "_VI": 
				__tempString = _VI.ToString();
				break;
				case "_FR": 
				__tempString = _FR.ToString();
				break;
				case "_DE": 
				__tempString = _DE.ToString();
				break;
				case "_ES": 
				__tempString = _ES.ToString();
				break;
				case "_AR": 
				__tempString = _AR.ToString();
				break;
				case "_NL": 
				__tempString = _NL.ToString();
				break;

			}
	        return __tempString; 
		}
		/// <summary>
		/// Uses the same "{name : value} " layout as the tutorial row's ToString, in field order
		/// from _EN to _NL.
		/// </summary>
		public override string ToString(){
			string __tempString = string.Empty;
				__tempString += "{_EN : " + _EN.ToString() + "} ";
				__tempString += "{_RU : " + _RU.ToString() + "} ";
				__tempString += "{_IT : " + _IT.ToString() + "} ";
				__tempString += "{_ZH_CN : " + _ZH_CN.ToString() + "} ";
				__tempString += "{_JA : " + _JA.ToString() + "} ";
				__tempString += "{_KO : " + _KO.ToString() + "} ";
				__tempString += "{_VI : " + _VI.ToString() + "} ";
				__tempString += "{_FR : " + _FR.ToString() + "} ";
				__tempString += "{_DE : " + _DE.ToString() + "} ";
				__tempString += "{_ES : " + _ES.ToString() + "} ";
				__tempString += "{_AR : " + _AR.ToString() + "} ";
				__tempString += "{_NL : " + _NL.ToString() + "} ";
			return __tempString;
		}
	}
}
