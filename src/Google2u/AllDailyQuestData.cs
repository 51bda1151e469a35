/*
 * Parses the daily quest table from spreadsheet cells into one row object per quest and keeps them
 * in a list indexed by the rowIds enum. AddRowGeneric passes raw cells to the AllDailyQuestDataRow
 * constructor, which reads four int columns with invariant culture, logging any failure and
 * leaving 0, and trims the two text columns. dailyQuest_1 through dailyQuest_7 map to indexes 0 to
 * 6, so rows must be added in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	/* Row: dailyQuest_1, dailyQuest_2, dailyQuest_3, dailyQuest_4, dailyQuest_5, dailyQuest_6, dailyQuest_7 */
	[System.Serializable]
	public class AllDailyQuestDataRow : IGoogle2uRow
	{
		/// <summary>
		/// Four int columns followed by two trimmed text columns, in the order GetStringDataByIndex
		/// uses.
		/// </summary>
		public int _QuestType;
		public int _QuestTarget;
		public int _RewardType;
		public int _RewardValue;
		public string _Description;
		public string _QuestProgressTitle;
		
		/// <summary>
		/// Each number column is parsed independently; the text columns are copied after trimming.
		/// </summary>
		public AllDailyQuestDataRow(string __ID, string __QuestType, string __QuestTarget, string __RewardType, string __RewardValue, string __Description, string __QuestProgressTitle)
		{
			int _parsedint;
			// NumberStyles.Any with invariant culture accepts spaces and group separators: "1,000"
			// gives 1000.
			if(int.TryParse(__QuestType, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_QuestType = _parsedint;
			else
				Debug.LogError("Failed To Convert _QuestType string: " + __QuestType + " to int");


			if(int.TryParse(__QuestTarget, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_QuestTarget = _parsedint;
			else
				Debug.LogError("Failed To Convert _QuestTarget string: " + __QuestTarget + " to int");


			if(int.TryParse(__RewardType, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_RewardType = _parsedint;
			else
				Debug.LogError("Failed To Convert _RewardType string: " + __RewardType + " to int");


			if(int.TryParse(__RewardValue, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_RewardValue = _parsedint;
			else
				Debug.LogError("Failed To Convert _RewardValue string: " + __RewardValue + " to int");
			
			// Trim removes only leading and trailing whitespace; inner spacing and line breaks are
			// kept.
			_Description = __Description.Trim();
			_QuestProgressTitle = __QuestProgressTitle.Trim();
		}

		/// <summary>
		/// Six columns, indexed 0 to 5 in declaration order.
		/// </summary>
		public int Length
		{
		get 
			{ 
				return 6;
			}
		}
		public string this[int i]
		{
			get
			{ 
				return GetStringDataByIndex(i); 
			}
		}
		/// <summary>
		/// Column index to text; indexes 4 and 5 return the trimmed strings, and anything outside 0
		/// to 5 returns an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;
			switch(index) {
			case 0:
				ret = ((_QuestType).ToString());
			break;
			case 1:
				ret = ((_QuestTarget).ToString());
			break;
			case 2:
				ret = ((_RewardType).ToString());
			break;
			case 3:
				ret = ((_RewardValue).ToString());
			break;
			case 4:
				ret = ((_Description).ToString());
			break;
			case 5:
				ret = ((_QuestProgressTitle).ToString());
			break;
			}
			return ret;
		}

		/// <summary>
		/// Needs the exact underscored field name, e.g. "_QuestTarget"; no match returns an empty
		/// string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			switch(colID) {
			case "_QuestType":
				ret = ((_QuestType).ToString());
			break;
			case "_QuestTarget":
				ret = ((_QuestTarget).ToString());
			break;
			case "_RewardType":
				ret = ((_RewardType).ToString());
			break;
			case "_RewardValue":
				ret = ((_RewardValue).ToString());
			break;
			case "_Description":
				ret = ((_Description).ToString());
			break;
			case "_QuestProgressTitle":
				ret = ((_QuestProgressTitle).ToString());
			break;
			}
			return ret;
		}

		/// <summary>
		/// Produces one line of "{name : value} " pairs for all six fields.
		/// </summary>
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{" + "_QuestType" + " : " + ((_QuestType).ToString()) + "} ";
			ret += "{" + "_QuestTarget" + " : " + ((_QuestTarget).ToString()) + "} ";
			ret += "{" + "_RewardType" + " : " + ((_RewardType).ToString()) + "} ";
			ret += "{" + "_RewardValue" + " : " + ((_RewardValue).ToString()) + "} ";
			ret += "{" + "_Description" + " : " + ((_Description).ToString()) + "} ";
			ret += "{" + "_QuestProgressTitle" + " : " + ((_QuestProgressTitle).ToString()) + "} ";
			return ret;
		}
	}

	/// <summary>
	/// The rowIds values double as positions in Rows.
	/// </summary>
	public class AllDailyQuestData : Google2uComponentBase, IGoogle2uDB
	{
		public string[] rowNames = new string[]{"dailyQuest_1","dailyQuest_2","dailyQuest_3","dailyQuest_4","dailyQuest_5","dailyQuest_6","dailyQuest_7"};

		public List<AllDailyQuestDataRow> Rows = new List<AllDailyQuestDataRow>();
		public override void AddRowGeneric( List<string> input)
		{
			// Input needs seven cells, ID first; each call appends, so the order of calls sets
			// each row's index.
			Rows.Add(new AllDailyQuestDataRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6]));
		}
		
		public override void Clear()
		{
			Rows.Clear();
		}
		
		
		
		/// <summary>
		/// dailyQuest_1 = 0 through dailyQuest_7 = 6, so each name's number is one more than its
		/// index.
		/// </summary>
		public enum rowIds : int
		{
			dailyQuest_1 = 0,
			dailyQuest_2 = 1,
			dailyQuest_3 = 2,
			dailyQuest_4 = 3,
			dailyQuest_5 = 4,
			dailyQuest_6 = 5,
			dailyQuest_7 = 6
		}

		/// <summary>
		/// "dailyQuest_7" parses to 6 and returns Rows[6]; an unknown name or a missing row is
		/// caught as ArgumentException, logged, and gives null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow ret = null;
			try
			{
				ret = Rows[(int)Enum.Parse(typeof (rowIds), in_RowString)];
			}
			catch(System.ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return ret;
		}
		
		/// <summary>
		/// Uses the enum as a list index, so Rows must already hold at least (int)in_RowID + 1
		/// rows.
		/// </summary>
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow ret = null;
			try
			{
				ret = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException _snfe)
			{
				Debug.LogError(in_RowID + " not found: " + _snfe.Message);
			}
			return ret;
		}
		
		/// <summary>
		/// Typed form of GetGenRow(rowIds) returning the concrete quest row.
		/// </summary>
		public AllDailyQuestDataRow GetRow(rowIds in_RowID)
		{
			AllDailyQuestDataRow ret = null;
			try
			{
				ret = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException _snfe)
			{
				Debug.LogError(in_RowID + " not found: " + _snfe.Message);
			}
			return ret;
		}

		/// <summary>
		/// Typed form of GetGenRow(string); an unparsable name logs and returns null.
		/// </summary>
		public AllDailyQuestDataRow GetRow(string in_RowString)
		{
			AllDailyQuestDataRow ret = null;
			try
			{
				ret = Rows[(int)Enum.Parse(typeof (rowIds), in_RowString)];
			}
			catch(System.ArgumentException)
			{
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return ret;
		}
	}
}
