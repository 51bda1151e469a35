/*
 * Replays the named Animator state at random real-time intervals between the two bounds,
 * unaffected by time scale.
 */
using System.Collections;
using UnityEngine;


    public class RandomAnimation : MonoBehaviour
    {
        [SerializeField] private float blinkLowFrequencyBound = 2f;
        [SerializeField] private float blinkHighFrequencyBound = 5f;
        [SerializeField] private string animationName;

        private Animator myAnimator;

        private void OnEnable()
        {
            myAnimator = GetComponent<Animator>();
            StartCoroutine(StartBlink());
        }

        private IEnumerator StartBlink()
        {
            yield return new WaitForSecondsRealtime(Random.Range(blinkLowFrequencyBound, blinkHighFrequencyBound));
            myAnimator.Play(animationName);
            // Each play chains a fresh coroutine instead of looping; deactivating the GameObject
            // stops the chain and OnEnable starts a new one.
            StartCoroutine(StartBlink());
        }
    }
