/*
 * Lets a tree be knocked down and later reset. Start records the tree's local pose. Die adds a
 * Rigidbody so physics makes it fall, and plays a sound. Hitting "Ground" stops the sound and
 * starts a timer, and 2 s later Update removes the body so the tree stays where it lies. Restart
 * restores the pose and the "Tree" tag.
 */
using UnityEngine;

public class TreeControll : MonoBehaviour
{
	bool Death;
	AudioSource myAs;

	Vector3 pos;
	Vector3 euEl;

	float t;

	// Use this for initialization
	void Start ()
	{
		pos = transform.localPosition;
		euEl = transform.localEulerAngles;
		myAs = GetComponent <AudioSource> ();
	}

	void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == "Ground") {
			t += Time.deltaTime;
			myAs.Stop ();
			Death = true;

		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (Death) {
			t += Time.deltaTime;
			if (t > 2) {
				if (GetComponent <Rigidbody> () != null)
					Destroy (GetComponent <Rigidbody> ());
				Death = false;
			} 
		}
	}

	public void Die ()
	{
		// The Rigidbody check makes repeated Die calls do nothing while the tree is still falling.
		if (gameObject.GetComponent <Rigidbody> () == null) {
			gameObject.AddComponent <Rigidbody> ();
			myAs.Play ();
		}
	}

	public void Restart ()
	{
		if (GetComponent <Rigidbody> () != null)
			Destroy (GetComponent <Rigidbody> ());
		Death = false;
		t = 0;
		transform.localPosition = pos;
		transform.localEulerAngles = euEl;
		gameObject.tag = "Tree";
	}
}
