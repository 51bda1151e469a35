/*
 * One purchase offer in the retry window. Init stores and shows the resource amount and price, and
 * sets the icon. A button click adds resourceCount of the retry resource type and raises
 * OnBoughtResource so the window can update its missing-amount counter.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using static Drasarex.MB.Data.DB;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class RetryBuyItem : MonoBehaviour
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private TextMeshProUGUI resourceCountText;
        [SerializeField]
        private TextMeshProUGUI priceCountText;
        [SerializeField]
        private Button buyButton;

        private int resourceCount;
        private int priceCount;

        private RetryWindowData RetryWindowData => DB.GameData.RetryWindowData;

        public static event Action OnBoughtResource = () => { };

        private void OnEnable()
        {
            buyButton.onClick.AddListener(BuyResource);
        }

        private void OnDisable()
        {
            // RemoveAllListeners clears every listener on the button, including any added
            // elsewhere, not just BuyResource.
            buyButton.onClick.RemoveAllListeners();
        }

        public void Init(int resourceCount,int priceCount, Sprite sprite)
        {
            this.resourceCount = resourceCount;
            this.priceCount = priceCount;
            // The amounts are shown with TextFormater.NumberFormat and a second argument of 0.
            resourceCountText.text = TextFormater.NumberFormat(resourceCount, 0);
            priceCountText.text = TextFormater.NumberFormat(priceCount, 0);
            this.icon.sprite = sprite;
        }

        private void BuyResource()
        {
            // The resource type comes from the shared retry settings, so every offer adds the same
            // kind of resource.
            PlayerDataManager.Instance.IncreaseResource(RetryWindowData.ResourceType, resourceCount);
            OnBoughtResource?.Invoke();
        }

        private void ToggleInteractable(bool doInteract)
        {
            buyButton.interactable = doInteract;
        }
    }
}
