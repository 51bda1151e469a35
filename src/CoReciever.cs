/*
 * Holds one object value; Dispose sets it back to null.
 */
using UnityEngine;

public class CoReciever : System.IDisposable
{
	public object Data = null;

	public void Dispose() {
		Data = null;
	}
}
