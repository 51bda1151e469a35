/*
 * Spins the object around its local Y axis by speed degrees per second.
 */
using UnityEngine;

public class ObjectXRotate : MonoBehaviour
{
	[SerializeField] private float speed = 3;


	private void FixedUpdate()
	{
		transform.Rotate(new Vector3(0, speed * Time.deltaTime, 0));
	}
}
