/*
 * A serializable entry pairing a zone type with its sprite and with the colors for its completed
 * and uncompleted states, set in the Inspector.
 */
using System;
using UnityEngine;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
	[Serializable]
	public class ZoneItemTypeSprite
	{
		public ZoneTypeEnum zoneType;
		public Sprite zoneTypeSprite;
		public Color completedColor;
		public Color uncompletedColor;
	}
}
