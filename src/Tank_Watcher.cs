/*
 * Drives a tank showroom. It spawns the chosen tank under a watcher instance, shows its stats,
 * swaps its skin textures, and sells or selects skins for gold or money saved in PlayerPrefs. Each
 * frame with no touch, a random timer picks an idle animation (drive, turn, aim and fire). A
 * finger drag spins the tank instead. MoveTanks leads to LoadNewTank, which ends in SwitchTexture
 * and UpdateGUI. All of these share curN (tank index), curS (skin index) and mySkin, the cached
 * skin states: 0 not owned, 1 owned, 2 selected.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Tank_Watcher : MonoBehaviour
{
	[SerializeField] private Image[] imgs;
	[SerializeField] private Button[] btns;
	[SerializeField] private Button buyButton;
	[SerializeField] private Text text;

	[SerializeField] GameObject[] tanks;
	[SerializeField] private GameObject watcher;
	[SerializeField] private SlotData priceR;
	[SerializeField] private SlotData priceG;

	/// <summary>
	/// Both objects are created here and destroyed in OnDisable. LoadNewTank needs
	/// instaniateWatcher to exist, so OnEnable must run first.
	/// </summary>
	GameObject instaniateWatcher;
	GameObject tank;
	Tank_W curentTW;

	private Animator myAmimator;

	bool finger = false;
	bool moved = false;

	/// <summary>
	/// Countdown in seconds until the next random idle move. The move field holds that move's case
	/// in Update.
	/// </summary>
	float animate;
	float angleTrack = 0;
	int move;

	int curN;
	int curS;

	int[] mySkin = new int[6];

	// Use this for initialization
	void Start ()
	{
		// The first move is drawn from 0–3. Later draws in Update use the full 0–5 range.
		animate = Random.Range (2f, 4f);
		move = Random.Range (0, 4);
	}

	void OnEnable ()
	{
		instaniateWatcher = Instantiate (watcher);
		UpdateInfo ();
	}

	void OnDisable ()
	{
		if (watcher != null)
			Destroy (instaniateWatcher);
		if (tank != null)
			Destroy (tank);
	}

	/// <summary>
	/// t is true for next and false for previous. The index is clamped, and at either end the
	/// matching arrow button is disabled.
	/// </summary>
	public void MoveTanks (bool t)
	{
		if (t)
			curN += 1;
		if (!t)
			curN -= 1;

		curN = Mathf.Clamp (curN, 0, tanks.Length - 1);

		if (curN == 0)
			btns [0].interactable = false;
		else
			btns [0].interactable = true;

		if (curN == tanks.Length - 1)
			btns [1].interactable = false;
		else
			btns [1].interactable = true;
		
		LoadNewTank (curN);
	}

	private void LoadNewTank (int n)
	{
		if (n < 0 || n > tanks.Length)
			return;

		// The old tank's rotation is kept so that the replacement faces the same way. A new tank
		// starts at zero rotation.
		Vector3 euEl = Vector3.zero;

		if (tank != null) {
			euEl = tank.transform.localEulerAngles;
			Destroy (tank);
		}
		tank = Instantiate (tanks [n]);
		tank.transform.parent = instaniateWatcher.transform;
		// The local position depends on screen orientation. For any other orientation the position
		// is left as the prefab has it.
		if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
			tank.transform.localPosition = new Vector3 (-3, 1, 4);
		else if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			tank.transform.localPosition = Vector3.up * -2.5f;
		tank.transform.localEulerAngles = euEl;
		curentTW = tank.GetComponent<Tank_W> ();
		// Only tanks without an engine sound get an animator. That animator drives the animated
		// shot in Shoot.
		if (curentTW.engineSound == null) {
			myAmimator = curentTW.gameObject.GetComponentInChildren<Animator> ();
		}
		// The current skin index is reused, so switching tanks keeps the same skin slot and its
		// per-skin stats.
		LoadInfo (curS);

		SwitchTexture (curS);
	}

	private void LoadInfo (int n)
	{
		text.text = curentTW.info;
		// dmg, speed and hp are per-skin arrays of fill fractions, indexed by the skin index.
		imgs [0].fillAmount = curentTW.dmg [n];
		imgs [1].fillAmount = curentTW.speed [n];
		imgs [2].fillAmount = curentTW.hp [n];
	}

	public void SwitchTexture (int n)
	{
		// Every renderer of the current tank gets texture n. curS is stored afterwards so the
		// price UI reads the new skin.
		foreach (Renderer i in curentTW.renders) {
			i.material.mainTexture = curentTW.textures [n];
		}
		LoadInfo (n);
		curS = n;
		Debug.Log ("N: " + curN + "S: " + curS);

		UpdateGUI ();
	}

	void UpdateInfo ()
	{
		// Reads keys "Skins0"–"Skins5" into mySkin; a missing key reads as 0. If slot 0 is neither
		// owned nor selected, only the stored value is set to 1. The cached value stays as it is
		// until the next call.
		for (int i = 0; i < mySkin.Length; i++) {
			mySkin [i] = PlayerPrefs.GetInt ("Skins" + i);
			Debug.Log ("Skin: " + i + " - equal: " + mySkin [i]);
		}
		if (mySkin [0] < 1 || mySkin [0] > 2)
			PlayerPrefs.SetInt ("Skins" + 0, 1);
	}

	void BuyZis (int s)
	{
		PlayerPrefs.SetInt ("Skins" + s, 2);
		UpdateInfo ();
		UpdateGUI ();
	}

	/// <summary>
	/// h is a skin state. For state 0, price is the skin index times 40000 (money) or times 20
	/// (gold): skin 3 costs 120000 or 60, and skin 0 is free.
	/// </summary>
	void UpdateButton (int h)
	{
		switch (h) {
		case 0:
			priceR.have.gameObject.SetActive (true);
			priceG.have.gameObject.SetActive (true);
			priceR.price.text = (curS * 40000).ToString ();
			priceG.price.text = (curS * 20).ToString ();
			break;
		case 1:
			priceR.have.gameObject.SetActive (false);
			priceG.have.gameObject.SetActive (false);
			priceR.price.text = "Select";
			priceG.price.text = "Select";
			break;
		case 2:
			priceR.have.gameObject.SetActive (false);
			priceG.have.gameObject.SetActive (false);
			priceR.price.text = "Selected";
			priceG.price.text = "Selected";
			break;
		}
	}

	void UpdateGUI ()
	{
		// Price panels appear only while tank index 6 is shown. For every other tank they are
		// hidden.
		if (curN == 6) {
			priceR.gameObject.SetActive (true);
			priceG.gameObject.SetActive (true);
			UpdateButton (mySkin [curS]);
		} else {
			priceR.gameObject.SetActive (false);
			priceG.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// g picks the currency. True charges "LoadDatas19" at curS*20, and false charges "LoadDatas8"
	/// at curS*40000. The balance is compared before anything is deducted.
	/// </summary>
	public void BuySkinZis (bool g)
	{
		int myMoney = PlayerPrefs.GetInt ("LoadDatas19");
		int myMoneyR = PlayerPrefs.GetInt ("LoadDatas8");
		int price = 0;

		UpdateInfo ();

		switch (mySkin [curS]) {
		case 0:
			if (g) {
				price = curS * 20;
				if (myMoney >= price) {
					Debug.Log ("Bayed Gold" + price);
					myMoney -= price;
					// BuyZis writes 2 and reloads mySkin, so the bought skin and the old selection
					// both read 2. The loop below demotes every 2 to 1, and the next step restores
					// curS to 2. This order leaves exactly one skin selected.
					BuyZis (curS);
					PlayerPrefs.SetInt ("LoadDatas19", myMoney);

					for (int i = 0; i < mySkin.Length; i++) {
						if (mySkin [i] == 2) {
							mySkin [i] = 1;
							PlayerPrefs.SetInt ("Skins" + i, 1);
						}
					}

					mySkin [curS] = 2;
					PlayerPrefs.SetInt ("Skins" + curS, 2);
					Succes (true);
				} else {
					Error (true);
				}
			} else if (!g) {
				price = curS * 40000;
				if (myMoneyR >= price) {
					Debug.Log ("Bayed Money" + price);
					myMoneyR -= price;
					BuyZis (curS);
					PlayerPrefs.SetInt ("LoadDatas8", myMoneyR);

					for (int i = 0; i < mySkin.Length; i++) {
						if (mySkin [i] == 2) {
							mySkin [i] = 1;
							PlayerPrefs.SetInt ("Skins" + i, 1);
						}
					}
						
					mySkin [curS] = 2;
					PlayerPrefs.SetInt ("Skins" + curS, 2);
					Succes (false);
				} else {
					Error (false);
				}
			}
			break;
		// The skin is already owned, so it is just made the selected one, and any other selected
		// skin is demoted. No currency is charged.
		case 1:
			for (int i = 0; i < mySkin.Length; i++) {
				if (mySkin [i] == 2) {
					mySkin [i] = 1;
					PlayerPrefs.SetInt ("Skins" + i, 1);
				}
			}
			mySkin [curS] = 2;
			PlayerPrefs.SetInt ("Skins" + curS, 2);
			break;
		case 2:

			break;
		}
		UpdateGUI ();
	}

	void Succes (bool g)
	{
		// Tints the chosen price text green. ReColorMoney resets both texts 1.5 s later.
		if (g)
			priceG.price.color = new Color (0.33f, 0.5f, 0.33f, 1f);
		else if (!g)
			priceR.price.color = new Color (0.33f, 0.5f, 0.33f, 1f);
		Invoke ("ReColorMoney", 1.5f);
	}

	void Error (bool g)
	{ 
		// Tints the price text red after a failed purchase. The same delayed reset follows.
		if (g)
			priceG.price.color = new Color (0.8f, 0.3f, 0.3f, 1f);
		else if (!g)
			priceR.price.color = new Color (0.8f, 0.3f, 0.3f, 1f);
		Invoke ("ReColorMoney", 1.5f);
	}

	void ReColorMoney ()
	{
		priceR.price.color = priceG.price.color = new Color (1f, 1f, 0.95f, 1f);
	}

	void Update ()
	{
		if (curentTW != null) {
			if (Input.touchCount > 0)
				finger = true;
			else
				finger = false;

			// Idle animation runs only while no finger touches the screen. When the countdown
			// reaches zero, a new 2–4 s duration and a move from 0–5 are drawn.
			if (!finger) {
				animate -= Time.deltaTime;
				if (animate <= 0) {
					animate = Random.Range (2f, 4f);
					move = Random.Range (0, 6);
				}
				switch (move) {
				case 0:
					TransformTrack (1);
					// Each volume is written only when it differs from the target, so a clip keeps
					// one volume for the whole move.
					if (curentTW.engineSound != null && curentTW.engineSound.volume != 0.9f)
						curentTW.engineSound.volume = 0.9f;
					break;
				case 1:
					TransformTrack (3);
					tank.transform.Rotate (Vector3.down * Time.deltaTime * 2f);
					if (curentTW.engineSound != null && curentTW.engineSound.volume != 0.6f)
						curentTW.engineSound.volume = 0.6f;
					break;
				case 2:
					TransformTrack (4);
					tank.transform.Rotate (Vector3.up * Time.deltaTime * 2f);
					if (curentTW.engineSound != null && curentTW.engineSound.volume != 0.6f)
						curentTW.engineSound.volume = 0.6f;
					break;
				case 3:
					// The turret turns until the last 0.4 s of the move. Tanks without engine
					// sound instead tilt the top about z, limited to about 20°. Because Euler
					// angles wrap, values above 355 count as slightly negative.
					if (animate > 0.4f) {
						if (curentTW.engineSound == null) {
							if (curentTW.top.localEulerAngles.z < 20 || curentTW.top.localEulerAngles.z > 355) {
								curentTW.top.Rotate (Vector3.forward * Time.deltaTime * 3f);
								curentTW.gun.Rotate (Vector3.left * Time.deltaTime * 500f);
							} else if (curentTW.top.localEulerAngles.z > 20) {
								curentTW.top.localEulerAngles = Vector3.forward * 20f;
							}
						}
						if (curentTW.engineSound != null) {
							curentTW.top.Rotate (Vector3.down * Time.deltaTime * 3f);
							if (curentTW.engineSound.volume != 0.3f)
								curentTW.engineSound.volume = 0.3f;
						}
					}
					// The shot fires once per move. Example: animate at 0.25 becomes 0.15 after
					// firing, which is outside the 0.2–0.3 window.
					if (animate >= 0.2f && animate <= 0.3f) {
						if (myAmimator != null)
							StartCoroutine (Shoot ());
						curentTW.shoot.Play ();
						curentTW.shootSound.Play ();
						animate -= 0.1f;
					}
					break;
				case 4:
					if (animate > 0.4f) {
						if (curentTW.engineSound == null) {
							if (curentTW.top.localEulerAngles.z >= 0 && curentTW.top.localEulerAngles.z <= 21) {
								curentTW.top.Rotate (Vector3.back * Time.deltaTime * 3f);
								curentTW.gun.Rotate (Vector3.right * Time.deltaTime * 500f);
							} else if (curentTW.top.localEulerAngles.z < 0) {
								curentTW.top.localEulerAngles = Vector3.zero;
							}
						}
						if (curentTW.engineSound != null) {
							curentTW.top.Rotate (Vector3.down * Time.deltaTime * -3f);
							if (curentTW.engineSound.volume != 0.3f)
								curentTW.engineSound.volume = 0.3f;
						}
					}
					if (animate >= 0.2f && animate <= 0.3f) {
						if (myAmimator != null)
							StartCoroutine (Shoot ());
						curentTW.shoot.Play ();
						curentTW.shootSound.Play ();
						animate -= 0.1f;
					}
					break;
				case 5:
					tank.transform.Rotate (Vector3.down * Time.deltaTime / 10f);
					if (curentTW.engineSound != null && curentTW.engineSound.volume != 0.3f)
						curentTW.engineSound.volume = 0.3f;
					break;
				}
			}

			// The horizontal pixel delta of the first touch spins the tank directly, one degree
			// per pixel.
			if (finger && Input.touchCount > 0) {
				float dirX = Input.GetTouch (0).deltaPosition.x;
				tank.transform.Rotate (Vector3.down * dirX);
				if (curentTW.engineSound != null && curentTW.engineSound.volume != 0.3f)
					curentTW.engineSound.volume = 0.3f;
			}
		}
	}

	/// <summary>
	/// Raises Stage for 0.25 s, then launches the bullet with a temporary Rigidbody and an impulse
	/// along its right axis. After 1 s it removes the body, raises Arm again and resets the
	/// bullet's local pose for the next shot.
	/// </summary>
	IEnumerator Shoot ()
	{
		myAmimator.SetBool ("Stage", true); 
		yield return new WaitForSeconds (0.25f);
		myAmimator.SetBool ("Stage", false); 
		myAmimator.SetBool ("Arm", false); 
		Rigidbody myRB = curentTW.bullet.gameObject.AddComponent <Rigidbody> ();
		myRB.AddForce (curentTW.bullet.right * 10, ForceMode.Impulse);
		yield return new WaitForSeconds (1 );
		myAmimator.SetBool ("Arm", true); 
		Destroy (myRB);
		curentTW.bullet.localPosition = Vector3.up * 0.2f;
		curentTW.bullet.localEulerAngles = Vector3.forward * 180;
	}

	/// <summary>
	/// Scrolls the track textures by a running offset scaled by the tank's first speed value. Cases
	/// 3 and 4 move the two tracks in opposite directions for turning in place. Case 5 runs at half
	/// rate. Both entries 0 and 1 are used whenever the array is non-empty.
	/// </summary>
	void TransformTrack (int dir)
	{
		if (curentTW.trackTexture.Length > 0)
			switch (dir) {
			case 0:
				break;
			case 1:
				angleTrack += Time.deltaTime * 0.7f * curentTW.speed [0];
				curentTW.trackTexture [0].material.SetTextureOffset ("_MainTex", Vector2.up * angleTrack);
				curentTW.trackTexture [1].material.SetTextureOffset ("_MainTex", Vector2.up * angleTrack);
				break;
			case 2:
				angleTrack -= Time.deltaTime * 0.7f * curentTW.speed [0];
				curentTW.trackTexture [0].material.SetTextureOffset ("_MainTex", Vector2.up * angleTrack);
				curentTW.trackTexture [1].material.SetTextureOffset ("_MainTex", Vector2.up * angleTrack);
				break;
			case 3:
				angleTrack += Time.deltaTime * 0.7f * curentTW.speed [0];
				curentTW.trackTexture [0].material.SetTextureOffset ("_MainTex", Vector2.up * angleTrack);
				curentTW.trackTexture [1].material.SetTextureOffset ("_MainTex", Vector2.up * -angleTrack);
				break;
			case 4:
				angleTrack += Time.deltaTime * 0.7f * curentTW.speed [0];
				curentTW.trackTexture [0].material.SetTextureOffset ("_MainTex", Vector2.up * -angleTrack);
				curentTW.trackTexture [1].material.SetTextureOffset ("_MainTex", Vector2.up * angleTrack);
				break;
			case 5:
				angleTrack += Time.deltaTime * 0.35f * curentTW.speed [0];
				curentTW.trackTexture [0].material.SetTextureOffset ("_MainTex", Vector2.up * angleTrack);
				curentTW.trackTexture [1].material.SetTextureOffset ("_MainTex", Vector2.up * angleTrack);
				break;
			}
	}
}
