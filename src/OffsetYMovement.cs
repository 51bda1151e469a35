/*
 * Scrolls this renderer's texture vertically with the target's Y position, writing a new offset
 * only when it moves by more than 0.001.
 */
using System;
using UnityEngine;

public class OffsetYMovement : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private float movementSpeed = 0.5f;

    private Material myMat;
    private Vector2 offsetVec;
    private Vector2 newOffsetVec;

    private void Start() {
        myMat = GetComponent<Renderer>().material;   
    }

    private void FixedUpdate() {
        offsetVec = myMat.mainTextureOffset;
        newOffsetVec = offsetVec;

        newOffsetVec.y = -target.position.y * movementSpeed * Time.deltaTime;
        // Repeat wraps into [0,1), e.g. -0.25 becomes 0.75.
        newOffsetVec.y = Mathf.Repeat(newOffsetVec.y, 1);

        if (Math.Abs(newOffsetVec.y - offsetVec.y) > 0.001f)
            myMat.SetTextureOffset("_MainTex", newOffsetVec);
    }
}
