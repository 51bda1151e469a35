/*
 * Shows the score counter, updating it on each GameManager.OnGainPoints and, in the tutorial,
 * pulsing it when the first platforms are destroyed.
 */
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Contain logic for displaying score
    /// </summary>
    public class ScoreUI : UIElementWithCounter
    {
        private void Start()
        {
            // Forced, so 0 is written at once with no count-up animation.
            UpdateCounter(0, true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            GameManager.OnGainPoints += UpdateCounter;
            if (PlayerDataManager.Instance.IsTutorial)
            {
                Player.OnFirstPlatformDestroyed     += ScaleTween;
                Player.OnFirstPushPlatformDestroyed += ScaleTween;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            GameManager.OnGainPoints -= UpdateCounter;
            // Removed even outside the tutorial; removing a handler that was never added does
            // nothing.
            Player.OnFirstPlatformDestroyed     -= ScaleTween;
            Player.OnFirstPushPlatformDestroyed -= ScaleTween;
        }
    }
}
