/*
 * Holds the game's shared UI lookup tables and keeps the text underlay material in step with the
 * background gradient. Each sprite lookup does a linear first-match search over an
 * inspector-filled list. On a miss it logs and returns null, so callers must handle null. The
 * underlay colour is recomputed whenever InGameColorManager publishes new gradient colours or the
 * player takes a bonus. The object persists across scene loads as a singleton.
 */
using Drasarex.MB.Core;
using Drasarex.MB.UI;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.Data
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to run Awake, and never cleared by this class.
        /// </summary>
        public static UIManager Instance { get; private set; }

        /// <summary>
        /// Amount in 0..255 byte units subtracted from each RGB channel of the upper gradient
        /// colour to get the underlay colour.
        /// </summary>
        [SerializeField]
        private int underlayColorOffset = 10;
        public int UnderlayColorOffset => underlayColorOffset;

        /// <summary>
        /// Each lookup list is searched in order, so with duplicate keys only the first entry is
        /// ever returned.
        /// </summary>
        [SerializeField]
        private List<ZoneItemTypeSprite> zoneItemTypeSprites = new List<ZoneItemTypeSprite>();
        [SerializeField]
        private List<ResourceItem> resourceIcons = new List<ResourceItem>();
        [SerializeField]
        private List<DailyBonusItemSprite> dailyBonusIcons = new List<DailyBonusItemSprite>();
        [SerializeField]
        private List<DailyQuestItemSprite> dailyQuestIcons = new List<DailyQuestItemSprite>(); 
        [SerializeField]
        private List<BonusItemSprite> bonusItemIcons = new List<BonusItemSprite>();
        [SerializeField]
        private List<Sprite> retryBuyItemIcons = new List<Sprite>();

        [SerializeField]
        private Material underlayMaterial;

        [SerializeField]
        private Color notEnoughResource;
        public Color NotEnoughResource => notEnoughResource;


        /// <summary>
        /// A second copy, for example one from reloading a scene that contains this object,
        /// destroys itself so that only the persistent first instance stays.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// The two events carry different arguments, so they bind to the two UpdateMatUnderlayColor
        /// overloads: one takes a colour pair and the other takes a bonus type.
        /// </summary>
        private void OnEnable()
        {
            InGameColorManager.OnColorChanged += UpdateMatUnderlayColor;
            Player.OnBonusTaken += UpdateMatUnderlayColor;
        }
        private void OnDisable()
        {
            InGameColorManager.OnColorChanged -= UpdateMatUnderlayColor;
            Player.OnBonusTaken -= UpdateMatUnderlayColor;
        }
       
        /// <summary>
        /// Returns the icon of the first entry whose resourceType matches, or null with a log
        /// message when no entry exists for that type.
        /// </summary>
        public Sprite GetResourceIcon(ResourceType type)
        {
            Sprite newIcon = null;

            var resourceItem = resourceIcons.FirstOrDefault(i => i.resourceType == type);
            if (resourceItem != null)
            {
                newIcon = resourceItem.icon;
            }
            else
            {
                Debug.LogFormat("ERROR! Can`t return {0} icon", type.ToString());
            }

            return newIcon;
        }

        public Sprite GetDailyBonusItemSprite(RewardType rewardType)
        {
            Sprite dailyBonus = null;

            var newIcon = dailyBonusIcons.FirstOrDefault(i => i.rewardType == rewardType);
            if (newIcon != null)
            {
                dailyBonus = newIcon.dailyBonusSprite;
            }
            else
            {
                Debug.LogFormat("ERROR! Can`t return {0} icon", rewardType.ToString());
            }

            return dailyBonus;
        }

        public Sprite GetDailyQuestSprite(QuestType questType)
        {
            Sprite dailyQuestSprite = null;

            var newIcon = dailyQuestIcons.FirstOrDefault(i => i.questType == questType);
            if (newIcon != null)
            {
                dailyQuestSprite = newIcon.sprite;
            }
            else
            {
                Debug.LogFormat("ERROR! Can`t return {0} icon", questType.ToString());
            }

            return dailyQuestSprite;
        }

        /// <summary>
        /// Unlike the other getters, this returns the whole entry rather than only its sprite, so
        /// callers get null, not a null sprite, when no entry matches.
        /// </summary>
        public ZoneItemTypeSprite GetZoneItemSprite(ZoneTypeEnum zoneType)
        {
            var sprite = zoneItemTypeSprites.FirstOrDefault(i => i.zoneType == zoneType);

            if (sprite == null)
            { Debug.LogFormat("ERROR! Can`t return {0} icon", zoneType.ToString()); }


            return sprite;
        }

        public Sprite GetBonusItemSprite(SpecialZoneType bonusType)
        {
            Sprite bonusSprite = null;

            var newIcon = bonusItemIcons.FirstOrDefault(i => i.zoneType == bonusType);
            if (newIcon != null)
            {
                bonusSprite = newIcon.sprite;
            }
            else
            {
                Debug.LogFormat("ERROR! Can`t return {0} icon", bonusType.ToString());
            }

            return bonusSprite;
        }

        /// <summary>
        /// Only the upper bound is checked here; an index equal to or above the list count logs a
        /// message and returns null.
        /// </summary>
        public Sprite GetRetryBuyItemSprite(int index)
        {
            Sprite retryBuyItemSprite = null;
            if (index < retryBuyItemIcons.Count)
            {
                retryBuyItemSprite = retryBuyItemIcons[index];
            }
            else
            {
                Debug.Log("ERROR! Index is out of array bounds");
            }

            return retryBuyItemSprite;
        }

        /// <summary>
        /// The underlay is the upper gradient colour darkened by the same amount on each channel,
        /// down to 0 at most. For example, with an offset of 10, (200, 150, 5) becomes (190, 140, 0)
        /// and alpha stays unchanged.
        /// </summary>
        private void UpdateMatUnderlayColor(Color upper, Color lower)
        {
            // Converting to Color32 maps each 0..1 float channel to a 0..255 byte, so the offset
            // is applied in byte steps.
            Color32 upperColor = upper;
            // Mathf.Max clamps the value before the byte cast, so a channel below the offset
            // becomes 0 instead of wrapping to a high value.
            upperColor = new Color32((byte)Mathf.Max(0, upperColor.r - underlayColorOffset), (byte)Mathf.Max(0, upperColor.g - underlayColorOffset), (byte)Mathf.Max(0, upperColor.b - underlayColorOffset), upperColor.a);

            // Setting the colour on the material changes the underlay of every TextMeshPro text
            // that uses this material.
            underlayMaterial.SetColor(ShaderUtilities.ID_UnderlayColor, upperColor);
        }

        /// <summary>
        /// Only these four bonus types change the underlay, and any other type is ignored; the
        /// lower colour is passed on but the other overload does not use it.
        /// </summary>
        private void UpdateMatUnderlayColor(SpecialZoneType zoneType)
        {
            switch (zoneType)
            {
                case SpecialZoneType.LeapZone:
                case SpecialZoneType.DestructableWholeZone:
                case SpecialZoneType.SlowDownZone:
                case SpecialZoneType.MultiplierZone:
                    var data = DB.GameData.GetBonusData(zoneType);
                    UpdateMatUnderlayColor(data.StartBackColor, data.EndBackColor);
                    break;
            }
        }



    }

}
