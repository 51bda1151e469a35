/*
 * Keeps the rows of a retry settings table that has a single row. AddRowGeneric builds each row
 * from string cells and appends it to Rows. Lookups by rowIds value or by name use the enum value
 * as the position in Rows. So row order must follow the enum, where settings is 0. Clear empties
 * the list for a reload.
 */
using UnityEngine;
using System.Collections.Generic;
using Google2u;

namespace Google2u{
	public class AllRetryWindowData : Google2uComponentBase, IGoogle2uDB {
		public string[] rowNames = new string[] { 
			"settings"
		};

		public List<AllRetryWindowDataRow> Rows = new List<AllRetryWindowDataRow>();

		/// <summary>
		/// Needs at least six cells, with the ID in cell 0. The last two cells hold '|'-separated
		/// number lists.
		/// </summary>
		public override void AddRowGeneric (System.Collections.Generic.List<string> input)
		{
			Rows.Add (new AllRetryWindowDataRow ( input[0] 			//ID
									,input[1] 			//CountdownTimer
									,input[2] 			//ResourceType
									,input[3] 			//RetryCost
									,input[4] 			//BuyResourceCount
									,input[5] 			//BuyResourcePrice
								));
		}

		public override void Clear ()
		{
			Rows.Clear ();
		}

		//Get single row - data based on rowId input 
		public  IGoogle2uRow GetGenRow (string in_RowString) {
			IGoogle2uRow foundDBRow = null;
			try {
				// Enum.Parse is case-sensitive. Unknown names, a null string and numbers past the
				// end of Rows all end in a logged error and a null result.
				foundDBRow = Rows [(int)(rowIds)System.Enum.Parse (typeof(rowIds), in_RowString)];
			} catch (System.ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}

			return foundDBRow;
		}

		public  IGoogle2uRow GetGenRow (rowIds in_RowID) {
			IGoogle2uRow foundDBRow = null;

			try {
				foundDBRow = Rows[(int)in_RowID];
			} catch (KeyNotFoundException e) {
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}

			return foundDBRow;
		}

		//Get single row Specific type - data based on rowId input 
		public  AllRetryWindowDataRow GetRow (rowIds in_RowID) {
			AllRetryWindowDataRow foundDBRow = null;

			try {
				// settings maps to Rows[0], so that row must have been added before this call.
				foundDBRow = Rows[(int)in_RowID];
			} catch (KeyNotFoundException e) {
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}

			return foundDBRow;
		}

		public  AllRetryWindowDataRow GetRow (string in_RowString) {
			AllRetryWindowDataRow foundDBRow = null;

			try {
				foundDBRow = Rows [(int)(rowIds)System.Enum.Parse (typeof(rowIds), in_RowString)];
			} catch (System.ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}

			return foundDBRow;
		}
		public enum rowIds
		{
			settings,
		}

	}
}
