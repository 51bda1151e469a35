/*
 * Turns one row of string cells into typed retry settings: a float, two ints and two lists of
 * ints. Scalars are parsed with the invariant culture, and a failure is logged and leaves 0. Each
 * list cell is split on '|' and every piece is parsed in turn. The accessors read the values back
 * by a 0-based column position or by field name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;				
			
namespace Google2u {
	[Serializable]
	public class AllRetryWindowDataRow : IGoogle2uRow {
		public float _CountdownTimer; 
		public int _ResourceType; 
		public int _RetryCost; 
		/// <summary>
		/// One entry per non-empty '|' piece of the cell. These two lists are parsed independently,
		/// so their lengths can differ.
		/// </summary>
		public List<int> _BuyResourceCount; 
		public List<int> _BuyResourcePrice; 

		public AllRetryWindowDataRow(string	__ID, 
			string	__CountdownTimer, 
			string	__ResourceType, 
			string	__RetryCost, 
			string	__BuyResourceCount, 
			string	__BuyResourcePrice)
		{
			// Both lists are created before parsing, so they are never null, even when the cell is
			// empty.
			_BuyResourceCount = new List<int>(); 
			_BuyResourcePrice = new List<int>(); 
			float parser_CountdownTimer; 
			// Accepts forms like " 30 ", "2.5" or "1e1" under the invariant culture. A failure
			// keeps 0 and only logs the error.
			if(float.TryParse (__CountdownTimer, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_CountdownTimer)) { _CountdownTimer = parser_CountdownTimer; } else Debug.LogError("Failed To Convert _CountdownTimer string: " + __CountdownTimer  + " to float");
			int parser_ResourceType; 
			if(int.TryParse (__ResourceType, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_ResourceType)) { _ResourceType = parser_ResourceType; } else Debug.LogError("Failed To Convert _ResourceType string: " + __ResourceType  + " to int");
			int parser_RetryCost; 
			if(int.TryParse (__RetryCost, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parser_RetryCost)) { _RetryCost = parser_RetryCost; } else Debug.LogError("Failed To Convert _RetryCost string: " + __RetryCost  + " to int");
			 int __BuyResourceCount_val;
			char[] __BuyResourceCount_Deliminators = "|".ToCharArray();
			// RemoveEmptyEntries drops empty pieces. So "10||20|" gives two pieces and "" gives
			// none, which leaves an empty list. A null cell makes Split throw.
			string[] __BuyResourceCount_stringArray = __BuyResourceCount.Split(__BuyResourceCount_Deliminators,System.StringSplitOptions.RemoveEmptyEntries);
			for( int i =0; i < __BuyResourceCount_stringArray.Length; i++ ) {
				// A bad piece still adds 0, so later entries keep their positions. For example,
				// "10|x|30" yields [10, 0, 30] plus one logged error.
				if(int.TryParse (__BuyResourceCount_stringArray[i], NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out __BuyResourceCount_val)) { _BuyResourceCount.Add(__BuyResourceCount_val); } else { _BuyResourceCount.Add(0); Debug.LogError("Failed To Convert _BuyResourceCount string: " + __BuyResourceCount_stringArray[i]  + " to int"); }
			}
			 int __BuyResourcePrice_val;
			char[] __BuyResourcePrice_Deliminators = "|".ToCharArray();
			string[] __BuyResourcePrice_stringArray = __BuyResourcePrice.Split(__BuyResourcePrice_Deliminators,System.StringSplitOptions.RemoveEmptyEntries);
			for( int i =0; i < __BuyResourcePrice_stringArray.Length; i++ ) {
				// The same rule applies as for the counts: "5|abc" becomes [5, 0] and the error is
				// logged.
				if(int.TryParse (__BuyResourcePrice_stringArray[i], NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out __BuyResourcePrice_val)) { _BuyResourcePrice.Add(__BuyResourcePrice_val); } else { _BuyResourcePrice.Add(0); Debug.LogError("Failed To Convert _BuyResourcePrice string: " + __BuyResourcePrice_stringArray[i]  + " to int"); }
			}
		}

		/// <summary>
		/// Five typed columns, without the ID, so valid indexes are 0 to 4.
		/// </summary>
		public int Length { get { return 5; } }
		public string this [int i]
		{
			get 
			{
				return GetStringDataByIndex(i);
			}
		}

		/// <summary>
		/// Positions are one lower than the cell positions in AddRowGeneric's input, so cell 1
		/// (CountdownTimer) is index 0 here. An index out of range returns an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string returnString = string.Empty;

			switch (index)
			{
				case 0: returnString = _CountdownTimer.ToString(); break;
				case 1: returnString = _ResourceType.ToString(); break;
				case 2: returnString = _RetryCost.ToString(); break;
				case 3: returnString = _BuyResourceCount.ToString(); break;
				case 4: returnString = _BuyResourcePrice.ToString(); break;
			}
			return returnString;
		}

		/// <summary>
		/// The key must match a field name exactly, with its leading underscore. Anything else
		/// returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string returnString = string.Empty;

			switch (colID)
			{
				case "_CountdownTimer": returnString = _CountdownTimer.ToString(); break;
				case "_ResourceType": returnString = _ResourceType.ToString(); break;
				case "_RetryCost": returnString = _RetryCost.ToString(); break;
				case "_BuyResourceCount": returnString = _BuyResourceCount.ToString(); break;
				case "_BuyResourcePrice": returnString = _BuyResourcePrice.ToString(); break;
			}
			return returnString;
		}

		public override string ToString() {
			string returnString = string.Empty;
			returnString += "{_CountdownTimer : " +  _CountdownTimer.ToString() + "} ";
			returnString += "{_ResourceType : " +  _ResourceType.ToString() + "} ";
			returnString += "{_RetryCost : " +  _RetryCost.ToString() + "} ";
			returnString += "{_BuyResourceCount : " +  _BuyResourceCount.ToString() + "} ";
			returnString += "{_BuyResourcePrice : " +  _BuyResourcePrice.ToString() + "} ";
			return returnString;
		}

	}	
}
