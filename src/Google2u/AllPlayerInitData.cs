/*
 * Keeps the rows of a settings table that has a single row. AddRowGeneric builds each row from a
 * list of string cells and appends it to Rows. GetRow and GetGenRow turn a rowIds value, or its
 * name given as text, into a position in Rows. Rows must therefore be added in the same order as
 * the enum members; settings is member 0. Clear empties the list so the rows can be loaded again.
 */
using UnityEngine;
using System.Collections.Generic;
using Google2u;

namespace Google2u{
	public class AllPlayerInitData : Google2uComponentBase, IGoogle2uDB {
		/// <summary>
		/// Holds the same names, in the same order, as the rowIds members below.
		/// </summary>
		public string[] rowNames = new string[] { 
			"settings"
		};

		public List<AllPlayerInitDataRow> Rows = new List<AllPlayerInitDataRow>();

		/// <summary>
		/// Expects at least eight cells in the column order shown, with the ID in cell 0. A shorter
		/// list makes the input indexer throw before any row is added.
		/// </summary>
		public override void AddRowGeneric (System.Collections.Generic.List<string> input)
		{
			Rows.Add (new AllPlayerInitDataRow ( input[0] 			//ID
									,input[1] 			//MaxHealth
									,input[2] 			//MaxHealth_Tutorial
									,input[3] 			//CrystalValue
									,input[4] 			//RhythmValue
									,input[5] 			//DefaultSkinID
									,input[6] 			//DefaultTrackID
									,input[7] 			//InvulnerabilityTime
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
				// Enum.Parse is case-sensitive here, so "Settings" fails. A numeric string such as
				// "0" is accepted as member 0. An unknown name, a null string, or a number past
				// the end of Rows all raise ArgumentException or a subclass of it, which is
				// logged, and null is returned.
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
				// The enum value itself is the list index, so settings reads Rows[0] and that row
				// must already have been added.
				foundDBRow = Rows[(int)in_RowID];
			} catch (KeyNotFoundException e) {
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}

			return foundDBRow;
		}

		//Get single row Specific type - data based on rowId input 
		public  AllPlayerInitDataRow GetRow (rowIds in_RowID) {
			AllPlayerInitDataRow foundDBRow = null;

			try {
				foundDBRow = Rows[(int)in_RowID];
			} catch (KeyNotFoundException e) {
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}

			return foundDBRow;
		}

		public  AllPlayerInitDataRow GetRow (string in_RowString) {
			AllPlayerInitDataRow foundDBRow = null;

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
