/*
 * Shows the rhythm earned this session, updated when flying rhythm objects land. A collision
 * subscribes to that object's fly spawns, each spawned fly is subscribed for its end, and at the
 * end the handler removes itself and shows the session total. After a chest opens, the next chest
 * rhythm fly refreshes the counter once.
 */
using Drasarex.MB.Core;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class RhythmCounterView : UIElementWithCounter
    {
        protected override void Awake()
        {
            // The counter starts at 0 before base initialisation.
            UpdateCounter(0, true);
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            RhythmObject.OnRhythmCollided += AddFlyObjectListener;
            PlayerAnimationHandler.OnChestOpenEnd += ChestRhythmFly;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RhythmObject.OnRhythmCollided -= AddFlyObjectListener;
            PlayerAnimationHandler.OnChestOpenEnd -= ChestRhythmFly;
            ChestController.OnChestRhythmFly -= UpdateCounterInBonus;
        }

        private void AddListenerOnFlySpawn(RhythmFly rhythmFly)
        {
            // Each spawned fly is subscribed separately; UpdateCounter removes the subscription
            // when that fly ends.
            rhythmFly.OnFlyEnd += UpdateCounter;
        }
        private void AddFlyObjectListener(RhythmObject rhythmObj)
        {
            rhythmObj.OnFlyObjectSpawn += AddListenerOnFlySpawn;
        }

        private void ChestRhythmFly()
        {
            PlayerAnimationHandler.OnChestOpenEnd -= ChestRhythmFly;
            // Only one chest fly refresh is armed per chest-open event, because the handler
            // removes itself.
            ChestController.OnChestRhythmFly += UpdateCounterInBonus;
        }

        private void UpdateCounterInBonus(ResourceObject obj)
        {
            ChestController.OnChestRhythmFly -= UpdateCounterInBonus;
            // Shows the whole session total rather than adding the arriving object's value, so a
            // missed update is corrected by the next one.
            UpdateCounter(GameManager.Instance.Player.SessionData.rhythmEarned, false);
        }

        private void UpdateCounter(ResourceObject resourceObject)
        {
            (resourceObject as RhythmFly).OnFlyEnd -= UpdateCounter;
            // This handler is only added through AddListenerOnFlySpawn with a RhythmFly, which the
            // cast above relies on.
            UpdateCounter(GameManager.Instance.Player.SessionData.rhythmEarned, false);
        }
    }
}
