/*
 * On each enable, rebinds the Animator and sets its Dance integer to a random dance index.
 */
using UnityEngine;

public class RandomDance : MonoBehaviour
{
    [SerializeField] private int danceCount;
    private Animator myAnimator;

    private void OnEnable() {
        // E.g. danceCount 3 gives Range(0, 2.99), truncated to 0, 1 or 2.
        int randomDanceNumb = (int)Random.Range(0, (danceCount - 0.01f));

        myAnimator = GetComponent<Animator>();
        myAnimator.Rebind();
        myAnimator.SetInteger("Dance", randomDanceNumb);
    }
}
