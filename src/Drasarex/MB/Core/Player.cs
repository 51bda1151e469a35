using System;
using UnityEngine;

namespace Drasarex.MB.Core
{
    /// <summary>
    /// The player character: its session state, movement values and the events of its run.
    /// </summary>
    public class Player : MonoBehaviour
    {
        public static event Action OnDestroyPlatform;
        public static event Action OnBonusPlatformReached;
        public static event Action<SpecialZoneType> OnBonusTaken;
        public static event Action<SpecialZoneType> OnBonusChestHit;
        public static event Action OnPlayerReachBossPlatform;
        public static event Action OnBossHit;
        public static event Action OnNonLethalHit;
        public static event Action OnBeginCharge;
        public static event Action<int> OnZonesReachedChange;
        public static event Action OnNewLevelReached;
        public static event Action<SpecialZoneType> OnZoneExpand;
        public static event Action OnZoneNormalize;
        public static event Action OnExpandComplete;
        public static event Action<SessionData> OnSessionDataInit;
        public static event Action<SessionData> OnSessionDataChanged;
        public static event Action<SessionData> OnHealthChange;
        public static event Action<DestructablePlatform> OnDestructableHit;
        public static event Action OnJump;
        public static event Action<float, GameObject> OnSafeStart;
        public static event Action OnSafeEnd;
        public static event Action<float, GameObject> OnSlowDown;
        public static event Action<float> OnRequestHint;
        public static event Action OnHideHint;
        public static event Action OnPickaxePickedForCharge;
        public static event Action OnChargedPickaxeHit;
        public static event Action OnFirstPlatformDestroyed;
        public static event Action OnFirstPushPlatformDestroyed;

        public SessionData SessionData { get; private set; }
        public float LeftBoundary { get; private set; }
        public float RightBoundary { get; private set; }
        public float GetMaxJumpLength { get; private set; }
        public float GetGravityMultiplier { get; private set; }
        public float GetSpeedMultiplier { get; private set; }
        public float GetVelocity { get; private set; }
        public bool IsJumpingRight { get; private set; }
    }
}
