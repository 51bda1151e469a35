/*
 * Pairs a quest type with a sprite; it is serializable for setup in the Inspector.
 */
using System;
using UnityEngine;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	[Serializable]
	public class DailyQuestItemSprite
	{
		public QuestType questType;
		public Sprite sprite;
	}
}
