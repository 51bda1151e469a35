using System;
using UnityEngine;

namespace Drasarex.MB.Core
{
    /// <summary>
    /// Drives the tutorial steps and the hints shown during them.
    /// </summary>
    public class TutorialManager : MonoBehaviour
    {
        public static TutorialManager Instance { get; private set; }

        public static event Action OnFirstPlatformDestroy;
        public static event Action OnFirstPushPlatformDestroy;
        public static event Action OnFirstBonusTaken;
        public static event Action OnAboveFirstRhythm;
        public static event Action OnFirstRhythmTaken;
        public static event Action OnFirstBoss;
        public static event Action OnTutorialEnd;
        public static event Action<HintTextEnum> OnRequestTextHint;
        public static event Action OnHideTextHint;
        public static event Action OnRequestHandHint;
        public static event Action OnHideHandHint;
        public static event Action OnTutorialMaskTap;

        [SerializeField] private float tutorialSkipDelay;
        public float TutorialSkipDelay => tutorialSkipDelay;
    }
}
