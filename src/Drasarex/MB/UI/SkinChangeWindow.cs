/*
 * A skin carousel that shows one skin at a time, using two SkinItem slots inside a ScrollRect. A
 * swipe or scroll call changes CurrentSkinIndex, which after first setup updates CurrentSkinData
 * and raises OnCurrentSkinDataChanged. The spare slot is then loaded, placed first or last, and
 * the scroll position is shifted by one. A coroutine eases the position to 0 or 1, swaps the slot
 * references and refreshes the UI. UpdateUI picks the description and buttons from the skin's
 * TakenType and lock state, and the button handlers raise the select and unlock events.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class SkinChangeWindow : Window, ISwipeController
    {
        /// <summary>
        /// These static events are shared by all instances and start with empty handlers, so
        /// raising them never meets null.
        /// </summary>
        public static event Action OnBeginDrag = () => { };
        public static event Action<SkinData> OnScrollEnd = (SkinData a) => { };
        public static event Action<SkinData> OnScrollStart = (SkinData a) => { };

        public static event Action<SkinData> OnCurrentSkinDataChanged = (SkinData a) => { };
        public static event Action<SkinData> OnSelectedSkinChange = (SkinData a) => { };
        public static event Action<SkinData> OnSkinUnlocked = (SkinData a) => { };
       
        [SerializeField] private TMPro.TextMeshProUGUI skinDescription;
        [SerializeField] private TMPro.TextMeshProUGUI skinProgress;
        [SerializeField] private TMPro.TextMeshProUGUI skinName;
        [SerializeField] private TMPro.TextMeshProUGUI unlockPrice;
        [SerializeField] private Image unlockResourceIcon;
        [SerializeField] private Button unlockBtn;
        [SerializeField] private Button selectBtn;
        [SerializeField] private Button selectedBtn;
        [SerializeField] private GameObject rightScrollBtn;
        [SerializeField] private GameObject leftScrollBtn;

        [Space]
        [SerializeField] private ScrollRect skinListRect;

        /// <summary>
        /// Index into SkinsAsset.skinData of the skin on screen.
        /// </summary>
        private int _currentSkinIndex;
        private SkinData _currentSkinData;
        /// <summary>
        /// currentSkinItem is the visible slot and nextSkinItem the one loaded before a swipe; they
        /// trade roles at the end of each scroll.
        /// </summary>
        [SerializeField] private SkinItem currentSkinItem;
        [SerializeField] private SkinItem nextSkinItem;

        private Coroutine slightCoroutine;
        private float beginDragXPos;
        private List<SkinItem> skinList = new List<SkinItem>();
        private bool isSkinInited = false;
        /// <summary>
        /// This is non-null while a scroll animates, and MayScroll and Scroll treat it as a lock.
        /// Unity stops coroutines when the object is deactivated, so the field stays set, and
        /// OnEnable uses that to resume.
        /// </summary>
        private Coroutine swipeCoroutine;

        public SkinDataAsset SkinsAsset => AssetBundlesManager.Instance.SkinsAsset;
        private int CurrentSkinIndex {
            get {
                return _currentSkinIndex;
            }
            set {
                _currentSkinIndex = value;
                // Before setup, setting the index leaves CurrentSkinData alone. This lets
                // InitSelectedSkin set the data first and then derive the index from it.
                if (isSkinInited) {
                    CurrentSkinData = SkinsAsset.skinData[_currentSkinIndex];
                }
            }
        }

        private SkinData CurrentSkinData {
            get {
                return _currentSkinData;
            }

            set {
                // The event fires only when the reference changes, so assigning the same skin
                // again raises nothing.
                if (_currentSkinData != value) {
                    _currentSkinData = value;
                    OnCurrentSkinDataChanged(_currentSkinData);
                }
            }
        }

        private void OnEnable() {
            // Setup runs once, but the UI is refreshed on every enable.
            InitSelectedSkin();
            // A swipe cut short when the window closed goes on where it stopped: toward 0 when the
            // incoming item was put first, toward 1 when it was put last.
            if (swipeCoroutine != null)
                swipeCoroutine = StartCoroutine(StartScrollSlightly(nextSkinItem.transform.GetSiblingIndex() == 0 ? 0f : 1f));
        }

        public void BeginDrag(Vector3 point) {
            OnBeginDrag.Invoke();
            // EndDrag compares against this x position to pick a direction.
            beginDragXPos = point.x;
        }

        public void EndDrag(Vector3 point) {
            // Dragging is turned off until the scroll finishes or is refused; both paths turn it
            // back on.
            skinListRect.horizontal = false;
            // For example, a drag from x 100 to 150 calls ScrollRight for the previous skin. An
            // equal x counts as a left scroll.
            if (point.x > beginDragXPos) {
                ScrollRight();
            }
            else {
                ScrollLeft();
            }
        }   
 
        public void ScrollLeft() {
            if (MayScroll(false)) {
                CurrentSkinIndex++;   
                UpdateScrollButtons();
                nextSkinItem.Init(CurrentSkinData);
                // Moving the incoming slot last puts the current slot one place earlier.
                // Subtracting 1 keeps it in view (1 becomes 0), and Scroll then eases toward 1.
                nextSkinItem.transform.SetAsLastSibling();
                skinListRect.horizontalNormalizedPosition = skinListRect.horizontalNormalizedPosition - 1f;
                Scroll(false);
            }
            else {
                skinListRect.horizontal = true;
            }
        }

        public void ScrollRight() {
            if (MayScroll(true)) {
                CurrentSkinIndex--;
                UpdateScrollButtons();
                nextSkinItem.Init(CurrentSkinData);
                nextSkinItem.transform.SetAsFirstSibling();
                // With the incoming slot first, adding 1 keeps the current slot in view (0 becomes
                // 1), and Scroll eases toward 0.
                skinListRect.horizontalNormalizedPosition = 1f + skinListRect.horizontalNormalizedPosition;
                Scroll(true);
            }
            else {
                skinListRect.horizontal = true;
            }
        }

        public void Scroll(bool isRight) {
            float targetValue = (isRight) ? 0f : 1f;
            // A call made while a scroll runs is ignored.
            if (swipeCoroutine == null)
                swipeCoroutine = StartCoroutine(StartScrollSlightly(targetValue));
        }

        //Init skins
        private void InitSelectedSkin() {
            if (!isSkinInited) {
                // If no skin has the selected ID, CurrentSkinData stays null and currentSkinItem
                // is not initialised below.
                CurrentSkinData = SkinsAsset.skinData.FirstOrDefault((skin) => skin.id == PlayerDataManager.Instance.SelectedSkinID);
                CurrentSkinIndex = SkinsAsset.skinData.LastIndexOf(CurrentSkinData);
                UpdateScrollButtons();

                if (CurrentSkinData != null) {
                    currentSkinItem.Init(CurrentSkinData);
                }

                // From here on, changing the index also replaces CurrentSkinData.
                isSkinInited = true;
            }

            UpdateUI();
        }

        /// <summary>
        /// This is false while animating or at either end. With 5 skins at index 4, a left scroll
        /// (to the next skin) is refused.
        /// </summary>
        private bool MayScroll(bool isRight) {
            // No scroll starts while one is animating.
            return swipeCoroutine == null && ((isRight) ? (CurrentSkinIndex - 1 >= 0) : (CurrentSkinIndex + 1 < SkinsAsset.skinData.Count));
        }

        private void UpdateName() {
            skinName.text = CurrentSkinData.name;
        }

        private void UpdateButton() {
            // A locked skin shows the unlock button. Otherwise "selected" or "select" depends on
            // whether it matches the player's selected ID.
            if (currentSkinItem.IsLocked) {
                ActivateUnlockButton();
            }
            else {
                MarkAsSelected(CurrentSkinData.id == PlayerDataManager.Instance.SelectedSkinID);
            }
        }

        private IEnumerator StartScrollSlightly(float targetVal) {
            ToggleButtonsInteractable(false);
            OnScrollStart(CurrentSkinData);

            // Each frame covers 25% of the remaining distance. From 0 toward 1, 0.75^17 ≈ 0.0075
            // falls under 0.01, so about 17 frames pass before the snap.
            while (Math.Abs(skinListRect.horizontalNormalizedPosition - targetVal) >= 0.01f) {
                skinListRect.horizontalNormalizedPosition = Mathf.Lerp(skinListRect.horizontalNormalizedPosition, targetVal, 0.25f);
                yield return null;
            }
            skinListRect.horizontalNormalizedPosition = targetVal;

            // After the swap, currentSkinItem again refers to the visible slot, and the other slot
            // is free for the next swipe.
            var temp = currentSkinItem;
            currentSkinItem = nextSkinItem;
            nextSkinItem = temp;
            UpdateUI();

            OnScrollEnd(CurrentSkinData);
            ToggleButtonsInteractable(true);
            // Clearing the lock lets MayScroll and Scroll start a new scroll.
            swipeCoroutine = null;
            skinListRect.horizontal = true;
        }
             
        private void UpdateUI() {
            UpdateName();

            // A TakenType not listed here updates only the name.
            switch (CurrentSkinData.takenType) {
                //For purchasable Skins
                case TakenType.Purchasable:
                    ToggleSkinDescription(false);
                    UpdateButton();
                    break;
                //For daily-reward Skins
                case TakenType.DailyBonus:
                    ToggleSkinDescription(true);
                    // This replaces the text ToggleSkinDescription just set with the daily-bonus
                    // text and hides progress.
                    skinDescription.text = DB.Localize(Google2u.LocalizationData.rowIds.ID_REWARD_FOR_DAILY_BONUS);
                    skinProgress.enabled = false;

                    // An unlocked daily skin gets the select buttons; a locked one gets no
                    // buttons.
                    if (!currentSkinItem.IsLocked) {
                        UpdateButton();
                    }
                    else {
                        DeactivateAllButtons();
                    }
                    break;

                //For challenge skins
                case TakenType.DailyQuest:
                case TakenType.Achievement:
                    ToggleSkinDescription(true);

                    // Each refresh of a completed challenge skin calls AddSkin, then re-inits the
                    // slot so its lock image follows the new state.
                    if (PlayerDataManager.Instance.ConditionTakenObjects[CurrentSkinData.id].QuestData.IsCompleted) {
                        PlayerDataManager.Instance.AddSkin(CurrentSkinData);
                        UpdateButton();
                        currentSkinItem.Init(CurrentSkinData);
                    }
                    else {
                        DeactivateAllButtons();
                    }

                    break;
            }
        }

        //For challenge skins - show local description
        private void ToggleSkinDescription(bool isOn) {
            if (isOn) {
                var challengeInfo = PlayerDataManager.Instance.ConditionTakenObjects[CurrentSkinData.id].QuestData;
                skinDescription.text = string.Format(DB.Localize(challengeInfo.Description), challengeInfo.QuestTarget);

                // A completed quest passes its target as progress, so target 10 with progress 12
                // formats as 10 and 10.
                var currentProgress = (challengeInfo.IsCompleted) ? challengeInfo.QuestTarget : challengeInfo.QuestProgress;
                skinProgress.text = string.Format(DB.Localize(challengeInfo.QuestProgressTitle), currentProgress, challengeInfo.QuestTarget);

                skinDescription.enabled = true;
                skinProgress.enabled = true;
            }
            else {
                skinDescription.enabled = false;
                skinProgress.enabled = false;
            }
        }

        //Button section
        private void DeactivateAllButtons() {
            unlockBtn.gameObject.SetActive(false);
            selectedBtn.gameObject.SetActive(false);
            selectBtn.gameObject.SetActive(false);
        }

        private void ActivateUnlockButton() {
            unlockBtn.gameObject.SetActive(true);
            selectedBtn.gameObject.SetActive(false);
            selectBtn.gameObject.SetActive(false);

            unlockPrice.text = TextFormater.NumberFormat(CurrentSkinData.priceValue, 0);
            unlockResourceIcon.sprite = UIManager.Instance.GetResourceIcon(CurrentSkinData.priceCurrency);
        }

        /// <summary>
        /// With 3 skins at index 0 the left button is hidden and the right one shown.
        /// </summary>
        private void UpdateScrollButtons() {
            leftScrollBtn.SetActive(CurrentSkinIndex > 0);
            rightScrollBtn.SetActive(CurrentSkinIndex < SkinsAsset.skinData.Count - 1);
        }

        /// <summary>
        /// Only unlock and select are blocked during a scroll; selectedBtn is left alone.
        /// </summary>
        private void ToggleButtonsInteractable(bool isOn) {
            unlockBtn.interactable = isOn;
            selectBtn.interactable = isOn;
        }

        private void MarkAsSelected(bool isSelected) {
            unlockBtn.gameObject.SetActive(false);

            if (isSelected) {
                selectedBtn.gameObject.SetActive(true);
                selectBtn.gameObject.SetActive(false);
            }
            else {
                selectBtn.gameObject.SetActive(true);
                selectedBtn.gameObject.SetActive(false);
            }
        }

        //Public methods - buttons event
        public void SelectSkin() {
            // UpdateButton reads PlayerDataManager's SelectedSkinID, so "selected" shows only if
            // that ID already matches when it runs.
            OnSelectedSkinChange(CurrentSkinData);
            UpdateButton();
        }

        public void UnlockSkin() {
            // The purchase goes through when the price is at most the balance, so a price of 500
            // with 500 held succeeds and leaves 0. IsLocked reads BoughtSkinsID, which this method
            // does not change itself.
            if (!(CurrentSkinData.priceValue > PlayerDataManager.Instance.GetResourceCount(CurrentSkinData.priceCurrency))) {
                PlayerDataManager.Instance.ReduceResource(CurrentSkinData.priceCurrency, CurrentSkinData.priceValue);
                OnSkinUnlocked(CurrentSkinData);
                currentSkinItem.Init(CurrentSkinData);
                UpdateButton();
            }
            else {
                WindowManager.Instance.DisplayUnavailableMessage();
            }
        }
    }
}
