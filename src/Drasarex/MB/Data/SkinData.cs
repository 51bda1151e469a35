/*
 * Editor-created asset listing skins with lookup by ID. Each skin holds its material, mesh,
 * preview scale, price and take type, plus a DailyQuestData set in the inspector and exposed
 * read-only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Drasarex.MB.Core;

namespace Drasarex.MB.Data
{
    [CreateAssetMenu(fileName = "Assets/_Prefabs/ScriptableObjects/SkinDataAsset", menuName = "Custom/Create SkinDataAsset")]
    public class SkinDataAsset : ScriptableObject
    {
        public List<SkinData> skinData = new List<SkinData>(); 

        /// <summary>
        /// Returns null when no skin has the ID. With duplicate IDs, it returns the first one in
        /// list order.
        /// </summary>
        public SkinData GetSkinData(int ID)
        {
            return skinData.FirstOrDefault(s => s.id == ID);
        }
    }

    [Serializable]
    public class SkinData : IConditionTaken
    {
        public int id;
        public string name;
        public Material skinMaterial;
        public Mesh skinMesh;
        public float previewScale;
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
