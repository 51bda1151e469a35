/*
 * A reward kind and its amount. GameData.GetDailyBonus treats a Value of 0 as no reward.
 */
using Drasarex.MB.Core;

namespace Drasarex.MB.Data
{
	public class Reward
	{
		public RewardType RewardType;
		public int Value;
	}
}
