/*
 * Parses a single row of boss tuning numbers from spreadsheet cells and stores it in a list
 * reached through the rowIds enum. AddRowGeneric passes the raw cells to the AllBossDataRow
 * constructor, which reads each column as an int with invariant culture and logs any cell that
 * fails, leaving that field 0. The only row, settings, maps to index 0, so every lookup reads
 * Rows[0] and needs that row to have been added first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	/* Row: settings */
	[System.Serializable]
	public class AllBossDataRow : IGoogle2uRow
	{
		/// <summary>
		/// All seven fields are ints; a cell such as "2.5" fails int parsing, is logged and leaves
		/// 0.
		/// </summary>
		public int _BossHP;
		public int _BossDamage;
		public int _BombExplodeTime;
		public int _BossChargeTime;
		public int _BossDelayTime;
		public int _BossPlatformWidth;
		public int _BombSpawnFrequency;
		
		/// <summary>
		/// Each argument is one raw cell in column order; the seven numeric columns are parsed
		/// independently.
		/// </summary>
		public AllBossDataRow(string __ID, string __BossHP, string __BossDamage, string __BombExplodeTime, string __BossChargeTime, string __BossDelayTime, string __BossPlatformWidth, string __BombSpawnFrequency)
		{
			int _parsedint;
			// NumberStyles.Any with invariant culture accepts surrounding spaces and group
			// separators: " 1,200 " gives 1200.
			if(int.TryParse(__BossHP, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_BossHP = _parsedint;
			else
				Debug.LogError("Failed To Convert _BossHP string: " + __BossHP + " to int");


			// _parsedint is reused for every column; it is read only after a successful TryParse,
			// so a stale value never reaches a field.
			if(int.TryParse(__BossDamage, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_BossDamage = _parsedint;
			else
				Debug.LogError("Failed To Convert _BossDamage string: " + __BossDamage + " to int");


			if(int.TryParse(__BombExplodeTime, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_BombExplodeTime = _parsedint;
			else
				Debug.LogError("Failed To Convert _BombExplodeTime string: " + __BombExplodeTime + " to int");


			if(int.TryParse(__BossChargeTime, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_BossChargeTime = _parsedint;
			else
				Debug.LogError("Failed To Convert _BossChargeTime string: " + __BossChargeTime + " to int");


			if(int.TryParse(__BossDelayTime, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_BossDelayTime = _parsedint;
			else
				Debug.LogError("Failed To Convert _BossDelayTime string: " + __BossDelayTime + " to int");


			if(int.TryParse(__BossPlatformWidth, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_BossPlatformWidth = _parsedint;
			else
				Debug.LogError("Failed To Convert _BossPlatformWidth string: " + __BossPlatformWidth + " to int");


			if(int.TryParse(__BombSpawnFrequency, NumberStyles.Any, CultureInfo.InvariantCulture, out _parsedint))
				_BombSpawnFrequency = _parsedint;
			else
				Debug.LogError("Failed To Convert _BombSpawnFrequency string: " + __BombSpawnFrequency + " to int");
		}

		/// <summary>
		/// Seven columns, indexed 0 to 6 in declaration order.
		/// </summary>
		public int Length
		{
		get 
			{ 
				return 7;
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
		/// Returns the field at that column index as text; an index outside 0 to 6 returns an empty
		/// string.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string ret = string.Empty;
			switch(index) {
			case 0:
				ret = ((_BossHP).ToString());
			break;
			case 1:
				ret = ((_BossDamage).ToString());
			break;
			case 2:
				ret = ((_BombExplodeTime).ToString());
			break;
			case 3:
				ret = ((_BossChargeTime).ToString());
			break;
			case 4:
				ret = ((_BossDelayTime).ToString());
			break;
			case 5:
				ret = ((_BossPlatformWidth).ToString());
			break;
			case 6:
				ret = ((_BombSpawnFrequency).ToString());
			break;
			}
			return ret;
		}

		/// <summary>
		/// Expects the field name with its underscore, e.g. "_BossHP"; an unknown or differently
		/// cased name returns an empty string.
		/// </summary>
		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			switch(colID) {
			case "_BossHP":
				ret = ((_BossHP).ToString());
			break;
			case "_BossDamage":
				ret = ((_BossDamage).ToString());
			break;
			case "_BombExplodeTime":
				ret = ((_BombExplodeTime).ToString());
			break;
			case "_BossChargeTime":
				ret = ((_BossChargeTime).ToString());
			break;
			case "_BossDelayTime":
				ret = ((_BossDelayTime).ToString());
			break;
			case "_BossPlatformWidth":
				ret = ((_BossPlatformWidth).ToString());
			break;
			case "_BombSpawnFrequency":
				ret = ((_BombSpawnFrequency).ToString());
			break;
			}
			return ret;
		}

		/// <summary>
		/// Produces one line of "{name : value} " pairs covering all seven fields.
		/// </summary>
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "{" + "_BossHP" + " : " + ((_BossHP).ToString()) + "} ";
			ret += "{" + "_BossDamage" + " : " + ((_BossDamage).ToString()) + "} ";
			ret += "{" + "_BombExplodeTime" + " : " + ((_BombExplodeTime).ToString()) + "} ";
			ret += "{" + "_BossChargeTime" + " : " + ((_BossChargeTime).ToString()) + "} ";
			ret += "{" + "_BossDelayTime" + " : " + ((_BossDelayTime).ToString()) + "} ";
			ret += "{" + "_BossPlatformWidth" + " : " + ((_BossPlatformWidth).ToString()) + "} ";
			ret += "{" + "_BombSpawnFrequency" + " : " + ((_BombSpawnFrequency).ToString()) + "} ";
			return ret;
		}
	}

	public class AllBossData : Google2uComponentBase, IGoogle2uDB
	{
		public string[] rowNames = new string[]{"settings"};

		public List<AllBossDataRow> Rows = new List<AllBossDataRow>();
		/// <summary>
		/// Input needs at least eight cells, the first being the row ID, or the list indexer
		/// throws.
		/// </summary>
		public override void AddRowGeneric( List<string> input)
		{
			Rows.Add(new AllBossDataRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7]));
		}
		
		public override void Clear()
		{
			Rows.Clear();
		}
		
		
		
		/// <summary>
		/// settings = 0 ties the single row to Rows[0].
		/// </summary>
		public enum rowIds : int
		{
			settings = 0
		}

		/// <summary>
		/// Enum.Parse also accepts a numeric string, so "0" and "settings" both reach Rows[0];
		/// other names are logged and give null.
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
		/// Rows must hold the settings row before this is called, since the enum is used directly
		/// as a list index.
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
		/// Typed version of GetGenRow(rowIds), returning AllBossDataRow so its int fields can be
		/// read directly.
		/// </summary>
		public AllBossDataRow GetRow(rowIds in_RowID)
		{
			AllBossDataRow ret = null;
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
		/// Typed version of GetGenRow(string); on an unparsable name it logs and returns null.
		/// </summary>
		public AllBossDataRow GetRow(string in_RowString)
		{
			AllBossDataRow ret = null;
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
