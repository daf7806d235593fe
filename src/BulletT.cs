/*
 * Handles a projectile's first collision with a tagged object. The tag decides the effect:
 * damaging a tank body or part, breaking a tree or lamp, and adding to the gun's hit counters.
 * Each listed tag places a pooled object from its own pool id at the bullet's position and
 * destroys the bullet. SetGun and SetDmg are expected to be set first, because the TBody and TTop
 * cases use them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletT : MonoBehaviour
{
	GunScript myGs;
	int dmg;
	/// <summary>
	/// Set after the first handled hit. Destroy only removes the object at the end of the frame, so
	/// further collisions in that frame return early here.
	/// </summary>
	bool used;

	public GunScript SetGun
	{
		set
		{
			myGs = value;
		}		
	}

	public int SetDmg
	{
		set
		{
			dmg = value;
		}
	}
		
	void OnCollisionEnter (Collision collision) 
	{
		if (used)
		{
			return;
		}
		
		Vector3 tempVec = transform.position;
		GameObject Ob = null;
		// For tags not listed here, used stays false and the bullet stays alive, so a later
		// collision is still handled.
		switch (collision.gameObject.tag) 
		{
		case "TBody":
			TankAI ai = collision.gameObject.GetComponent<TankAI>();
			ai.ShowMinusHP(dmg,false);
			myGs.hitBody++;
			// Starts the tank's shot response, passing this bullet's transform, only when the tank
			// is not already attacking.
			if (ai.attack == false)
			{
				ai.StartShot(transform);
			}
			Ob = FastPoolManager.GetPool (2002, null, true).FastInstantiate ();
			Ob.transform.position = tempVec;
			// Vector3.left * 90 gives (-90, 0, 0), a -90 degree turn about X.
			Ob.transform.eulerAngles = Vector3.left * 90;
			Destroy (gameObject);
			used = true;
			break;
		case "TTop":
			collision.gameObject.GetComponent<PartsControll>().SetState(dmg);
			myGs.hitTop++;
			Ob = FastPoolManager.GetPool (2002, null, true).FastInstantiate ();
			Ob.transform.position = tempVec;
			Ob.transform.eulerAngles = Vector3.left * 90;
			Destroy (gameObject);
			used = true;
			break;
		case "TGuslo":
			collision.gameObject.GetComponent<PartsControll>().SetState();
			Ob = FastPoolManager.GetPool (2004, null, true).FastInstantiate ();
			Ob.transform.position = tempVec;
			Ob.transform.eulerAngles = Vector3.left * 90;
			Destroy (gameObject);
			used = true;
			break;
		case "Ground":
			Ob = FastPoolManager.GetPool (2003, null, true).FastInstantiate ();
			Ob.transform.position = tempVec;
			Ob.transform.eulerAngles = Vector3.left * 90;
			Destroy (gameObject);
			used = true;
			break;
		case "House":
			Ob = FastPoolManager.GetPool (2001, null, true).FastInstantiate ();
			Ob.transform.position = tempVec;
			Ob.transform.eulerAngles = Vector3.left * 90;
			Destroy (gameObject);
			used = true;
			break;
		case "Tree":
			Ob = FastPoolManager.GetPool (2008, null, true).FastInstantiate ();
			Ob.transform.position = tempVec;
			Ob.transform.eulerAngles = Vector3.left * 90;
			collision.gameObject.GetComponent<TreeControll>().Die();
			Destroy (gameObject);
			used = true;
			break;
		case "Light":
			collision.gameObject.GetComponent<LampControll>().BrekLamp();
			Ob = FastPoolManager.GetPool (2006, null, true).FastInstantiate ();
			Ob.transform.position = tempVec;
			Ob.transform.eulerAngles = Vector3.left * 90;
			Destroy (gameObject);
			used = true;
			break;
		}
	}
}
