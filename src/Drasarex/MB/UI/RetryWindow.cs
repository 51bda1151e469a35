/*
 * A continue prompt shown after the first loss. Activate sets the game time scale to 0 and opens
 * the main panel, which shows the cost and a countdown. Watching an ad or paying leads to
 * OnContinueGame, which the window itself handles with Deactivate, restoring time scale 1. When
 * the countdown expires, OnUserWaitEnd is raised and the window closes. A separate buy panel lists
 * purchase offers and shows how much resource is still missing. Fader taps either skip from the
 * main panel or return to it from the buy panel.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using static Drasarex.MB.Data.DB;
using Google2u;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class RetryWindow : UIElementWithCounter
    {
        [SerializeField]
        private TextMeshProUGUI tapToText;

        [Space]
        [Header("Retry_main")]
        [SerializeField]
        private GameObject retryMainHolder;
        [SerializeField]
        private ReverseGraphicsTimer reverseGraphicsTimer;
        [SerializeField]
        private Image resourceImage;
        [SerializeField]
        private TextMeshProUGUI retryCost;
        [SerializeField]
        private Button watchVideoBtn;
        [SerializeField]
        private Button payForContinueBtn;
       
        [Space]
        [Header("Retry_buy")]
        [SerializeField]
        private GameObject retryBuyHolder;
        [SerializeField]
        private TextMeshProUGUI toRetryText;


        public static event Action OnUserWaitEnd = () => { };
        public static event Action OnContinueGame = () => { };
        public static event Action OnTapToSkip = () => { };
        public static event Action OnAdWatchStart = () => { };
        public static event Action OnAdWatchEnd = () => { };


        private RetryWindowData RetryWindowData => DB.GameData.RetryWindowData;
        /// <summary>
        /// True when the held amount covers RetryCost; a cost of 50 against 30 held gives false.
        /// </summary>
        private bool IsEnoughResources => RetryWindowData.RetryCost <= PlayerDataManager.Instance.GetResourceCount(RetryWindowData.ResourceType);
        private Color defaultColor; 

        protected override void Awake()
        {
            defaultColor = retryCost.color;
            // Button listeners are added once in Awake, not on every enable.
            watchVideoBtn.onClick.AddListener(WatchVideo);
            payForContinueBtn.onClick.AddListener(PayForContinue);
            base.Awake();
        }

        protected override void OnEnable()
        {
            HeartView.OnFirstLose += Activate;
            // The window closes itself on its own static continue event, which both the ad and pay
            // routes raise.
            OnContinueGame += Deactivate;
            reverseGraphicsTimer.OnTimerEnd += OnTimerEnd;
            RetryBuyItem.OnBoughtResource += RecalculateRemainingResource;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            StopAllCoroutines();
            HeartView.OnFirstLose -= Activate;
            OnContinueGame -= Deactivate;
            reverseGraphicsTimer.OnTimerEnd -= OnTimerEnd;
            RetryBuyItem.OnBoughtResource -= RecalculateRemainingResource;
        }

        private void OnTimerEnd()
        {
            // Removes itself so a single expiry raises OnUserWaitEnd and closes the window only
            // once.
            reverseGraphicsTimer.OnTimerEnd -= OnTimerEnd;
            OnUserWaitEnd?.Invoke();
            Deactivate();
        }

        protected override void Activate()
        {
            base.Activate();
            // Time scale 0 pauses gameplay while the prompt is open; Deactivate restores 1.
            GameManager.Instance.SetGameTimeScale(0);
            InitRetryMainWindow();
        }

        protected override void Deactivate()
        {
            GameManager.Instance.SetGameTimeScale(1);
            base.Deactivate();
        }

        private void InitRetryMainWindow()
        {
            retryBuyHolder.SetActive(false);
            retryMainHolder.SetActive(true);
            ToggleButtonsInteractable(true);
            // The cost turns the UIManager's not-enough colour when the player cannot afford it.
            retryCost.color = IsEnoughResources ? defaultColor : UIManager.Instance.NotEnoughResource; 
            this.resourceImage.sprite = UIManager.Instance.GetResourceIcon(RetryWindowData.ResourceType);
            this.retryCost.text = TextFormater.NumberFormat(RetryWindowData.RetryCost, 0);
            tapToText.text = DB.Localize(LocalizationData.rowIds.ID_TAP_TO_SKIP);
            reverseGraphicsTimer.Init(RetryWindowData.CountdownTimer);          
        }

        private void InitRetryBuyWindow()
        {
            // The countdown stops so the window does not close while the player is buying. Going
            // back through OnFaderTap restarts it from the full CountdownTimer.
            reverseGraphicsTimer.StopTimer();
            retryMainHolder.SetActive(false);
            retryBuyHolder.SetActive(true);
            tapToText.text = DB.Localize(LocalizationData.rowIds.ID_TAP_TO_RETURN);
            RecalculateRemainingResource();

            RetryBuyItem[] retryBuyItems = retryBuyHolder.GetComponentsInChildren<RetryBuyItem>(true);
            // Offers are matched by child order to BuyResourceCount[i], BuyResourcePrice[i] and
            // sprite i, so both arrays need an entry for every offer.
            for (int i = 0; i < retryBuyItems.Length; i++)
            {
                retryBuyItems[i].Init(RetryWindowData.BuyResourceCount[i], RetryWindowData.BuyResourcePrice[i], UIManager.Instance.GetRetryBuyItemSprite(i));
            }
        }

        private void RecalculateRemainingResource()
        {
            if (!IsEnoughResources)
            {
                toRetryText.enabled = true;
                // The counter shows the shortfall; a cost of 50 with 30 held shows 20.
                UpdateCounter(RetryWindowData.RetryCost - PlayerDataManager.Instance.GetResourceCount(RetryWindowData.ResourceType));
            }
            else
            {
                toRetryText.enabled = false;
                counterText.text = DB.Localize(LocalizationData.rowIds.ID_ENOUGH_TO_RESTART);
            }
                
        }

        public void WatchVideo()
        {
            Debug.Log("Watching video");
            ToggleButtonsInteractable(false);
            WatchAdStart();
            // Passing OnContinueGame hands over the event's current delegate, with its handlers as
            // they are at this call.
            AdvertisementManager.Instance.PlayVideo(OnContinueGame, WatchAdEnd);
        }

        private void WatchAdStart()
        {
            OnAdWatchStart?.Invoke();
        }
        private void WatchAdEnd()
        {
            OnTapToSkip?.Invoke();
        }

        public void PayForContinue()
        {
            // If resources are short nothing happens, and the buttons stay enabled.
            if (IsEnoughResources)
            {
                ToggleButtonsInteractable(false);
                PlayerDataManager.Instance.ReduceResource(RetryWindowData.ResourceType, RetryWindowData.RetryCost);
                StartCoroutine(StartWaitForSpendResource());
            }
        }

        private void ToggleButtonsInteractable(bool isOn)
        {
            watchVideoBtn.interactable = isOn;
            payForContinueBtn.interactable = isOn;
        }

        private IEnumerator StartWaitForSpendResource()
        {
            // Realtime waiting still runs while the time scale is 0, whereas a scaled
            // WaitForSeconds would not finish.
            yield return new WaitForSecondsRealtime(0.8f);
            OnContinueGame?.Invoke();
        }

        public void OnFaderTap()
        {
            // On the main panel a tap raises the skip event; from the buy panel it rebuilds and
            // returns to the main panel.
            if (retryMainHolder.activeInHierarchy)
                OnTapToSkip?.Invoke();
            else
                InitRetryMainWindow();
        }
    }
}
