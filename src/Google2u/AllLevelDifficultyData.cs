/*
 * Holds one spreadsheet table of level-difficulty integers as typed rows and looks them up by row
 * name. The sheet component turns each list of cell strings into an AllLevelDifficultyDataRow,
 * which parses every cell to an int when it is built. The row then serves its values back as
 * strings, either by column position or by column name. Row lookups turn a rowIds value into a
 * position in Rows, so rows must be added in the same order as the enumeration.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Google2u {
	//Row Class
	[System.Serializable()]
	public class AllLevelDifficultyDataRow:IGoogle2uRow
	{
		public int _ZonesInLevel;
		public int _BonusLevelIndex;
		public int _BossLevelIndex;
		public int _BonusLevelFrequency;
		public int _BossLevelFrequency;

		/// <summary>
		/// The __ID argument is accepted but not stored. With NumberStyles.Any and the invariant
		/// culture, text such as "1,200" parses to 1200. When a cell fails to parse, an error is
		/// logged and that field keeps its default of 0.
		/// </summary>
		public AllLevelDifficultyDataRow(string __ID, string __ZonesInLevel, string __BonusLevelIndex, string __BossLevelIndex, string __BonusLevelFrequency, string __BossLevelFrequency)
		{
			{var parsed = 0; if (int.TryParse(__ZonesInLevel, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out parsed)){_ZonesInLevel = parsed;}else{Debug.LogError("Failed To Convert _ZonesInLevel string: "+__ZonesInLevel+" to int");}};
			{var parsed = 0; if (int.TryParse(__BonusLevelIndex, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out parsed)){_BonusLevelIndex = parsed;}else{Debug.LogError("Failed To Convert _BonusLevelIndex string: "+__BonusLevelIndex+" to int");}};
			{var parsed = 0; if (int.TryParse(__BossLevelIndex, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out parsed)){_BossLevelIndex = parsed;}else{Debug.LogError("Failed To Convert _BossLevelIndex string: "+__BossLevelIndex+" to int");}};
			{var parsed = 0; if (int.TryParse(__BonusLevelFrequency, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out parsed)){_BonusLevelFrequency = parsed;}else{Debug.LogError("Failed To Convert _BonusLevelFrequency string: "+__BonusLevelFrequency+" to int");}};
			{var parsed = 0; if (int.TryParse(__BossLevelFrequency, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out parsed)){_BossLevelFrequency = parsed;}else{Debug.LogError("Failed To Convert _BossLevelFrequency string: "+__BossLevelFrequency+" to int");}};
		}

		/// <summary>
		/// This must match the number of cases handled in GetStringDataByIndex.
		/// </summary>
		public int Length{ get{ return 5;}}
		public string this[int i]{get{return GetStringDataByIndex(i);}}

		/// <summary>
		/// Positions 0 to 4 follow the constructor's column order, so 0 gives _ZonesInLevel and 4
		/// gives _BossLevelFrequency. Any other index returns string.Empty.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			var retString = string.Empty;
			switch(index){
				case 0:
				retString =_ZonesInLevel.ToString();
				break;
				case 1:
				retString =_BonusLevelIndex.ToString();
				break;
				case 2:
				retString =_BossLevelIndex.ToString();
				break;
				case 3:
				retString =_BonusLevelFrequency.ToString();
				break;
				case 4:
				retString =_BossLevelFrequency.ToString();
				break;
			}
			return retString;
		}
		/// <summary>
		/// The column name must match a field name exactly, leading underscore included. An unknown
		/// name returns string.Empty.
		/// </summary>
		public string GetStringData(string colID)
		{
			var retString = string.Empty;
			switch(colID){
				case "_ZonesInLevel":
				retString =_ZonesInLevel.ToString();
				break;
				case "_BonusLevelIndex":
				retString =_BonusLevelIndex.ToString();
				break;
				case "_BossLevelIndex":
				retString =_BossLevelIndex.ToString();
				break;
				case "_BonusLevelFrequency":
				retString =_BonusLevelFrequency.ToString();
				break;
				case "_BossLevelFrequency":
				retString =_BossLevelFrequency.ToString();
				break;
			}
			return retString;
		}

		public override string ToString ()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append( "{_ZonesInLevel : " + _ZonesInLevel.ToString() +"} " );
			stringBuilder.Append( "{_BonusLevelIndex : " + _BonusLevelIndex.ToString() +"} " );
			stringBuilder.Append( "{_BossLevelIndex : " + _BossLevelIndex.ToString() +"} " );
			stringBuilder.Append( "{_BonusLevelFrequency : " + _BonusLevelFrequency.ToString() +"} " );
			stringBuilder.Append( "{_BossLevelFrequency : " + _BossLevelFrequency.ToString() +"} " );
			return stringBuilder.ToString();
		}
	}

	//Sheet Class
	public class AllLevelDifficultyData:Google2uComponentBase, IGoogle2uDB
	{
		/// <summary>
		/// This lists the same names as rowIds, in the same order.
		/// </summary>
		public string [] rowNames = new string[]{"settings",};
		public List<AllLevelDifficultyDataRow> Rows = new List<AllLevelDifficultyDataRow>();

		/// <summary>
		/// input[0] is the row ID and input[1] to input[5] are the five numeric cells, so the list
		/// needs at least six entries.
		/// </summary>
		public override void AddRowGeneric(List<string> input)
		{
			Rows.Add(new AllLevelDifficultyDataRow(input[0], input[1], input[2], input[3], input[4], input[5]));
		}
		/// <summary>
		/// This empties Rows so a reload does not stack new rows on top of old ones.
		/// </summary>
		public override void Clear ()
		{
			Rows.Clear();
		}



		/// <summary>
		/// Each member's integer value is used as a position in Rows, so settings (0) reads
		/// Rows[0].
		/// </summary>
		public enum rowIds
		{
			settings,

		};

		/// <summary>
		/// Enum.Parse throws ArgumentException for an unknown name. ArgumentOutOfRangeException
		/// from the list indexer derives from it, so both an unknown name and a missing row are
		/// logged and give null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
				IGoogle2uRow retRow = null;
				try{
						retRow = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
				}catch(System.ArgumentException){
						Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
				}
				return retRow;
		}
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow retRow = null;
			try{
				retRow = Rows[(int)in_RowID];
			}catch(System.Collections.Generic.KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return retRow;
		}

		/// <summary>
		/// Returns the typed row, using the enumeration value directly as the list position.
		/// </summary>
		public AllLevelDifficultyDataRow GetRow(rowIds in_RowID)
		{
			AllLevelDifficultyDataRow retRow = null;
			try{
				retRow = Rows[(int)in_RowID];
			}catch(System.Collections.Generic.KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return retRow;
		}
		/// <summary>
		/// This works like the string overload of GetGenRow but returns the typed row. For example,
		/// "settings" parses to 0 and returns Rows[0].
		/// </summary>
		public AllLevelDifficultyDataRow GetRow(string in_RowString)
		{
			AllLevelDifficultyDataRow retRow = null;
			try{
				retRow = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			}catch(System.ArgumentException){
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return retRow;
		}
	}

}
