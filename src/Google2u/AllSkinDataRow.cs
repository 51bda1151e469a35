/*
 * Turns one skin row's cells into a numeric skin id and a trimmed name. The values can be read
 * back as text by position, with 0 for the id and 1 for the name, or by field name.
 */
using UnityEngine;
using System;
using System.Globalization;				
			
namespace Google2u {
	[Serializable]
	public class AllSkinDataRow : IGoogle2uRow {
		public int _SkinID; 
		public string _SkinName; 

		public AllSkinDataRow(string	__ID, 
			string	__SkinID, 
			string	__SkinName)
		{
			int parser_SkinID; 
			// Parses with the invariant culture and the same lenient flags as the other tables, so
			// " 2 " and "2.0" both give 2. A failure is logged and leaves 0.
			if(int.TryParse (__SkinID, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_SkinID)) { _SkinID = parser_SkinID; } else Debug.LogError("Failed To Convert _SkinID string: " + __SkinID  + " to int");
			// Only surrounding whitespace is removed. A null name cell makes Trim throw, so this
			// cell must be present.
			_SkinName = __SkinName.Trim();
		}

		public int Length { get { return 2; } }
		public string this [int i]
		{
			get 
			{
				return GetStringDataByIndex(i);
			}
		}

		/// <summary>
		/// Any index other than 0 or 1 returns an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string returnString = string.Empty;

			switch (index)
			{
				case 0: returnString = _SkinID.ToString(); break;
				case 1: returnString = _SkinName.ToString(); break;
			}
			return returnString;
		}

		public string GetStringData(string colID)
		{
			string returnString = string.Empty;

			switch (colID)
			{
				case "_SkinID": returnString = _SkinID.ToString(); break;
				case "_SkinName": returnString = _SkinName.ToString(); break;
			}
			return returnString;
		}

		public override string ToString() {
			string returnString = string.Empty;
			returnString += "{_SkinID : " +  _SkinID.ToString() + "} ";
			returnString += "{_SkinName : " +  _SkinName.ToString() + "} ";
			return returnString;
		}

	}	
}
