using UnityEngine;
using System.Collections.Generic;
using System;

namespace Google2u{
	/// <summary>
	/// Holds the interface strings in sheet order. rowIds values are used directly as list
	/// indices, so row N must be the Nth row added.
	/// </summary>
	public class LocalizationData : Google2uComponentBase, IGoogle2uDB{
		public enum rowIds{
		ID_LOADING,
		ID_LOADING_ASSETS,
		ID_LOADING_SCENE,
		ID_TAP_TO_START,
		ID_TAP,
		ID_LONG_TAP,
		ID_TAP_TO_SKIP,
		ID_TAP_TO_RETURN,
		ID_ENOUGH_TO_RESTART,
		ID_GAME_OVER,
		ID_FAILED,
		ID_COMPLETED,
		ID_MUSIC_ON,
		ID_MUSIC_OFF,
		ID_SFX_ON,
		ID_SFX_OFF,
		ID_TODAY,
		ID_DAY_X,
		ID_GET_REWARD,
		ID_REWARD,
		ID_REWARD_FOR_DAILY_BONUS,
		ID_MAX_LEVEL,
		ID_RUSH,
		ID_MULTIPLY,
		ID_SLOWDOWN,
		ID_DESTRUCTION,
		ID_UNDEFINED,
		ID_RUSH_DESCRIPTION,
		ID_MULTIPLY_DESCRIPTION,
		ID_SLOWDOWN_DESCRIPTION,
		ID_DESTRUCTION_DESCRIPTION,
		ID_QUEST_DESTROY_PLATFORMS,
		ID_QUEST_PICK_UP_MULTIPLY,
		ID_QUEST_PROGRESS		}

		/// <summary>
		/// Kept in the same order as rowIds. Both need updating together when rows change.
		/// </summary>
		public string [] rowNames = new string[] {
			"ID_LOADING", 
            "ID_LOADING_ASSETS", 
            "ID_LOADING_SCENE", 
            "ID_TAP_TO_START", 
            "ID_TAP", 
            "ID_LONG_TAP", 
            "ID_TAP_TO_SKIP", 
            "ID_TAP_TO_RETURN", 
            "ID_ENOUGH_TO_RESTART", 
            "ID_GAME_OVER", 
            "ID_FAILED", 
            "ID_COMPLETED", 
            "ID_MUSIC_ON", 
            "ID_MUSIC_OFF", 
            "ID_SFX_ON", 
            "ID_SFX_OFF", 
            "ID_TODAY", 
            "ID_DAY_X", 
            "ID_GET_REWARD", 
            "ID_REWARD", 
            "ID_REWARD_FOR_DAILY_BONUS", 
            "ID_MAX_LEVEL", 
            "ID_RUSH", 
            "ID_MULTIPLY", 
            "ID_SLOWDOWN", 
            "ID_DESTRUCTION", 
            "ID_UNDEFINED", 
            "ID_RUSH_DESCRIPTION", 
            "ID_MULTIPLY_DESCRIPTION", 
            "ID_SLOWDOWN_DESCRIPTION", 
            "ID_DESTRUCTION_DESCRIPTION", 
            "ID_QUEST_DESTROY_PLATFORMS", 
            "ID_QUEST_PICK_UP_MULTIPLY", 
            "ID_QUEST_PROGRESS", 
            };
		public List<LocalizationDataRow> Rows = new List<LocalizationDataRow>();
		/// <summary>
		/// input must hold at least 13 cells: the STRING_ID at 0, then the 12 languages in
		/// constructor order. Fewer cells throw ArgumentOutOfRangeException.
		/// </summary>
		public override void AddRowGeneric(List<string> input) {
			Rows.Add(new LocalizationDataRow(input[0], //STRING_ID
							input[1], //EN
							input[2], //RU
							input[3], //IT
							input[4], //ZH_CN
							input[5], //JA
							input[6], //KO
							input[7], //VI
							input[8], //FR
							input[9], //DE
							input[10], //ES
							input[11], //AR
							input[12]  //NL
							));
		}

		public override void Clear(){
			Rows.Clear();
		}

		/// <summary>
		/// An unknown id, or one whose index exceeds Rows.Count, is caught and logged and null is
		/// returned, so DB.Localize falls back to the id itself.
		/// </summary>
		public IGoogle2uRow GetGenRow (string in_RowString){
			IGoogle2uRow _tempRow = null;
			try {
				_tempRow = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			} catch(ArgumentException) {
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			return _tempRow;
		}
	}
}
