/*
 * Runs the on-screen countdowns for active bonus zones, with at most one counter per zone type.
 * Counter objects are pooled: a finished counter moves from the active list to an idle list and is
 * reused before any new prefab is instantiated. Each BonusCounterItem reports back through the
 * OnTimerEnd callback given to Init. Static events announce each counter start and the moment the
 * last active counter ends.
 */
using Drasarex.MB.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class CounterManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject bonusCounterItemPrefab;

        [SerializeField]
        private Transform bonusCountersHolder;

        /// <summary>
        /// Idle counters ready for reuse; activeBonusCounterItems holds the ones currently counting
        /// down.
        /// </summary>
        private List<BonusCounterItem> bonusCounterItems = new List<BonusCounterItem>();
        private List<BonusCounterItem> activeBonusCounterItems = new List<BonusCounterItem>();

        public static CounterManager Instance { get; private set; }

        /// <summary>
        /// Starting with empty delegates lets the events be invoked without a null check even when
        /// nothing has subscribed.
        /// </summary>
        public static event Action OnAllCountersEnd = () => { };
        public static event Action OnCountersStart = () => { };

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void StartCounter(SpecialZoneType zoneType, float timerValue)
        {
            var countItem = activeBonusCounterItems.FirstOrDefault(i => i.CounterType == zoneType);

            if (countItem == null)
            {
                if (bonusCounterItems.Count > 0)
                {
                    countItem = bonusCounterItems[0];
                    bonusCounterItems.Remove(countItem);
                    activeBonusCounterItems.Add(countItem);
                }
                else
                {
                    var inst = Instantiate(bonusCounterItemPrefab, bonusCountersHolder);
                    countItem = inst.GetComponent<BonusCounterItem>();
                    if (countItem != null)
                    {
                        activeBonusCounterItems.Add(countItem);
                    }
                }
            }           

            // Init runs on every call, so starting a zone type that already has a running counter
            // restarts that counter with the new timer value instead of adding a second one.
            countItem.Init(zoneType, timerValue, OnTimerEnd);

            OnCountersStart();
        }

        /// <summary>
        /// Returns the finished counter to the idle pool, and fires OnAllCountersEnd only when this
        /// was the last active counter.
        /// </summary>
        private void OnTimerEnd(SpecialZoneType zoneType)
        {
            var countItem = activeBonusCounterItems.FirstOrDefault(i => i.CounterType == zoneType);

            activeBonusCounterItems.Remove(countItem);

            bonusCounterItems.Add(countItem);

            if (activeBonusCounterItems.Count == 0)
            {
                OnAllCountersEnd();
            }
        }
    }
}
