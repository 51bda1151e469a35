/*
 * A trigger platform: when an object tagged Player enters, it raises the static OnPushHit event
 * and then deactivates itself; other code sets its image scale and BoxCollider size.
 */
using System;
using UnityEngine;

public class PushPlatformLevel : MonoBehaviour
{
    public static event Action OnPushHit = () => { };

	[SerializeField] private GameObject levelImage;

	private BoxCollider myCollider;

	private void Awake()
	{
		myCollider = GetComponent<BoxCollider>();
	}

	public void SetLevelImageSize(Vector3 newSize) {
		levelImage.transform.localScale = newSize;
	}

	public void SetColliderSize(Vector3 newSize) {
		myCollider.size = newSize;
	}

	private void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.CompareTag(Constant.PLAYER))
		{
            OnPushHit();
			gameObject.SetActive(false);
		}
	}
}
