/*
 * Turns one row of string cells into typed fields. Each cell is parsed with the invariant culture.
 * When a cell fails to parse, the error is logged and the field keeps its default of 0. The
 * indexer, GetStringDataByIndex, GetStringData and ToString then read the fields back as text,
 * either by a 0-based column position or by field name.
 */
using UnityEngine;
using System;
using System.Globalization;				
			
namespace Google2u {
	[Serializable]
	public class AllPlayerInitDataRow : IGoogle2uRow {
		/// <summary>
		/// The seven typed values, filled only by the constructor. A failed parse leaves the field
		/// at 0 rather than stopping construction.
		/// </summary>
		public int _MaxHealth; 
		public int _MaxHealth_Tutorial; 
		public int _CrystalValue; 
		public int _RhythmValue; 
		public int _DefaultSkinID; 
		public int _DefaultTrackID; 
		public float _InvulnerabilityTime; 

		/// <summary>
		/// Arguments follow the cell order of AddRowGeneric in the table class, with the ID first.
		/// </summary>
		public AllPlayerInitDataRow(string	__ID, 
			string	__MaxHealth, 
			string	__MaxHealth_Tutorial, 
			string	__CrystalValue, 
			string	__RhythmValue, 
			string	__DefaultSkinID, 
			string	__DefaultTrackID, 
			string	__InvulnerabilityTime)
		{
			int parser_MaxHealth; 
			// These flags allow a sign on either side, surrounding spaces, a decimal point and an
			// exponent, but not thousands separators. So " 100 ", "100-" (read as -100), "100.0"
			// and "1e2" (100) all succeed. "100.5", "1,000" and a null string fail, and are
			// logged.
			if(int.TryParse (__MaxHealth, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_MaxHealth)) { _MaxHealth = parser_MaxHealth; } else Debug.LogError("Failed To Convert _MaxHealth string: " + __MaxHealth  + " to int");
			int parser_MaxHealth_Tutorial; 
			// The same rules apply to every integer column below. Each cell is parsed on its own,
			// so one bad cell does not affect the others.
			if(int.TryParse (__MaxHealth_Tutorial, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_MaxHealth_Tutorial)) { _MaxHealth_Tutorial = parser_MaxHealth_Tutorial; } else Debug.LogError("Failed To Convert _MaxHealth_Tutorial string: " + __MaxHealth_Tutorial  + " to int");
			int parser_CrystalValue; 
			if(int.TryParse (__CrystalValue, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_CrystalValue)) { _CrystalValue = parser_CrystalValue; } else Debug.LogError("Failed To Convert _CrystalValue string: " + __CrystalValue  + " to int");
			int parser_RhythmValue; 
			if(int.TryParse (__RhythmValue, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_RhythmValue)) { _RhythmValue = parser_RhythmValue; } else Debug.LogError("Failed To Convert _RhythmValue string: " + __RhythmValue  + " to int");
			int parser_DefaultSkinID; 
			if(int.TryParse (__DefaultSkinID, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_DefaultSkinID)) { _DefaultSkinID = parser_DefaultSkinID; } else Debug.LogError("Failed To Convert _DefaultSkinID string: " + __DefaultSkinID  + " to int");
			int parser_DefaultTrackID; 
			if(int.TryParse (__DefaultTrackID, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_DefaultTrackID)) { _DefaultTrackID = parser_DefaultTrackID; } else Debug.LogError("Failed To Convert _DefaultTrackID string: " + __DefaultTrackID  + " to int");
			float parser_InvulnerabilityTime; 
			// With the invariant culture, "0.5" always parses as half a unit, whatever the device
			// locale is. "0,5" fails, because no thousands separator is allowed.
			if(float.TryParse (__InvulnerabilityTime, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_InvulnerabilityTime)) { _InvulnerabilityTime = parser_InvulnerabilityTime; } else Debug.LogError("Failed To Convert _InvulnerabilityTime string: " + __InvulnerabilityTime  + " to float");
		}

		/// <summary>
		/// Counts only the seven typed columns. The ID is not among them, so valid indexes are 0 to
		/// 6.
		/// </summary>
		public int Length { get { return 7; } }
		public string this [int i]
		{
			get 
			{
				return GetStringDataByIndex(i);
			}
		}

		/// <summary>
		/// Index 0 is _MaxHealth, which is cell 1 in AddRowGeneric's input, so positions here sit
		/// one lower than there. Any other index falls through the switch and returns an empty
		/// string. ToString runs in the current culture, so _InvulnerabilityTime 0.5 can print as
		/// "0,5" on a comma-decimal locale.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string returnString = string.Empty;

			switch (index)
			{
				case 0: returnString = _MaxHealth.ToString(); break;
				case 1: returnString = _MaxHealth_Tutorial.ToString(); break;
				case 2: returnString = _CrystalValue.ToString(); break;
				case 3: returnString = _RhythmValue.ToString(); break;
				case 4: returnString = _DefaultSkinID.ToString(); break;
				case 5: returnString = _DefaultTrackID.ToString(); break;
				case 6: returnString = _InvulnerabilityTime.ToString(); break;
			}
			return returnString;
		}

		/// <summary>
		/// Matches the field names exactly, including the leading underscore and the case. So
		/// "MaxHealth" returns an empty string rather than a value.
		/// </summary>
		public string GetStringData(string colID)
		{
			string returnString = string.Empty;

			switch (colID)
			{
				case "_MaxHealth": returnString = _MaxHealth.ToString(); break;
				case "_MaxHealth_Tutorial": returnString = _MaxHealth_Tutorial.ToString(); break;
				case "_CrystalValue": returnString = _CrystalValue.ToString(); break;
				case "_RhythmValue": returnString = _RhythmValue.ToString(); break;
				case "_DefaultSkinID": returnString = _DefaultSkinID.ToString(); break;
				case "_DefaultTrackID": returnString = _DefaultTrackID.ToString(); break;
				case "_InvulnerabilityTime": returnString = _InvulnerabilityTime.ToString(); break;
			}
			return returnString;
		}

		/// <summary>
		/// Produces one "{name : value} " block per field, in declaration order. The output keeps a
		/// trailing space after the last block.
		/// </summary>
		public override string ToString() {
			string returnString = string.Empty;
			returnString += "{_MaxHealth : " +  _MaxHealth.ToString() + "} ";
			returnString += "{_MaxHealth_Tutorial : " +  _MaxHealth_Tutorial.ToString() + "} ";
			returnString += "{_CrystalValue : " +  _CrystalValue.ToString() + "} ";
			returnString += "{_RhythmValue : " +  _RhythmValue.ToString() + "} ";
			returnString += "{_DefaultSkinID : " +  _DefaultSkinID.ToString() + "} ";
			returnString += "{_DefaultTrackID : " +  _DefaultTrackID.ToString() + "} ";
			returnString += "{_InvulnerabilityTime : " +  _InvulnerabilityTime.ToString() + "} ";
			return returnString;
		}

	}	
}
