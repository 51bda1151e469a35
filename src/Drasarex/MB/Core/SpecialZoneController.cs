/*
 * Decides which platforms in a zone carry a bonus and which bonus each one gets.
 * GetPlatformBonusList turns a zone's level data into ascending platform-count thresholds spaced
 * by random gaps. GetSpecialZoneType is called with a running platform count and hands out a bonus
 * type each time the next threshold is reached, picked at random or in order from the zone's bonus
 * IDs. Once the count passes the current zone's platform total, it switches to the next zone's
 * thresholds and counts from zero, until OnZoneChange rebuilds everything for the new zone.
 */
using System;
using System.Collections.Generic;
using Drasarex.MB.Data;
using UnityEngine;
using UnityEngine.Serialization;

namespace Drasarex.MB.Core
{
    public class SpecialZoneController : MonoBehaviour
    {
        [SerializeField] private Material bonusParticlesMat;
        
        private List<int> AvailableBonusID = new List<int>();
        /// <summary>
        /// Not reset on zone change, so sequential picks carry on across zones;
        /// GetSpecialZoneSequential wraps it when a list is shorter.
        /// </summary>
        private int sequentialIndex = 0;
        /// <summary>
        /// Cumulative platform counts at which bonuses fall, in ascending order;
        /// currentBonusPlatformIndex points at the next unused one.
        /// </summary>
        private List<int> currentBonusPlatforms = new List<int>();
        private int currentBonusPlatformIndex = 0;
        private int currentZoneIndex = 1;
        /// <summary>
        /// Set once the running count exceeds the current zone's platforms; from then on
        /// nextZonePlatformCount, incremented once per call, replaces the caller's count.
        /// </summary>
        private bool gotFromNextZoneData = false;
        private int nextZonePlatformCount = 0;

        private void Awake()
        {
            if (GameManager.Instance != null)
            {
                currentZoneIndex = GameManager.Instance.CurrentZoneIndex;
                GetPlatformBonusList(currentZoneIndex);
            }
        }

        private void OnEnable()
        {
            AddListeners();
        }

        private void OnDisable()
        {
            RemoveListeners();
        }

        private void AddListeners()
        {
            Player.OnBonusChestHit += ChangeBonusParticleTexture;
            GameManager.OnZoneChanged += OnZoneChange;
        }

        private void RemoveListeners()
        {
            Player.OnBonusChestHit -= ChangeBonusParticleTexture;
            GameManager.OnZoneChanged -= OnZoneChange;
        }

        private void ChangeBonusParticleTexture(SpecialZoneType type)
        {
            // Sets the particle material's main texture from the UI sprite for the bonus type that
            // was hit.
            bonusParticlesMat.SetTexture("_MainTex", UIManager.Instance.GetBonusItemSprite(type).texture);
        }

        internal SpecialZoneType GetSpecialZoneType(int platformCount, SpecialZoneRandomizationTypeEnum randomizationType = SpecialZoneRandomizationTypeEnum.Random)
        {
            SpecialZoneType specialZoneType = SpecialZoneType.NotDefined;

            if (platformCount > DB.GameData.GetLevelData(currentZoneIndex).PlatformCount)
            {
                if (!gotFromNextZoneData)
                {
                    gotFromNextZoneData = true;
                    GetPlatformBonusList(GameManager.Instance.NextZoneIndex);
                    // GetPlatformBonusList has already reset the index; the thresholds now count
                    // platforms into the next zone.
                    currentBonusPlatformIndex = 0;
                }
                nextZonePlatformCount++;
            }

            // All thresholds are used up, or none were built because the zone has no bonus IDs.
            if (currentBonusPlatformIndex > currentBonusPlatforms.Count - 1)
            {
                return specialZoneType;
            }
            
            platformCount = gotFromNextZoneData ? nextZonePlatformCount : platformCount;

            // Only one threshold is consumed per call, even if the count has jumped past several.
            // Example: with thresholds 6, 13 and 18, a count of 5 yields NotDefined, while 6
            // yields a bonus and moves on to 13.
            if (platformCount >= currentBonusPlatforms[currentBonusPlatformIndex])
            {
                switch (randomizationType)
                {
                    case SpecialZoneRandomizationTypeEnum.Random:
                        specialZoneType = GetSpecialZoneRandom();
                        break;
                    case SpecialZoneRandomizationTypeEnum.Sequential:
                        specialZoneType = GetSpecialZoneSequential();
                        break;
                    default:
                        specialZoneType = SpecialZoneType.NotDefined;
                        break;
                }
                currentBonusPlatformIndex++;
            }
            else
            {
                specialZoneType = SpecialZoneType.NotDefined;
            }

            return specialZoneType;
        }

        private SpecialZoneType GetSpecialZoneRandom()
        {
            int randomID = UnityEngine.Random.Range(0, AvailableBonusID.Count);
            return (SpecialZoneType)AvailableBonusID[randomID];
        }

        private SpecialZoneType GetSpecialZoneSequential()
        {
            // Checked before indexing, so a shorter list from a new zone does not overrun.
            if (sequentialIndex >= AvailableBonusID.Count)
            {
                sequentialIndex = 0;
            }

            SpecialZoneType specialZoneType = (SpecialZoneType)AvailableBonusID[sequentialIndex];
            sequentialIndex++;
            return specialZoneType;
        }
        
        /// <summary>
        /// Sets new random for next platform positions counting
        /// </summary>
        private void GetPlatformBonusList(int zoneIndex)
        {
            LevelData currentLevelData = DB.GameData.GetLevelData(zoneIndex);

            AvailableBonusID = currentLevelData.AvailableBonusID;
            currentBonusPlatforms.Clear();
            currentBonusPlatformIndex = 0;

            // With no bonus IDs the threshold list stays empty, so GetSpecialZoneType returns
            // NotDefined before it would pick.
            if (AvailableBonusID.Count > 0)
            {
                int randomNumber;
                int totalValue = 0;
                int platformCount = currentLevelData.PlatformCount;

                // Keeps adding gaps while another minimum gap could still fit. Example: 20
                // platforms, min 5 and max 8 (the int Range excludes 8): gaps of 6, 7 and 5 give
                // thresholds 6, 13 and 18, and 18 + 5 > 20 ends the loop.
                while ((totalValue + currentLevelData.MinBonusPlatform) <= platformCount)
                {
                    randomNumber = UnityEngine.Random.Range(currentLevelData.MinBonusPlatform, currentLevelData.MaxBonusPlatform);
                    totalValue += randomNumber;
                    // A gap that overshoots the platform count is not stored, and that total also
                    // ends the loop.
                    if (totalValue <= platformCount)
                    {
                        currentBonusPlatforms.Add(totalValue);
                    }
                }
            }
        }

        private void OnZoneChange(int zoneIndex)
        {
            gotFromNextZoneData = false;
            currentZoneIndex = zoneIndex;
            nextZonePlatformCount = 0;

            // Builds fresh random thresholds for the new zone, replacing any that were drawn
            // earlier during the look-ahead.
            GetPlatformBonusList(currentZoneIndex);
        }
    }
}
