/*
 * Shows progress through the current level as a row of zone markers, labels for the current and
 * next level, and a marker under the furthest zone reached. The first Activate runs Init once: it
 * creates one marker per zone, tags each as bonus, boss or ordinary, fills the level labels, and
 * places the max-reached marker half a second later. After that the panel reacts to static events.
 * Completed zones are marked, a new level re-tags the existing markers, and colour events tint the
 * marker underlay and pass the tint on. Once a bonus level starts, only the colour and marker-hide
 * handlers stay subscribed.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using static Drasarex.MB.Data.DB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class LevelPanel : UIElement
    {
        [SerializeField]
        private GameObject zoneItemPrefab;
        [SerializeField]
        private LevelItem currentLevelItem;
        [SerializeField]
        private LevelItem nextLevelItem;
        [SerializeField]
        private Image maxCompleteZoneImg;
        [SerializeField]
        private Image maxCompleteZoneImgBack;
        [SerializeField]
        private Transform levelZoneItems;
        /// <summary>
        /// Filled once by InitZoneItems in zone order, so list index i holds zone i + 1;
        /// ResetZoneItems relies on that mapping.
        /// </summary>
        private List<ZoneItem> zoneItems = new List<ZoneItem>();
        /// <summary>
        /// Guards Init so that a later Activate does not instantiate a second set of zone markers.
        /// </summary>
        private bool isInited = false;
        /// <summary>
        /// Turns a 0–255 offset into Color channel units; for example, an offset of 51 gives 0.2.
        /// </summary>
        private float colorOffset => UIManager.Instance.UnderlayColorOffset / 255f;

        /// <summary>
        /// Raised with the darkened underlay colour so other views can use the same tint.
        /// </summary>
        public static event Action<Color> OnColorChanged;

        protected override void OnEnable()
        {
            base.OnEnable();
            // These are static events, so each subscription here has a matching removal in
            // OnDisable.
            Player.OnZonesReachedChange += UpdateZoneItems;
            Player.OnNewLevelReached += ResetZoneItems;
            PlayerDataManager.OnMaxLevelZoneReached += DisableMaxCompletedMarker;
            PlayerDataManager.OnMaxCompletedLevelChanged += UpdateLevelItems;
            // Two overloads share this name: this event binds the (Color, Color) one, and
            // OnBonusTaken binds the SpecialZoneType one.
            InGameColorManager.OnColorChanged += UpdateMatUnderlayColor;
            Player.OnBonusTaken += UpdateMatUnderlayColor;
            BonusLevelManager.OnBonusLevelStarted += BonusZone;
        }

        protected override void OnDisable()
        {
            Player.OnZonesReachedChange -= UpdateZoneItems;
            Player.OnNewLevelReached -= ResetZoneItems;
            PlayerDataManager.OnMaxLevelZoneReached -= DisableMaxCompletedMarker;
            PlayerDataManager.OnMaxCompletedLevelChanged -= UpdateLevelItems;
            InGameColorManager.OnColorChanged -= UpdateMatUnderlayColor;
            Player.OnBonusTaken -= UpdateMatUnderlayColor;
            BonusLevelManager.OnBonusLevelStarted -= BonusZone;
            base.OnDisable();
        }

        protected override void Activate()
        {
            // Init runs before base.Activate so the zone markers and labels exist by the time the
            // panel is shown.
            Init();
            base.Activate();
        }

        private void Init()
        {
            if (isInited)
                return;

            // The marker is hidden first; StartInitMarker shows it only after it has been moved to
            // the right zone.
            DisableMaxCompletedMarker();
            InitZoneItems();
            UpdateLevelItems();
            StartCoroutine(StartInitMarker());
            isInited = true;
        }

        private void InitZoneItems()
        {
            ZoneItem zoneItem;
            GameObject zoneItemObj;
            ZoneTypeEnum zoneType = ZoneTypeEnum.Undefined;

            // Zones are 1-based, running from 1 to ZonesInLevel; a count of zero creates no
            // markers.
            for (int i = 1; i <= DB.GameData.LevelDifficultyData.ZonesInLevel; i++)
            {
                zoneItemObj = Instantiate(zoneItemPrefab, levelZoneItems);
                // Unity names instantiated copies with a "(Clone)" suffix; this cuts the name at
                // the last "(" and appends the index, so "ZoneItem(Clone)" becomes "ZoneItem 1".
                int cloneIndexPosition = zoneItemObj.name.LastIndexOf("(");
                zoneItemObj.name = zoneItemObj.name.Remove(cloneIndexPosition);
                zoneItemObj.name = string.Format("{0} {1}", zoneItemObj.name, i);
                zoneItem = zoneItemObj.GetComponent<ZoneItem>();

                if (zoneItem != null)
                {
                    // Bonus is checked before boss, so a zone that passes both checks is shown as
                    // Bonus.
                    if (PlayerDataManager.Instance.CheckBonusZone(i))
                        zoneType = ZoneTypeEnum.Bonus;
                    else if (PlayerDataManager.Instance.CheckBossZone(i))
                        zoneType = ZoneTypeEnum.Boss;
                    else
                        zoneType = ZoneTypeEnum.Undefined;

                    zoneItem.Init(i, zoneType);
                    zoneItems.Add(zoneItem);
                }
            }

            // Moving the next-level label to the last sibling places it after the newly added zone
            // markers.
            nextLevelItem.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Reuses the markers already created, without creating or destroying any, and re-tags each
        /// one for the new level with the same 1-based index.
        /// </summary>
        private void ResetZoneItems()
        {
            DisableMaxCompletedMarker();
            int zoneIndex;
            ZoneTypeEnum zoneType = ZoneTypeEnum.Undefined;

            for (int i = 0; i < zoneItems.Count; i++)
            {
                zoneIndex = i + 1;

                if (PlayerDataManager.Instance.CheckBonusZone(zoneIndex))
                    zoneType = ZoneTypeEnum.Bonus;
                else if (PlayerDataManager.Instance.CheckBossZone(zoneIndex))
                    zoneType = ZoneTypeEnum.Boss;
                else
                    zoneType = ZoneTypeEnum.Undefined;

                zoneItems[i].Init(zoneIndex, zoneType);
            }
        }

        private void InitMaxCompletedMarker()
        {
            // No match when MaxLevelZoneReached is 0 or larger than the number of markers; in that
            // case the marker stays hidden through UpdateMaxCompletedMarker(null).
            ZoneItem item = zoneItems.FirstOrDefault(i => i.ZoneIndex == PlayerDataManager.Instance.MaxLevelZoneReached);
            RectTransform rect = maxCompleteZoneImgBack.GetComponent<RectTransform>();

            if (item != null)
            {
                RectTransform itemRect = item.GetComponent<RectTransform>();
                // Only x is copied from the zone marker; the max-reached marker keeps its own y.
                rect.anchoredPosition = new Vector2(itemRect.anchoredPosition.x, rect.anchoredPosition.y);
            }

            UpdateMaxCompletedMarker(item);
        }

        private void UpdateZoneItems(int zoneIndex)
        {
            ZoneItem item = zoneItems.FirstOrDefault(i => i.ZoneIndex == zoneIndex);
            // onInit is false here, so the marker shows only if this zone is below the max
            // reached. With MaxLevelZoneReached at 5, completing zone 3 shows it and completing
            // zone 5 hides it.
            UpdateMaxCompletedMarker(item, false);

            if (item != null)
                item.MarkAsCompleted();
        }

        private void UpdateMaxCompletedMarker(ZoneItem item, bool onInit = true)
        {
            // On init the marker shows whenever a matching zone exists; otherwise the zone must
            // lie below the max reached.
            bool isActivate = item != null && (onInit || item.ZoneIndex < PlayerDataManager.Instance.MaxLevelZoneReached);
            maxCompleteZoneImg.enabled = isActivate;
            maxCompleteZoneImgBack.enabled = isActivate;
        }

        private void DisableMaxCompletedMarker()
        {
            maxCompleteZoneImg.enabled = false;
            maxCompleteZoneImgBack.enabled = false;
        }
        private void UpdateLevelItems()
        {
            // With MaxCompletedLevel 7, the labels read 7 and 8.
            currentLevelItem.Init(PlayerDataManager.Instance.MaxCompletedLevel);
            nextLevelItem.Init(PlayerDataManager.Instance.MaxCompletedLevel + 1);
        }
        private IEnumerator StartInitMarker()
        {
            // The marker reads the zone marker's anchoredPosition, so positioning waits half a
            // second after the markers are instantiated.
            yield return WaitFor.GetWaitForSecond(0.5f);
            InitMaxCompletedMarker();
        }

        private void UpdateMatUnderlayColor(Color upper, Color lower)
        {
            // Darkens only the upper colour, keeping its alpha; lower is not used. For example,
            // (0.8, 0.6, 0.4) with an offset of 0.2 gives (0.6, 0.4, 0.2).
            Color underColor = new Color(upper.r - colorOffset, upper.g - colorOffset, upper.b - colorOffset, upper.a);
            maxCompleteZoneImgBack.color = underColor;
            OnColorChanged?.Invoke(underColor);
        }

        private void UpdateMatUnderlayColor(SpecialZoneType zoneType)
        {
            // Only the four timed bonus types recolour the underlay; other zone types leave it
            // unchanged.
            switch (zoneType)
            {
                case SpecialZoneType.LeapZone:
                case SpecialZoneType.MultiplierZone:
                case SpecialZoneType.DestructableWholeZone:
                case SpecialZoneType.SlowDownZone:
                    BonusData bonusData = DB.GameData.GetBonusData(zoneType);
                    // Goes through the same path as colour-manager changes, so only StartBackColor
                    // affects the tint.
                    UpdateMatUnderlayColor(bonusData.StartBackColor, bonusData.EndBackColor);
                    break;
            }
        }

        /// <summary>
        /// Handles a bonus level start: drops zone and level progress handling, while marker hiding
        /// and the underlay colour keep reacting.
        /// </summary>
        private void BonusZone()
        {
            BonusLevelManager.OnBonusLevelStarted -= BonusZone;
            Player.OnZonesReachedChange -= UpdateZoneItems;
            Player.OnNewLevelReached -= ResetZoneItems;
            PlayerDataManager.OnMaxCompletedLevelChanged -= UpdateLevelItems;
        }
    }
}
