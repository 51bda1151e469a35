/*
 * Pairs a reward type with the sprite for a daily bonus slot; it is serializable for setup in the
 * Inspector.
 */
using System;
using UnityEngine;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	[Serializable]
	public class DailyBonusItemSprite
	{
		public RewardType rewardType;
		public Sprite dailyBonusSprite;
	}
}
