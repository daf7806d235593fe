/*
 * Moves the object along its local right axis at 6 units per second.
 */
using UnityEngine;

public class Gilza : MonoBehaviour
{
	private void LateUpdate ()
	{
		transform.Translate (Vector3.right * Time.deltaTime * 6f);
	}
}
