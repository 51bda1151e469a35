/*
 * Keeps the rows of the skin table. AddRowGeneric builds each row from three string cells and
 * appends it to Rows. Lookups turn a rowIds value, or its name, into a position in Rows. Rows must
 * therefore be added in enum order: skin_1 first and skin_2 second.
 */
using UnityEngine;
using System.Collections.Generic;
using Google2u;

namespace Google2u{
	public class AllSkinData : Google2uComponentBase, IGoogle2uDB {
		/// <summary>
		/// The same names and order as the rowIds members. If rows are added or removed, both must
		/// be changed together.
		/// </summary>
		public string[] rowNames = new string[] { 
			"skin_1",
			"skin_2"
		};

		public List<AllSkinDataRow> Rows = new List<AllSkinDataRow>();

		public override void AddRowGeneric (System.Collections.Generic.List<string> input)
		{
			// Needs at least three cells, laid out as ID, SkinID, then SkinName.
			Rows.Add (new AllSkinDataRow ( input[0] 			//ID
									,input[1] 			//SkinID
									,input[2] 			//SkinName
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
				// For example, "skin_2" parses to member 1 and returns Rows[1]. "skin_3", a null
				// string, or a number with no matching row is logged, and null is returned.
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
		public  AllSkinDataRow GetRow (rowIds in_RowID) {
			AllSkinDataRow foundDBRow = null;

			try {
				// skin_1 reads Rows[0] and skin_2 reads Rows[1]. With only one row added, skin_2
				// has nothing at its position.
				foundDBRow = Rows[(int)in_RowID];
			} catch (KeyNotFoundException e) {
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}

			return foundDBRow;
		}

		public  AllSkinDataRow GetRow (string in_RowString) {
			AllSkinDataRow foundDBRow = null;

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
			skin_1,
			skin_2,
		}

	}
}
