/*
 * Shows a hint label that fades in and out. Outside the tutorial it shows the tap-to-start text
 * from Awake; in the tutorial, TutorialManager picks the text and hides it. Each game start hides
 * the label. Hiding plays the alpha tween in reverse and deactivates through the base class only
 * after the tween's duration.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using Google2u;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class HintUI : UIElement
    {
        [SerializeField]
        private TextMeshProUGUI hintText;
        [SerializeField]
        private TweenAlphaUI alphaTween;

        protected override void Awake()
        {
            if (!PlayerDataManager.Instance.IsTutorial)
            {
                ChangeHintText(HintTextEnum.TapToStart);
            }
        }

        protected override void OnEnable()
        {
            if (PlayerDataManager.Instance.IsTutorial)
            {
                // These two handlers are attached only in the tutorial. OnDisable removes them in
                // every case, which does nothing when they were never added.
                TutorialManager.OnRequestTextHint += ChangeHintText;
                TutorialManager.OnHideTextHint += Deactivate;
            }
            GameManager.OnGameStarted += Deactivate;
        }

        protected override void OnDisable()
        {
            GameManager.OnGameStarted -= Deactivate;
            TutorialManager.OnRequestTextHint -= ChangeHintText;
            TutorialManager.OnHideTextHint -= Deactivate;
        }

        protected override void Activate()
        {
            base.Activate();
            transform.SetAsLastSibling();
            alphaTween.ResetToBeginning();
            alphaTween.PlayForward();                
        }

        protected override void Deactivate()
        {
            StartCoroutine(StartFadeOut());
        }

        private IEnumerator StartFadeOut()
        {
            alphaTween.ResetToEnding();
            alphaTween.PlayReverse();
            // The base deactivation waits for the reverse fade, so the label fades out rather than
            // vanishing.
            yield return WaitFor.GetWaitForSecond(alphaTween.duration);
            base.Deactivate();                
        }

        private void ChangeHintText(HintTextEnum hint)
        {
            // An enum value without a case keeps the old text but still shows the label.
            switch (hint)
            {
                case HintTextEnum.TapToStart:
                    hintText.text = DB.Localize(LocalizationData.rowIds.ID_TAP_TO_START);
                    break;
                case HintTextEnum.Tap:
                    hintText.text = DB.Localize(LocalizationData.rowIds.ID_TAP);
                    break;
                case HintTextEnum.LongTap:
                    hintText.text = DB.Localize(LocalizationData.rowIds.ID_LONG_TAP);
                    break;
            }
            Activate();
        }
    }
}
