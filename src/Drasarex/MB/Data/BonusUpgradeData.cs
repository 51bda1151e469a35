using System.Collections.Generic;
using Drasarex.MB.Core;
using FullSerializer;

namespace Drasarex.MB.Data
{
	/// <summary>
	/// Upgrade level of each upgradable bonus, saved with the player data.
	/// </summary>
	[fsObject]
	public class BonusUpgradeData
	{
		[fsProperty]
		public Dictionary<SpecialZoneType, int> currentBonusLevels = new Dictionary<SpecialZoneType, int>();
	}
}
