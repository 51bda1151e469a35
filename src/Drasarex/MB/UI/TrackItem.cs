/*
 * Holds one track's data and reports it as locked unless its id is among the player's bought track
 * ids; IsLocked is recomputed on each read.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
	public class TrackItem : MonoBehaviour
	{
		private TrackData TrackData;
		public bool IsLocked { get { return !PlayerDataManager.Instance.BoughtTracksID.Any(item => item == TrackData.id); } }

		public void Init(TrackData trackData)
		{
			TrackData = trackData;
		}
	}
}
