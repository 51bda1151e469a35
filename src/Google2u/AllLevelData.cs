/*
 * Turns one spreadsheet row of level-tuning values, passed in as strings, into typed fields, and
 * keeps the parsed rows in a list that can be looked up by row id. AllLevelData.AddRowGeneric
 * hands each row's 24 strings to the AllLevelDataRow constructor and appends the result to Rows.
 * The constructor parses every column with the invariant culture, and a value that fails to parse
 * is logged with Debug.LogError rather than thrown. Lookups turn a rowIds value, or its name, into
 * a position in Rows, so rows must be added in the same order as the enum. Row values can be read
 * back as strings by column index or by field name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;
using Google2u;

namespace Google2u
{

	/// <summary>
	/// One parsed level row; the constructor is the only code that sets its public fields.
	/// </summary>
	[System.Serializable]
	public class  AllLevelDataRow : IGoogle2uRow 		{
		/// <summary>
		/// A scalar field keeps its default of 0 or 0.0 when its column fails to parse, because the
		/// constructor only logs in that case and does not assign.
		/// </summary>
		public int _Zone; //Zone
		public int _ZoneType; //ZoneType
		public int _PlatformCount; //PlatformCount
		public int _InitialSpawnOffsetMultiplier; //InitialSpawnOffsetMultiplier
		public float _FallSpeedClamp; //FallSpeedClamp
		public float _JumpSpeedClamp; //JumpSpeedClamp
		public int _MinLocksCount; //MinLocksCount
		public int _MaxLocksCount; //MaxLocksCount
		public int _MinRhythmPlatform; //MinRhythmPlatform
		
		public int _MaxRhythmPlatform; //MaxRhythmPlatform
		public int _MinBonusPlatform; //MinBonusPlatform
		public int _MaxBonusPlatform; //MaxBonusPlatform
		/// <summary>
		/// Filled from a '|'-separated cell; an entry that fails to parse is stored as 0, so the
		/// count always equals the number of non-empty pieces.
		/// </summary>
		public List<int> _AvailableBonusID; //AvailableBonusID
		public float _StartPlatformSpeed_X; //StartPlatformSpeed_X
		public float _EndPlatformSpeed_X; //EndPlatformSpeed_X
		public float _MinPlatformHeight; //MinPlatformHeight
		public float _MaxPlatformHeight; //MaxPlatformHeight
		public float _StartPlatformWidth; //StartPlatformWidth
		public float _EndPlatformWidth; //EndPlatformWidth
		
		public float _WipeTime; //WipeTime
		/// <summary>
		/// Filled like _AvailableBonusID, but a failed entry is stored as float.NaN instead of 0.
		/// </summary>
		public List<float> _ComboTime; //ComboTime
		/// <summary>
		/// Each channel is a byte from 0 to 255; alpha is written only when the cell has exactly
		/// four components.
		/// </summary>
		public Color32 _StartBackColor; //StartBackColor
		public Color32 _EndBackColor; //EndBackColor
		
		// Constructor
		public AllLevelDataRow(string  __ID, string __Zone, string __ZoneType, string __PlatformCount, string __InitialSpawnOffsetMultiplier, string __FallSpeedClamp, string __JumpSpeedClamp, string __MinLocksCount, string __MaxLocksCount, string __MinRhythmPlatform, string __MaxRhythmPlatform, string __MinBonusPlatform, string __MaxBonusPlatform, string __AvailableBonusID, string __StartPlatformSpeed_X, string __EndPlatformSpeed_X, string __MinPlatformHeight, string __MaxPlatformHeight, string __StartPlatformWidth, string __EndPlatformWidth, string __WipeTime, string __ComboTime, string __StartBackColor, string __EndBackColor) {
			// Both lists are created before any parsing, so they are non-null even when their
			// cells are empty.
			_AvailableBonusID = new List<int>();
			_ComboTime = new List<float>();
			
			// __Zone
			int __TmpZone;
			// NumberStyles.Any with the invariant culture accepts whitespace, signs, ',' group
			// separators, a decimal point and exponents. For example "1,200" gives 1200 and "2.0"
			// gives 2, while "2.5" fails because it has a nonzero fraction, and _Zone then stays
			// 0.
			if(int.TryParse(__Zone, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpZone))
				_Zone = __TmpZone; //Zone
			else
				Debug.LogError("Failed To Convert _Zone string: " + __Zone + " to int");
			
			// __ZoneType
			int __TmpZoneType;
			if(int.TryParse(__ZoneType, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpZoneType))
				_ZoneType = __TmpZoneType; //ZoneType
			else
				Debug.LogError("Failed To Convert _ZoneType string: " + __ZoneType + " to int");
			
			// __PlatformCount
			int __TmpPlatformCount;
			if(int.TryParse(__PlatformCount, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpPlatformCount))
				_PlatformCount = __TmpPlatformCount; //PlatformCount
			else
				Debug.LogError("Failed To Convert _PlatformCount string: " + __PlatformCount + " to int");
			
			// __InitialSpawnOffsetMultiplier
			int __TmpInitialSpawnOffsetMultiplier;
			if(int.TryParse(__InitialSpawnOffsetMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpInitialSpawnOffsetMultiplier))
				_InitialSpawnOffsetMultiplier = __TmpInitialSpawnOffsetMultiplier; //InitialSpawnOffsetMultiplier
			else
				Debug.LogError("Failed To Convert _InitialSpawnOffsetMultiplier string: " + __InitialSpawnOffsetMultiplier + " to int");
			
			// __FallSpeedClamp
			float __TmpFallSpeedClamp;
			// With the invariant culture, '.' is always the decimal point whatever the device
			// locale is, so "0.75" gives 0.75f. A comma is read as a group separator, so "0,75"
			// gives 75.
			if(float.TryParse(__FallSpeedClamp, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpFallSpeedClamp))
				_FallSpeedClamp = __TmpFallSpeedClamp; //FallSpeedClamp
			else
				Debug.LogError("Failed To Convert _FallSpeedClamp string: " + __FallSpeedClamp + " to float");
			
			// __JumpSpeedClamp
			float __TmpJumpSpeedClamp;
			if(float.TryParse(__JumpSpeedClamp, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpJumpSpeedClamp))
				_JumpSpeedClamp = __TmpJumpSpeedClamp; //JumpSpeedClamp
			else
				Debug.LogError("Failed To Convert _JumpSpeedClamp string: " + __JumpSpeedClamp + " to float");
			
			// __MinLocksCount
			int __TmpMinLocksCount;
			// A min/max pair is parsed independently of its partner, and nothing here checks that
			// the min is not above the max.
			if(int.TryParse(__MinLocksCount, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpMinLocksCount))
				_MinLocksCount = __TmpMinLocksCount; //MinLocksCount
			else
				Debug.LogError("Failed To Convert _MinLocksCount string: " + __MinLocksCount + " to int");
			
			// __MaxLocksCount
			int __TmpMaxLocksCount;
			if(int.TryParse(__MaxLocksCount, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpMaxLocksCount))
				_MaxLocksCount = __TmpMaxLocksCount; //MaxLocksCount
			else
				Debug.LogError("Failed To Convert _MaxLocksCount string: " + __MaxLocksCount + " to int");
			
			// __MinRhythmPlatform
			int __TmpMinRhythmPlatform;
			if(int.TryParse(__MinRhythmPlatform, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpMinRhythmPlatform))
				_MinRhythmPlatform = __TmpMinRhythmPlatform; //MinRhythmPlatform
			else
				Debug.LogError("Failed To Convert _MinRhythmPlatform string: " + __MinRhythmPlatform + " to int");
			
			// __MaxRhythmPlatform
			int __TmpMaxRhythmPlatform;
			if(int.TryParse(__MaxRhythmPlatform, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpMaxRhythmPlatform))
				_MaxRhythmPlatform = __TmpMaxRhythmPlatform; //MaxRhythmPlatform
			else
				Debug.LogError("Failed To Convert _MaxRhythmPlatform string: " + __MaxRhythmPlatform + " to int");
			
			// __MinBonusPlatform
			int __TmpMinBonusPlatform;
			if(int.TryParse(__MinBonusPlatform, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpMinBonusPlatform))
				_MinBonusPlatform = __TmpMinBonusPlatform; //MinBonusPlatform
			else
				Debug.LogError("Failed To Convert _MinBonusPlatform string: " + __MinBonusPlatform + " to int");
			
			// __MaxBonusPlatform
			int __TmpMaxBonusPlatform;
			if(int.TryParse(__MaxBonusPlatform, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpMaxBonusPlatform))
				_MaxBonusPlatform = __TmpMaxBonusPlatform; //MaxBonusPlatform
			else
				Debug.LogError("Failed To Convert _MaxBonusPlatform string: " + __MaxBonusPlatform + " to int");
			
			// __AvailableBonusID
			int __TmpAvailableBonusID;
			// RemoveEmptyEntries drops empty pieces, so "1|4||7" gives [1, 4, 7] and an empty cell
			// gives an empty list. The cell string must be non-null, because Split is called on it
			// directly.
			string[] __Tmp_AvailableBonusIDSplit = __AvailableBonusID.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for(int __Tmp_p = 0; __Tmp_p < __Tmp_AvailableBonusIDSplit.Length; __Tmp_p++) {
				if(int.TryParse(__Tmp_AvailableBonusIDSplit[__Tmp_p], NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpAvailableBonusID))
					_AvailableBonusID.Add(__TmpAvailableBonusID);
				else {
					// The 0 placeholder keeps later entries at the same positions they had in the
					// cell.
					_AvailableBonusID.Add(0);
					Debug.LogError("Failed To Convert _AvailableBonusID string: " + __Tmp_AvailableBonusIDSplit[__Tmp_p] + " to int");
				}
			} //AvailableBonusID
			
			// __StartPlatformSpeed_X
			float __TmpStartPlatformSpeed_X;
			if(float.TryParse(__StartPlatformSpeed_X, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpStartPlatformSpeed_X))
				_StartPlatformSpeed_X = __TmpStartPlatformSpeed_X; //StartPlatformSpeed_X
			else
				Debug.LogError("Failed To Convert _StartPlatformSpeed_X string: " + __StartPlatformSpeed_X + " to float");
			
			// __EndPlatformSpeed_X
			float __TmpEndPlatformSpeed_X;
			if(float.TryParse(__EndPlatformSpeed_X, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpEndPlatformSpeed_X))
				_EndPlatformSpeed_X = __TmpEndPlatformSpeed_X; //EndPlatformSpeed_X
			else
				Debug.LogError("Failed To Convert _EndPlatformSpeed_X string: " + __EndPlatformSpeed_X + " to float");
			
			// __MinPlatformHeight
			float __TmpMinPlatformHeight;
			if(float.TryParse(__MinPlatformHeight, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpMinPlatformHeight))
				_MinPlatformHeight = __TmpMinPlatformHeight; //MinPlatformHeight
			else
				Debug.LogError("Failed To Convert _MinPlatformHeight string: " + __MinPlatformHeight + " to float");
			
			// __MaxPlatformHeight
			float __TmpMaxPlatformHeight;
			if(float.TryParse(__MaxPlatformHeight, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpMaxPlatformHeight))
				_MaxPlatformHeight = __TmpMaxPlatformHeight; //MaxPlatformHeight
			else
				Debug.LogError("Failed To Convert _MaxPlatformHeight string: " + __MaxPlatformHeight + " to float");
			
			// __StartPlatformWidth
			float __TmpStartPlatformWidth;
			if(float.TryParse(__StartPlatformWidth, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpStartPlatformWidth))
				_StartPlatformWidth = __TmpStartPlatformWidth; //StartPlatformWidth
			else
				Debug.LogError("Failed To Convert _StartPlatformWidth string: " + __StartPlatformWidth + " to float");
			
			// __EndPlatformWidth
			float __TmpEndPlatformWidth;
			if(float.TryParse(__EndPlatformWidth, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpEndPlatformWidth))
				_EndPlatformWidth = __TmpEndPlatformWidth; //EndPlatformWidth
			else
				Debug.LogError("Failed To Convert _EndPlatformWidth string: " + __EndPlatformWidth + " to float");
			
			// __WipeTime
			float __TmpWipeTime;
			if(float.TryParse(__WipeTime, NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpWipeTime))
				_WipeTime = __TmpWipeTime; //WipeTime
			else
				Debug.LogError("Failed To Convert _WipeTime string: " + __WipeTime + " to float");
			
			// __ComboTime
			float __TmpComboTime;
			// The same splitting rules apply as for _AvailableBonusID: "0.5|1.25" gives [0.5,
			// 1.25].
			string[] __Tmp_ComboTimeSplit = __ComboTime.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			for(int __Tmp_p = 0; __Tmp_p < __Tmp_ComboTimeSplit.Length; __Tmp_p++) {
				if(float.TryParse(__Tmp_ComboTimeSplit[__Tmp_p], NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpComboTime))
					_ComboTime.Add(__TmpComboTime);
				else {
					// NaN marks the failed entry while keeping the list length equal to the piece
					// count.
					_ComboTime.Add(float.NaN);
					Debug.LogError("Failed To Convert _ComboTime string: " + __Tmp_ComboTimeSplit[__Tmp_p] + " to float");
				}
			} //ComboTime
			
			// __StartBackColor
			string[] _Tmp__StartBackColor = __StartBackColor.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			// A wrong component count is only logged; parsing still goes on with however many
			// parts were found, and a missing r, g or b stays 0.
			if(_Tmp__StartBackColor.Length != 3 && _Tmp__StartBackColor.Length != 4)
				Debug.LogError("Incorrect number of parameters for Color32 in " + __StartBackColor);
			// The buffer holds at least three bytes, so indices 0 to 2 below are always valid. For
			// example, "200|100" gives [200, 100, 0], so blue becomes 0.
			byte[] __TmpStartBackColor = new byte[System.Math.Max(_Tmp__StartBackColor.Length, 3)];
			for(int __Tmp_p = 0; __Tmp_p < _Tmp__StartBackColor.Length; __Tmp_p++) {
				byte __TmpVal;
				// byte.TryParse rejects anything outside 0 to 255, so "300" or "-1" is logged and
				// that component stays 0.
				if(byte.TryParse(_Tmp__StartBackColor[__Tmp_p], NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpVal)) {
					__TmpStartBackColor[__Tmp_p] = __TmpVal;
				} else {
					Debug.LogError("Error parsing " + __StartBackColor + " Component: " + _Tmp__StartBackColor[__Tmp_p] + " parameter " + __Tmp_p + " of variable _StartBackColor");
				}
			}
			// Color32 is a struct, but _StartBackColor is a field, so these assignments change the
			// row's stored colour directly.
			_StartBackColor.r = __TmpStartBackColor[0];
			_StartBackColor.g = __TmpStartBackColor[1];
			_StartBackColor.b = __TmpStartBackColor[2];
			// With three components alpha is not touched, so it keeps the struct default of 0.
			// With five or more components the error is logged, only r, g and b are taken, and
			// alpha is also left alone.
			if(_Tmp__StartBackColor.Length == 4) 
				_StartBackColor.a = __TmpStartBackColor[3];
			
			// __EndBackColor
			string[] _Tmp__EndBackColor = __EndBackColor.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			// The end colour goes through the same steps as the start colour: split on '|', check
			// the count, fill a buffer of at least three bytes, then copy.
			if(_Tmp__EndBackColor.Length != 3 && _Tmp__EndBackColor.Length != 4)
				Debug.LogError("Incorrect number of parameters for Color32 in " + __EndBackColor);
			// For example, "10|20|30|255" fills four bytes and also sets alpha to 255.
			byte[] __TmpEndBackColor = new byte[System.Math.Max(_Tmp__EndBackColor.Length, 3)];
			for(int __Tmp_p = 0; __Tmp_p < _Tmp__EndBackColor.Length; __Tmp_p++) {
				byte __TmpVal;
				// A component that fails to parse leaves its byte at 0 and is reported with its
				// position, so "10|x|30" reports parameter 1.
				if(byte.TryParse(_Tmp__EndBackColor[__Tmp_p], NumberStyles.Any, CultureInfo.InvariantCulture, out __TmpVal)) {
					__TmpEndBackColor[__Tmp_p] = __TmpVal;
				} else {
					Debug.LogError("Error parsing " + __EndBackColor + " Component: " + _Tmp__EndBackColor[__Tmp_p] + " parameter " + __Tmp_p + " of variable _EndBackColor");
				}
			}
			_EndBackColor.r = __TmpEndBackColor[0];
			_EndBackColor.g = __TmpEndBackColor[1];
			_EndBackColor.b = __TmpEndBackColor[2];
			if(_Tmp__EndBackColor.Length == 4) 
				_EndBackColor.a = __TmpEndBackColor[3];
		}
		
		// IGoogle2uRow BEGIN
		public int Length { 
			// 23 is the number of data columns; the id string that the constructor takes first is
			// not counted.
			get { 
				return 23; 
			} 
		}
		/// <summary>
		/// Read-only indexer that forwards to GetStringDataByIndex, so row[0] is the zone.
		/// </summary>
		public string this[int i] { 
			get { 
				return GetStringDataByIndex(i);
			} 
		}
		/// <summary>
		/// Indices 0 to 22 map to the fields in declaration order, and any other index returns an
		/// empty string. ToString is called without a culture here, so the output can use the
		/// device locale even though parsing used the invariant culture.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string __ret = string.Empty;
			switch(index) {
				// For example, index 4 returns _FallSpeedClamp, so 0.75 prints as "0.75" under a
				// '.' locale and "0,75" under a ',' locale.
				case 0:
					__ret = this._Zone.ToString();
					break;
				case 1:
					__ret = this._ZoneType.ToString();
					break;
				case 2:
					__ret = this._PlatformCount.ToString();
					break;
				case 3:
					__ret = this._InitialSpawnOffsetMultiplier.ToString();
					break;
				case 4:
					__ret = this._FallSpeedClamp.ToString();
					break;
				case 5:
					__ret = this._JumpSpeedClamp.ToString();
					break;
				case 6:
					__ret = this._MinLocksCount.ToString();
					break;
				case 7:
					__ret = this._MaxLocksCount.ToString();
					break;
				case 8:
					__ret = this._MinRhythmPlatform.ToString();
					break;
				case 9:
					__ret = this._MaxRhythmPlatform.ToString();
					break;
				case 10:
					__ret = this._MinBonusPlatform.ToString();
					break;
				case 11:
					__ret = this._MaxBonusPlatform.ToString();
					break;
				case 12:
					// List<int>.ToString returns the type name, not the elements, so this case
					// never shows the stored ids.
					__ret = this._AvailableBonusID.ToString();
					break;
				case 13:
					__ret = this._StartPlatformSpeed_X.ToString();
					break;
				case 14:
					__ret = this._EndPlatformSpeed_X.ToString();
					break;
				case 15:
					__ret = this._MinPlatformHeight.ToString();
					break;
				case 16:
					__ret = this._MaxPlatformHeight.ToString();
					break;
				case 17:
					__ret = this._StartPlatformWidth.ToString();
					break;
				case 18:
					__ret = this._EndPlatformWidth.ToString();
					break;
				case 19:
					__ret = this._WipeTime.ToString();
					break;
				case 20:
					// Like case 12, this returns the list type name rather than the combo times.
					__ret = this._ComboTime.ToString();
					break;
				case 21:
					// Unity's Color32.ToString prints the four channels in RGBA form.
					__ret = this._StartBackColor.ToString();
					break;
				case 22:
					__ret = this._EndBackColor.ToString();
					break;
			}
			return __ret;
		}
		/// <summary>
		/// colID must match a field name exactly, including the leading underscore and letter case,
		/// since the switch compares strings ordinally. An unknown name returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string __ret = string.Empty;
			switch(colID) {
				case "_Zone":
					__ret = this._Zone.ToString();
					break;
				case "_ZoneType":
					__ret = this._ZoneType.ToString();
					break;
				case "_PlatformCount":
					__ret = this._PlatformCount.ToString();
					break;
				case "_InitialSpawnOffsetMultiplier":
					__ret = this._InitialSpawnOffsetMultiplier.ToString();
					break;
				case "_FallSpeedClamp":
					__ret = this._FallSpeedClamp.ToString();
					break;
				case "_JumpSpeedClamp":
					__ret = this._JumpSpeedClamp.ToString();
					break;
				case "_MinLocksCount":
					__ret = this._MinLocksCount.ToString();
					break;
				case "_MaxLocksCount":
					__ret = this._MaxLocksCount.ToString();
					break;
				case "_MinRhythmPlatform":
					__ret = this._MinRhythmPlatform.ToString();
					break;
				case "_MaxRhythmPlatform":
					__ret = this._MaxRhythmPlatform.ToString();
					break;
				case "_MinBonusPlatform":
					__ret = this._MinBonusPlatform.ToString();
					break;
				case "_MaxBonusPlatform":
					__ret = this._MaxBonusPlatform.ToString();
					break;
				case "_AvailableBonusID":
					__ret = this._AvailableBonusID.ToString();
					break;
				case "_StartPlatformSpeed_X":
					__ret = this._StartPlatformSpeed_X.ToString();
					break;
				case "_EndPlatformSpeed_X":
					__ret = this._EndPlatformSpeed_X.ToString();
					break;
				case "_MinPlatformHeight":
					__ret = this._MinPlatformHeight.ToString();
					break;
				case "_MaxPlatformHeight":
					__ret = this._MaxPlatformHeight.ToString();
					break;
				case "_StartPlatformWidth":
					__ret = this._StartPlatformWidth.ToString();
					break;
				case "_EndPlatformWidth":
					__ret = this._EndPlatformWidth.ToString();
					break;
				case "_WipeTime":
					__ret = this._WipeTime.ToString();
					break;
				case "_ComboTime":
					__ret = this._ComboTime.ToString();
					break;
				case "_StartBackColor":
					__ret = this._StartBackColor.ToString();
					break;
				case "_EndBackColor":
					__ret = this._EndBackColor.ToString();
					break;
			}
			return __ret;		
		}
		/// <summary>
		/// Produces one "{name : value} " segment per column in declaration order, with a trailing
		/// space after the last one; the two list columns show their type name.
		/// </summary>
		public override string ToString()
		{		
			string __TmpString = string.Empty;
			__TmpString += "{_Zone : " + this._Zone.ToString() + "} ";
			__TmpString += "{_ZoneType : " + this._ZoneType.ToString() + "} ";
			__TmpString += "{_PlatformCount : " + this._PlatformCount.ToString() + "} ";
			__TmpString += "{_InitialSpawnOffsetMultiplier : " + this._InitialSpawnOffsetMultiplier.ToString() + "} ";
			__TmpString += "{_FallSpeedClamp : " + this._FallSpeedClamp.ToString() + "} ";
			__TmpString += "{_JumpSpeedClamp : " + this._JumpSpeedClamp.ToString() + "} ";
			__TmpString += "{_MinLocksCount : " + this._MinLocksCount.ToString() + "} ";
			__TmpString += "{_MaxLocksCount : " + this._MaxLocksCount.ToString() + "} ";
			__TmpString += "{_MinRhythmPlatform : " + this._MinRhythmPlatform.ToString() + "} ";
			__TmpString += "{_MaxRhythmPlatform : " + this._MaxRhythmPlatform.ToString() + "} ";
			__TmpString += "{_MinBonusPlatform : " + this._MinBonusPlatform.ToString() + "} ";
			__TmpString += "{_MaxBonusPlatform : " + this._MaxBonusPlatform.ToString() + "} ";
			__TmpString += "{_AvailableBonusID : " + this._AvailableBonusID.ToString() + "} ";
			__TmpString += "{_StartPlatformSpeed_X : " + this._StartPlatformSpeed_X.ToString() + "} ";
			__TmpString += "{_EndPlatformSpeed_X : " + this._EndPlatformSpeed_X.ToString() + "} ";
			__TmpString += "{_MinPlatformHeight : " + this._MinPlatformHeight.ToString() + "} ";
			__TmpString += "{_MaxPlatformHeight : " + this._MaxPlatformHeight.ToString() + "} ";
			__TmpString += "{_StartPlatformWidth : " + this._StartPlatformWidth.ToString() + "} ";
			__TmpString += "{_EndPlatformWidth : " + this._EndPlatformWidth.ToString() + "} ";
			__TmpString += "{_WipeTime : " + this._WipeTime.ToString() + "} ";
			__TmpString += "{_ComboTime : " + this._ComboTime.ToString() + "} ";
			__TmpString += "{_StartBackColor : " + this._StartBackColor.ToString() + "} ";
			__TmpString += "{_EndBackColor : " + this._EndBackColor.ToString() + "} ";
			return __TmpString; 
		}
		// IGoogle2uRow END
	}

	/// <summary>
	/// Holds the loaded rows and gives typed and untyped lookups by row id; Google2uComponentBase
	/// and IGoogle2uDB define the shared contract.
	/// </summary>
	public class AllLevelData : Google2uComponentBase, IGoogle2uDB { 
		// Constructor
		public AllLevelData() {}

		// IGoogle2uDBComponent BEGIN
		public override void AddRowGeneric(List<string> input)	
		{
			// input must have at least 24 entries, or the List indexer throws
			// ArgumentOutOfRangeException. input[0] is the row id, which the row ignores, and
			// input[1] to input[23] are the columns in field order. Rows are appended, so call
			// order decides each row's index.
			this.Rows.Add(new AllLevelDataRow(input[0],input[1],input[2],input[3],input[4],input[5],input[6],input[7],input[8],input[9],input[10],input[11],input[12],input[13],input[14],input[15],input[16],input[17],input[18],input[19],input[20],input[21],input[22],input[23]));
		}
		
		// IGoogle2uDBComponent END
		public override void Clear()
		{
			// Only the row list is emptied; rowNames and rowIds are fixed and are not affected.
			this.Rows.Clear();
		}
		/// <summary>
		/// 64 names listed in the same order as rowIds, so rowNames[n] is the text of rowIds value
		/// n.
		/// </summary>
		public string[] rowNames = new string[] {"id_0","id_1","id_2","id_3","id_4","id_5","id_6","id_7","id_8","id_9","id_10","id_11","id_12","id_13","id_14","id_15","id_16","id_17","id_18","id_19","id_20","id_21","id_22","id_23","id_24","id_25","id_26","id_27","id_28","id_29","id_30","id_31","id_32","id_33","id_34","id_35","id_36","id_37","id_38","id_39","id_40","id_41","id_42","id_43","id_44","id_45","id_46","id_47","id_48","id_49","id_50","id_51","id_52","id_53","id_54","id_55","id_56","id_57","id_58","id_59","id_60","id_61","id_62","id_63"}; 
	/// <summary>
	/// Each enum value equals its zero-based position, and the lookups use that value directly as
	/// an index into Rows, so id_5 means the sixth row added.
	/// </summary>
	public enum rowIds {id_0,id_1,id_2,id_3,id_4,id_5,id_6,id_7,id_8,id_9,id_10,id_11,id_12,id_13,id_14,id_15,id_16,id_17,id_18,id_19,id_20,id_21,id_22,id_23,id_24,id_25,id_26,id_27,id_28,id_29,id_30,id_31,id_32,id_33,id_34,id_35,id_36,id_37,id_38,id_39,id_40,id_41,id_42,id_43,id_44,id_45,id_46,id_47,id_48,id_49,id_50,id_51,id_52,id_53,id_54,id_55,id_56,id_57,id_58,id_59,id_60,id_61,id_62,id_63};
		/// <summary>
		/// Rows is filled only through AddRowGeneric and emptied by Clear.
		/// </summary>
		public List<AllLevelDataRow> Rows = new List<AllLevelDataRow>();
		// Generic
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			// Stays null unless the lookup succeeds, so callers get null after any logged failure.
			IGoogle2uRow __RowToReturn = null;			
			try{
				 // Enum.Parse is case-sensitive, so "ID_3" fails. It also accepts numeric strings,
				 // so "5" means id_5. ArgumentOutOfRangeException derives from ArgumentException,
				 // so "id_10" with only 5 rows loaded is also caught below and logged as "not a
				 // member".
				 __RowToReturn = Rows[(int)System.Enum.Parse(typeof(rowIds),in_RowString)];
			}
			catch(System.ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return __RowToReturn;
		}
		
		// Generic
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow __RowToReturn = null;
			try{
				 // An index at or past Rows.Count makes the List indexer throw
				 // ArgumentOutOfRangeException, which the KeyNotFoundException handler does not
				 // catch, so that error reaches the caller.
				 __RowToReturn = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException __e){
				Debug.LogError(in_RowID + " not found: " + __e.Message);
			}
			return __RowToReturn;
		}
		
		// Specific
		public AllLevelDataRow GetRow(rowIds in_RowID)
		{
			AllLevelDataRow __RowToReturn = null;
			try{
				 // Same lookup as GetGenRow(rowIds), but typed as AllLevelDataRow so callers can
				 // read fields without casting. An id past the loaded rows likewise throws out of
				 // this method.
				 __RowToReturn = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException __e){
				Debug.LogError(in_RowID + " not found: " + __e.Message);
			}
			return 	__RowToReturn;
		}
		
		// Specific
		public AllLevelDataRow GetRow(string in_RowString)
		{
			AllLevelDataRow __RowToReturn = null;			
			try{
				 // Same parsing and catch behaviour as GetGenRow(string), so an unknown name and
				 // an index past the loaded rows both log and return null.
				 __RowToReturn = Rows[(int)System.Enum.Parse(typeof(rowIds),in_RowString)];
			}
			catch(System.ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return 	__RowToReturn;
		}		
	}

}
