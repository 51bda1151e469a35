/*
 * Places collectible rhythm objects on a share of the platforms that WorldSpawner creates. On each
 * zone change, DefineResourceSpawn draws an ascending list of platform counts. Each OnSpawned call
 * compares the running count with the next entry, and once it is reached takes a pooled rhythm and
 * puts it beside the platform or on a jump arc above it. The arc points are built in Start from
 * the player's jump parameters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using Drasarex.MB.UI;

namespace Drasarex.MB.Core
{
    public class ResourceSpawnController : MonoBehaviour
    {
        /// <summary>
        /// The number of members sets the range of the random roll in SpawnRhythm.
        /// </summary>
        private enum PointDefinePositionEnum 
        { 
            UnderPlatform, 
            ByPlayerMovementCurve 
        }

        [SerializeField] private Pooler rhythmPooler;
        [SerializeField] private Pooler rhythmFlyPooler;
        [SerializeField] private Pooler heartPooler;
        [SerializeField] private float offsetY = -1.5f;
        [SerializeField] private float offsetX = .5f;
        [SerializeField] private int maxCurvePointCount = 6;

        /// <summary>
        /// Index of the next threshold in currentResourcePlatforms; it only moves forward until the
        /// next zone change resets it.
        /// </summary>
        private int currentResourcePlatformsIndex;
        private List<Vector3> pointsCurve = new List<Vector3>();
        private List<int> currentResourcePlatforms = new List<int>();

        public static event Action<Transform, Platform> OnFirstRhythmInPlatform = (a, b) => { };

        public static ResourceSpawnController Instance { get; private set; }
        public Pooler RhythmFlyPooler { get { return rhythmFlyPooler; } }
        public Pooler RhythmPooler { get { return rhythmPooler; } }
        public Pooler HeartPooler { get { return heartPooler; } }

        /// <summary>
        /// A newer instance wins: the previous singleton's GameObject is destroyed and this one
        /// takes its place.
        /// </summary>
        void Awake()
        {
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
            }
            Instance = this;
            AddListeners();
            currentResourcePlatformsIndex = 0;
        }

        void Start()
        {
            SetPositionOnPlayerMovementCurve();
        }

        void OnDisable()
        {
            RemoveListeners();

            if (Instance == this) Instance = null;
        }

        private void AddListeners()
        {
            WorldSpawner.OnSpawned += SpawnRhythm;
            GameManager.OnZoneChanged += DefineResourceSpawn;
        }

        private void RemoveListeners()
        {
            WorldSpawner.OnSpawned -= SpawnRhythm;
            GameManager.OnZoneChanged -= DefineResourceSpawn;
        }

        private void SpawnRhythm(Platform platform, int platformCount)
        {
            if (currentResourcePlatformsIndex > currentResourcePlatforms.Count - 1) return;

            ZoneTypeEnum zone = GameManager.Instance.CurrentLevelData.ZoneType;

            switch (zone)
            {
                // Dodging_Push zones get no rhythms and use up no thresholds.
                case ZoneTypeEnum.Dodging_Push:
                {
                    return;
                }
            }

            // At most one threshold is used per spawned platform, so if the count passes two
            // entries at once, the second is used on the next call.
            bool platformCountReached = (platformCount >= currentResourcePlatforms[currentResourcePlatformsIndex]);

            if (!platformCountReached)
            {
                return;
            }

            currentResourcePlatformsIndex++;

            Vector3 platformPosition = platform.GetMiddlePlatformPosition;
            platformPosition.y += offsetY;

            GameObject spawnedRhythm = rhythmPooler.GetObjectFromPool();
            ResourceObject spawnedRhythmObj = spawnedRhythm.GetComponent<ResourceObject>();

            int randomPosition = 0;

            //PlatformSpawn roll. 
            if (!PlayerDataManager.Instance.IsTutorial)
            {
                int positionTypeCount = Enum.GetNames(typeof(PointDefinePositionEnum)).Length;
                randomPosition = UnityEngine.Random.Range(0, positionTypeCount);
            }

            switch ((PointDefinePositionEnum)randomPosition)
            {
                case PointDefinePositionEnum.UnderPlatform:
                {
                    spawnedRhythm.transform.SetParent(platform.transform);
                    spawnedRhythm.transform.localPosition = DefineSpawnPosition(platform.GetMiddlePlatformPart, platform.MiddlePlatformWidth);

                    if (platform.PlatformBonusType == SpecialZoneType.NotDefined)
                        OnFirstRhythmInPlatform.Invoke(spawnedRhythm.transform, platform);
                    break;
                }
                case PointDefinePositionEnum.ByPlayerMovementCurve:
                {
                    // The arc point is a world position, so the rhythm goes under this
                    // controller's parent instead of the platform.
                    spawnedRhythm.transform.SetParent(transform.parent);
                    spawnedRhythm.transform.position = GetCurvePointRandom(platform);
                    break;
                }
            }
            if (spawnedRhythmObj != null)
            {
                spawnedRhythmObj.Init();
            }
        }

        /// <summary>
        /// Builds cumulative platform counts from random gaps and stops once even the smallest gap
        /// would pass the zone's platform count; a final sum over the limit is dropped. Example:
        /// count 20, min 3, max 6 gives gaps of 3 to 5. Gaps 5, 4, 5, 3 give 5, 9, 14, 17, then one
        /// more gap of 4 reaches 21, which is not added.
        /// </summary>
        private void DefineResourceSpawn(int zoneIndex)
        {
            LevelData zoneData = DB.GameData.GetLevelData(zoneIndex);
            currentResourcePlatforms.Clear();
            currentResourcePlatformsIndex = 0;
            int platformPhase;
            int lastPlatform = 0;
            int zoneMaxPlatformCount = zoneData.PlatformCount;

            while (!(lastPlatform + zoneData.MinRhythmPlatform > zoneMaxPlatformCount) )
            {
                platformPhase = UnityEngine.Random.Range(zoneData.MinRhythmPlatform, zoneData.MaxRhythmPlatform);

                lastPlatform += platformPhase;

                if (lastPlatform <= zoneMaxPlatformCount)
                {
                    currentResourcePlatforms.Add(lastPlatform);
                }
            }
        }

        /// <summary>
        /// Keeps the part's local position but sets x half a width from the centre on a random
        /// side, then adds offsetY. Destructible parts move inward by offsetX and others outward:
        /// width 4 and offsetX 0.5 give ±1.5 or ±2.5.
        /// </summary>
        private Vector3 DefineSpawnPosition(PlatformPart platform, float width)
        {
            float halfWidth = width / 2;
            Vector3 newPos = platform.transform.localPosition;

            bool getRight = UnityEngine.Random.Range(1, 3) == 1;
            float xPosition = 0f;

            if (platform as DestructablePlatform)
            {
                xPosition = halfWidth - offsetX;
                xPosition = (getRight) ? -xPosition : xPosition;
            }
            else
            {
                xPosition = halfWidth + offsetX;
                xPosition = (getRight) ? -xPosition : xPosition;
            }

            newPos.x = xPosition;
            newPos.y += offsetY;

            return newPos;
        }

        /// <summary>
        /// Steps a projectile from x = -L/2 to L/2, with L the max jump length, starting at height
        /// 1. Horizontal speed is v and vertical speed is |L·g·s| / |2v|, with g and s the gravity
        /// and speed multipliers. Each step of s / maxCurvePointCount removes g·s·dt from the
        /// vertical speed, then moves. Example: L 4, v 2, g 1, s 1 and 6 points give steps of 1/3
        /// in x, so 12 points. Another call appends to the list.
        /// </summary>
        public void SetPositionOnPlayerMovementCurve()
        {
            Player player = GameManager.Instance.Player;

            float disallowedDistance = -player.GetMaxJumpLength / 2;

            Vector3 startingPos = new Vector3(disallowedDistance, 1, 0);

            Vector3 resultVelocity;

            resultVelocity.y = Math.Abs(player.GetMaxJumpLength * (player.GetGravityMultiplier * player.GetSpeedMultiplier)) / Math.Abs(player.GetVelocity * 2);
            resultVelocity.x = player.GetVelocity;
            resultVelocity.z = 0;

            float deltaTime = player.GetSpeedMultiplier / maxCurvePointCount;

            while (startingPos.x <= (player.GetMaxJumpLength / 2))
            {
                resultVelocity.y -= player.GetGravityMultiplier * player.GetSpeedMultiplier * deltaTime;

                startingPos += resultVelocity * deltaTime;

                if (startingPos.x <= (player.GetMaxJumpLength / 2))
                {
                    pointsCurve.Add(startingPos);
                }
            }
        }

        /// <summary>
        /// x and z come straight from the arc; only y is raised by the platform's middle height
        /// plus its platform height.
        /// </summary>
        private Vector3 GetCurvePointRandom(Platform platform)
        {
            int randomPoint = UnityEngine.Random.Range(0, pointsCurve.Count);
            Vector3 result = pointsCurve[randomPoint];
            result.y += platform.GetMiddlePlatformPosition.y + platform.PlatformHeight;

            return result;
        }

        private Vector3 GetCurvePointByIndex(Platform platform, int curvePointindex)
        {
            Vector3 result = pointsCurve[curvePointindex];
            result.y += platform.GetMiddlePlatformPosition.y;

            return result;
        }
    }
}
