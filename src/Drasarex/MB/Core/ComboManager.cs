/*
 * Tracks the platform-destroying combo and its timer bar. Each destroyed platform raises the level
 * to the top tier and refills a bar that drains over the sum of the level's ComboTime entries. As
 * the fill drops below a tier's minBoundary, Update lowers the level by one and hides the matching
 * divider; when the whole time has passed, the combo falls back to minComboLevel and the bar
 * fades. InitDivisionList, run at Start and on each level-data change, places the dividers and
 * works out those boundaries and the total time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Drasarex.MB.Core
{
    public class ComboManager : MonoBehaviour
    {
        [SerializeField]
        private List<ComboLevel> comboLevelList = new List<ComboLevel>();
        [SerializeField]
        private float positionOffsetY = -10;
        [Space]
        [SerializeField]
        private Image comboFiller;
        [SerializeField]
        private TextScaler comboMultiplierTextScaler;
        [SerializeField]
        private TextScaler comboTextScaler;
        [SerializeField]
        private TweenScale timerFillerScaleTween;
        [SerializeField]
        private TweenAlphaUI timerFillerAlphaTween;
        [SerializeField]
        private GameObject dividerPrefab;


        /// <summary>
        /// currentDividerList holds the dividers used by the current level data, from left to
        /// right; allDividerList is the pool reused across level changes.
        /// </summary>
        private List<Animator> currentDividerList = new List<Animator>();
        private List<Animator> allDividerList = new List<Animator>();

        private float additionalMultiplier = 1; // Multiplier added by rewarded ad
        /// <summary>
        /// Index of the next divider to hide, counting down from the rightmost one as the fill
        /// drains.
        /// </summary>
        private int disabledDividersIndex = 0;
        /// <summary>
        /// Sum of the level's ComboTime entries in seconds, which is the time the full bar takes to
        /// drain.
        /// </summary>
        private float bonusTime;

        #region Combo variables
        private int destroyedPlatformsInCombo = 0;
        private float lastPlatformHitTime = -1f;
        private bool hitPlatformRecently = false;
        /// <summary>
        /// -1 means no platform has been destroyed yet; in that state UpdateDestroyedPlatformsCount
        /// shows the Good luck text.
        /// </summary>
        private int currentComboLevel = -1;
        [SerializeField]
        private ComboTypeEnum minComboLevel = ComboTypeEnum.Good;
        #endregion

        private TextMeshProUGUI comboMultiplierTMP;
        private TextMeshProUGUI platformCountTMP;
        private TextMeshProUGUI comboTMP;
        private Coroutine scaleFillerCoroutine;

        public static ComboManager Instance {get; private set;}
        public static event System.Action<int> OnComboLevelChange = delegate{};

        /// <summary>
        /// True while a multiplier above 1 is active; it is passed as the enlarge flag to the
        /// multiplier text's ScaleText calls.
        /// </summary>
        private bool EnlargedText {
            get {
                if(additionalMultiplier > 1)
                    return true;
                return false;
            }
        }

        public int CurrentComboLevel
        {
            get { return currentComboLevel; }
            private set {
                // Every assignment, including each step down in Update, raises OnComboLevelChange,
                // even when the value does not change.
                currentComboLevel = value;
                OnComboLevelChange(currentComboLevel);
            }
        }

        private int maxComboLevel {
            get {
                
                // The top tier equals the number of ComboTime entries, e.g. three entries give
                // level 3, so comboLevelList needs entries up to that index.
                return GameManager.Instance.CurrentLevelData.ComboTime.Count;
            }
        }

        private int lastComboSoundLevelIndex;

        private void Awake()
        {
            if(Instance == null)
                Instance = this;
            else
                Destroy(gameObject);

            lastComboSoundLevelIndex = -1;

            comboFiller.fillAmount = 0;
            comboMultiplierTMP = comboMultiplierTextScaler.GetComponent<TextMeshProUGUI>();
            comboTMP = comboTextScaler.GetComponent<TextMeshProUGUI>();
        }

        private void OnEnable() {
            // OnDisable removes the listeners, so each enable adds them again.
            AddListeners();
        }

        private void AddListeners() {
            Player.OnDestroyPlatform += UpdateDestroyedPlatformsCount;
            GameManager.OnAdditionalScoreChange += ChangeAdditionalScoreMultiplier;
            GameManager.OnChangeLevelData += InitDivisionList;
        }

        private void RemoveListeners() {
            Player.OnDestroyPlatform -= UpdateDestroyedPlatformsCount;
            GameManager.OnAdditionalScoreChange -= ChangeAdditionalScoreMultiplier;
            GameManager.OnChangeLevelData -= InitDivisionList;
        }

        private void Start() {
            timerFillerScaleTween.ResetToBeginning();
            ActivateDividers();
            InitDivisionList();
        }

        private void OnDisable() {
            RemoveListeners();
        }

        private void Update()
        {
            if(GameManager.Instance != null)
            {
                if(hitPlatformRecently)
                {
                    // Check if reset
                    if(CurrentComboLevel == -1) {
                        DisplayTextAfterAnimation(false);
                        comboFiller.fillAmount = 0;
                        destroyedPlatformsInCombo = 0;
                        hitPlatformRecently = false;
                    }
                    else
                    {
                        float timeSinceHit = Time.time -  lastPlatformHitTime;

                        // The fill runs from 1 at the hit down to 0 after bonusTime seconds, e.g.
                        // 4 s into a 10 s total gives 0.6.
                        comboFiller.fillAmount = Mathf.Clamp01(1f - timeSinceHit / bonusTime);

                        // Timeout: the bar pulses and then fades, and the level drops to
                        // minComboLevel rather than -1, so the next hit takes the styled branch.
                        if(timeSinceHit > (bonusTime)) {
                            DisplayTextAfterAnimation(false);
                            ScaleFiller(true);

                            destroyedPlatformsInCombo           = 0;
                            disabledDividersIndex               = currentDividerList.Count - 1;
                            lastPlatformHitTime                 = 0;
                            CurrentComboLevel = (int)minComboLevel;
                            hitPlatformRecently = false;
                            comboFiller.fillAmount = 0;
                        }
                        else {
                            // This is checked once per frame, so the level falls at most one tier
                            // per frame. With ComboTime [2, 3, 5] the level starts at 3, drops to
                            // 2 when the fill goes below 0.5 after 5 s, and drops to 1 below 0.2
                            // after 8 s.
                            if(CheckReachComboBoundary()) {
                                ScaleFiller(false);
                                CurrentComboLevel--;

                                if(disabledDividersIndex >= 0)
                                {
                                    // Hides dividers from right to left: first the one at 0.5,
                                    // then the one at 0.2 in the example above.
                                    currentDividerList[disabledDividersIndex].Play("Disappear");
                                    disabledDividersIndex--;
                                }
                            }

                        }
                    }
                }
            }
        }

        private void ScaleFiller(bool disableAfter = false) {
            timerFillerScaleTween.onFinished.Clear();

            timerFillerAlphaTween.ResetToBeginning();

            // Only the timeout pulse passes true, which fades the bar out once the scale pulse has
            // finished.
            EventDelegate eventDelegate = new EventDelegate(() => {
                if(disableAfter)
                {
                    timerFillerAlphaTween.PlayForward();
                }
            });

            timerFillerScaleTween.SetOnFinished(eventDelegate);
            timerFillerScaleTween.ResetToBeginning();
            timerFillerScaleTween.PlayForward();
        }


        private void UpdateDestroyedPlatformsCount()
        {
            // Styles and text show the level held before this hit, because the level is raised to
            // the top tier only further down.
            if(CurrentComboLevel == -1)
            {
                ApplyStyle(comboMultiplierTMP, comboLevelList[0].multiplierStyle);
                ApplyStyle(comboTMP, comboLevelList[0].comboTextStyle);

                comboMultiplierTextScaler.ScaleText("X" + additionalMultiplier, EnlargedText);
                comboTextScaler.ScaleText("Good luck", false);
                ScaleFiller(false);
            }
            else
            {
                ApplyStyle(comboMultiplierTMP, comboLevelList[CurrentComboLevel].multiplierStyle);
                ApplyStyle(comboTMP, comboLevelList[CurrentComboLevel].comboTextStyle);

                // The combo sound plays only when the tier differs from the last one sounded, so
                // repeated hits at the same tier stay silent.
                if(lastComboSoundLevelIndex != CurrentComboLevel) {
                    AudioManager.Instance.PlayComboSound((ComboTypeEnum)CurrentComboLevel);
                    lastComboSoundLevelIndex = CurrentComboLevel;
                }

                // The shown multiplier is the extra multiplier times the level, e.g. 2 at level 3
                // shows X6.
                comboMultiplierTextScaler.ScaleText("X" +(additionalMultiplier * CurrentComboLevel), EnlargedText);
                comboTextScaler.ScaleText(comboLevelList[CurrentComboLevel].ComboType.ToString(), false);
            }

            disabledDividersIndex = currentDividerList.Count - 1;

            // Drops any pending fade and plays the alpha tween backwards, which brings back a bar
            // that a timeout faded.
            timerFillerScaleTween.onFinished.Clear();
            timerFillerAlphaTween.PlayReverse();

            ActivateDividers();


            // Each hit restores the top tier and restarts the drain from full.
            CurrentComboLevel = maxComboLevel;
            destroyedPlatformsInCombo++;
            lastPlatformHitTime = Time.time;


            hitPlatformRecently = true;
            DisplayTextAfterAnimation(false);
        }

        private void InitDivisionList() {
            // Dividers created in the last pass are only in currentDividerList; when the pool is
            // smaller, copying them into it keeps them for reuse.
            if(allDividerList.Count < currentDividerList.Count) {
                allDividerList.Clear();
                allDividerList.AddRange(currentDividerList);
            }
            currentDividerList.Clear();

            float positionStepX = 0;
            float boundarieStep = 0;
            bonusTime = 0;
            float boundarieOld = 0;

            var timerFillerRect = timerFillerScaleTween.GetComponent<RectTransform>();
            float timerFillerLength = timerFillerRect.rect.width;

            List<float> comboTimeList = GameManager.Instance.CurrentLevelData.ComboTime;

            for(int i = 0; i < comboTimeList.Count; i++) {
                bonusTime += comboTimeList[i];
            }

            // Converts seconds into bar pixels and into fill fraction, e.g. a bar 300 wide with
            // ComboTime [2, 3, 5] gives 30 px and 0.1 per second.
            positionStepX = timerFillerLength / bonusTime;
            boundarieStep = 1f / bonusTime;

            // Loops far enough to place the Count - 1 dividers that are needed and to reach every
            // pooled divider, deactivating the pooled ones past that need.
            int iterationCount = allDividerList.Count < comboTimeList.Count - 1 ?
                    comboTimeList.Count - 1 : allDividerList.Count;

            GameObject currentDivider;
            float dividerStep = 0;
            for(int i = 0; i < iterationCount; i++) {
                // If divider exists
                if(i < comboTimeList.Count - 1) {
                    if(i < allDividerList.Count) {
                        currentDivider = allDividerList[i].gameObject;
                        currentDivider.SetActive(true);
                    }
                    else {
                        currentDivider = Instantiate(dividerPrefab, timerFillerRect);
                    }

                    // Each divider sits at the cumulative time of the entries so far, e.g. at 60
                    // and 150 px in the example above.
                    dividerStep += positionStepX * comboTimeList[i];

                    RectTransform rect = currentDivider.GetComponent<RectTransform>();
                    rect.anchoredPosition = new Vector3(dividerStep, positionOffsetY, 0);

                    Animator anim = currentDivider.GetComponent<Animator>();
                    // Only dividers with an Animator are tracked, so only those appear, disappear
                    // and return to the pool.
                    if(anim != null) {
                        currentDividerList.Add(anim);
                    }
                    // Tier i + 2 starts at the cumulative fraction, giving 0.2 and 0.5 in the
                    // example; tiers 0 and 1 keep their serialized minBoundary.
                    comboLevelList[i + 2].minBoundary = boundarieOld + boundarieStep * comboTimeList[i];
                    boundarieOld = comboLevelList[i + 2].minBoundary;
                }
                else {
                    allDividerList[i].gameObject.SetActive(false);
                }
            }
        }

        private void ActivateDividers() {
            foreach (Animator dividerAnimator in currentDividerList)
                dividerAnimator.Play("Appear");
        }

        private bool CheckReachComboBoundary()
        {
            return comboLevelList[CurrentComboLevel].minBoundary > comboFiller.fillAmount;
        }

        private void DisplayTextAfterAnimation(bool value) {
            comboMultiplierTextScaler.SetDisplayAfterAnimation(value);
            comboTextScaler.SetDisplayAfterAnimation(value);
        }

        private void ApplyStyle(TextMeshProUGUI target, ComboLevelStyle comboStyle)
        {
            target.font = comboStyle.fontAsset;
            target.color = comboStyle.textColor;

            if(comboStyle.textGradientPreset)
            {
                target.colorGradientPreset = comboStyle.textGradientPreset;
                target.enableVertexGradient = true;
            }
            else target.enableVertexGradient = false;

            target.fontSharedMaterial = comboStyle.textMat;
        }

        // This function is called on rewarded ad watch
        private void ChangeAdditionalScoreMultiplier(float value) {
            additionalMultiplier = value;
        }
    }
}
