/*
 * Runs a destroyed tank's timed removal. TankController re-enables the collider and starts a
 * coroutine. That coroutine disables the collider, sinks the object each frame, then returns it to
 * the pool given by id. When b is false, the hull and top are hidden for 2 seconds first, and the
 * top's local position and rotation are restored before return.
 */
using UnityEngine;
using System.Collections;

public class DeathTank : MonoBehaviour
{
		bool sinking;

		public bool SetHide
		{
			set
			{
				sinking = value;
			}
		}

		[SerializeField] GameObject top;

		public void TankController (bool b, int id)
		{
			sinking = false;
			gameObject.GetComponent<BoxCollider> ().enabled = true;
			StartCoroutine (HideTank (b, id));
		}

		IEnumerator HideTank (bool J, int id)
		{
			if (J == true) {
				// Both branches last 42 seconds in total: 40 + 2 here, and 2 + 38 + 2 in the other
				// branch.
				yield return new WaitForSeconds (40.0f);
				Hide ();
				yield return new WaitForSeconds (2f);
				sinking = false;
				FastPoolManager.GetPool (id, null, false).FastDestroy (gameObject);
			} else if (J == false) {
				Vector3 oldTopPos = top.transform.localPosition;
				gameObject.GetComponent<MeshRenderer> ().enabled = false;
				top.SetActive (false);
				yield return new WaitForSeconds (2f);
				gameObject.GetComponent<MeshRenderer> ().enabled = true;
				top.SetActive (true);
				yield return new WaitForSeconds (38f);
				Hide ();
				yield return new WaitForSeconds (2f);
				ResetTank (oldTopPos);
				sinking = false;
				FastPoolManager.GetPool (id, null, false).FastDestroy (gameObject);
			}
		}

		void ResetTank (Vector3 pos)
		{
			top.transform.localPosition = pos;
			top.transform.localEulerAngles = Vector3.zero;
		}

		void Update ()
		{
			if (sinking) {
				// Translate defaults to local space, moving one unit per second.
				transform.Translate (Vector3.down * Time.deltaTime);
			}
		}

		void Hide ()
		{
			gameObject.GetComponent<BoxCollider> ().enabled = false;
			sinking = true;
		}

		public void TopPos (Vector3 pos, Vector3 qua)
		{
			if (top != null) {
				top.transform.position = pos;
				top.transform.eulerAngles = qua;
			}
		}
}
