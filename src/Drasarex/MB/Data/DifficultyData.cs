/*
 * One sheet row of difficulty settings: platform size and speed multipliers, and the reward for
 * that difficulty.
 */
using Drasarex.MB.Core;
using Google2u;
using UnityEngine;

namespace Drasarex.MB.Data
{
	public class DifficultyData
	{
		public int Difficulty;
		public float PlatformStartSizeMultiplier;
		public float PlatformEndSizeMultiplier;
		public float PlatformStartSpeedMultiplier;
		public float PlatformEndSpeedMultiplier;
		public Reward DifficultyReward;
	}
}
