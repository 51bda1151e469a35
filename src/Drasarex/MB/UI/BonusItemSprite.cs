/*
 * Pairs a special zone type with a sprite; it is serializable so it can be set in the Inspector.
 */
using System;
using UnityEngine;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	[Serializable]
	public class BonusItemSprite
	{
		public SpecialZoneType zoneType;
		public Sprite sprite;
	}
}
