/*
 * Editor-created asset listing music tracks. Each track holds a full clip, a preview clip, a price
 * and take type, plus a serialized DailyQuestData exposed read-only.
 */
using System.Collections.Generic;
using UnityEngine;
using Drasarex.MB.Core;
using System;

namespace Drasarex.MB.Data
{
    [CreateAssetMenu(fileName = "Assets/_Prefabs/ScriptableObjects/TrackDataAsset", menuName = "Custom/Create TrackDataAsset")]
    public class TrackDataAsset : ScriptableObject
    {
        /// <summary>
        /// Unlike SkinDataAsset, this has no lookup method; the list itself is public.
        /// </summary>
        public List<TrackData> trackData = new List<TrackData>();
    }

    [Serializable]
    public class TrackData : IConditionTaken
    {
        public int id;
        public string name;
        public AudioClip track;
        public AudioClip previewTrack;
        public ResourceType priceCurrency;
        public int priceValue;
        public TakenType takenType;

        [SerializeField]
        private DailyQuestData _questData;
        public DailyQuestData QuestData
        {
            get
            {
                return _questData;
            }
        }
    }
}
