/*
 * Runs the player's submarine. Touch input starts and stops the cannons and a fuel drain, physics
 * force moves the submarine under a speed cap, and the model turns to face its direction of
 * travel. Fuel belongs to the active sub-cannon slot. When the drain or a hit empties it,
 * NextSubCannonOn throws away that slot's weapon, slides the icon row along and activates the next
 * slot with refilled fuel; with no slot left, the submarine dies. Reset builds the slot weapons
 * from PlayerInfo equipment and resets the index, fuel and icons for a new game. The fuel, hit,
 * switch and death paths all share selectSubNum and the two selected lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Submarine : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the submarine that awoke last is the one other code reaches.
	/// </summary>
	public static Submarine Instance;
	/// <summary>
	/// Cached in Awake, and used by AddForce, FixedUpdate and the rush loop.
	/// </summary>
	[HideInInspector] private Rigidbody2D rigidbody2D;              //물리
	[HideInInspector] private Transform transform;
	[SerializeField] private Transform modelTrans;

	[SerializeField] private UnityEngine.UI.Image[] subCannonIconImages;
	[SerializeField] private RectTransform[] subCannonIconTrans;

	private AudioSource audioSource;
	[SerializeField] private Cannon[] myCannons;
	public SpriteRenderer[] spriteRenderers;
	[SerializeField] private GameObject dieParticle;
	[SerializeField] public float addForcePower = 80f;
	/// <summary>
	/// Position from the previous frame, which Update compares against to find the heading;
	/// OnEnable re-seeds it so the first frame does not turn the model.
	/// </summary>
	private Vector3 prevPos = Vector3.zero;

	public bool isDie { get; private set; }
	public float maxSpeed = 2f;
	[HideInInspector] public bool isMoving { get; private set; }
	public bool isInvincible = false;
	public bool isRushInvincible = false;

	public ParticleSystem exploParticleSystem;

	private bool cantControl;
	private Color prevColor;

	/// <summary>
	/// Fuel of the active slot; SetNewSubCannonFuel replaces both this value and fuelMax on Reset
	/// and on each slot switch.
	/// </summary>
	private float fuelNow = 100f;
	public float fuelMax = 100f;
	/// <summary>
	/// Drained per second of held touch, so with a max of 100 a full tank lasts 100 seconds of
	/// firing.
	/// </summary>
	private float fuelMinusPerSec = 1f;

	private float subCannonFuelNow = 20f;
	private float subCannonFuelMax = 20f;

	private GameObject reserveDestroyObj;

	/// <summary>
	/// Index of the active slot in selectedCannon and selectedCannonType; it only grows until Reset
	/// sets it back to 0.
	/// </summary>
	int selectSubNum = 0;
	/// <summary>
	/// Kept index-aligned with selectedCannonType: entry i is the instantiated weapon for slot i
	/// and its type.
	/// </summary>
	public List<GameObject> selectedCannon = new List<GameObject>();
	private List<ESUBCANNON> selectedCannonType = new List<ESUBCANNON>();
	public ESUBCANNON currentSubCannon;         //보조포 종류

	[Header("subCannons")]
	public GameObject subNormalObj;
	public GameObject subGuideObj;
	public GameObject subStraightObj;
	public GameObject subSplashObj;
	public GameObject subRotateObj;
	public GameObject subRushObj;
	public GameObject subVObj;
	public GameObject subShieldObj;
	public GameObject subBarrierObj;
	public GameObject subDrillObj;

	public GameObject subSatelliteObj;
	public GameObject subLaserObj;
	public GameObject subThunderObj;


	private void Awake()
	{
		Instance = this;
		rigidbody2D = GetComponent<Rigidbody2D>();
		transform = GetComponent<Transform>();
		myCannons = GetComponentsInChildren<Cannon>();
		audioSource = GetComponent<AudioSource>();
	}

	private void OnEnable()
	{
		prevPos = transform.position;
		fuelNow = fuelMax;
	}

	void Start()
	{
	}

	public void AddForce(Vector2 velo)
	{
		if (cantControl) return;
		// Ignored while a rush holds cantControl; the input vector is scaled by addForcePower, so
		// (0,1) pushes with 80 by default.
		rigidbody2D.AddForce(velo * addForcePower, ForceMode2D.Force);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.A))
		{
			Die();
		}

		Vector3 pos = transform.position;
		if (prevPos != pos)
		{
			// Pointing from the current position back to the previous one, so -dir is the travel
			// direction.
			Vector3 dir = prevPos - pos;
			dir.Normalize();

			// Lerp clamps its factor to 1, and at normal frame times deltaTime*1000 is well above
			// 1, so the model snaps to the heading.
			modelTrans.up = Vector3.Lerp(modelTrans.up, -dir, Time.deltaTime * 1000);
		}
		prevPos = pos;
	}

	/// <summary>
	/// 손이 터치되었을 때
	/// </summary>
	public void FireStart()
	{
		// A dead submarine hides its model, so touches after death do nothing.
		if (modelTrans.gameObject.activeSelf == false)
			return;

		if (PlayerInfo.Instance.myData.isSoundOn)
		{
			audioSource.Play();
		}

		// Fetched again because Reset and slot switches add, remove and reparent cannon children;
		// only active ones start firing.
		myCannons = null;
		myCannons = GetComponentsInChildren<Cannon>();
		foreach (var e in myCannons)
		{
			if (e.gameObject.activeSelf)
				e.FireStart();
		}

		isMoving = true;

		// Started by name so that FireStop can stop it by name; stopping first keeps only one
		// drain running.
		StopCoroutine("DownFuelCoroutine");
		StartCoroutine("DownFuelCoroutine");
	}

	/// <summary>
	/// 손이 떨어졌을 때
	/// </summary>
	public void FireStop()
	{
		// Stops every cached cannon, active or not.
		foreach (var e in myCannons)
		{
			e.FireStop();
		}

		isMoving = false;
		if (PlayerInfo.Instance.myData.isSoundOn)
		{
			audioSource.Stop();
		}
		StopCoroutine("DownFuelCoroutine");
	}

	public void FireReStart()
	{
		// Used after a slot switch so the new slot's cannons start firing and a fresh drain
		// begins.
		FireStop();
		FireStart();
	}

	private void FixedUpdate()
	{
		Vector2 curVelo = rigidbody2D.velocity;
		float speed = curVelo.magnitude;

		// Example: maxSpeed 2 and velocity (3,4), whose speed is 5, becomes (1.2,1.6).
		if (speed > maxSpeed)
		{
			rigidbody2D.velocity = rigidbody2D.velocity.normalized * maxSpeed;
		}
	}


	private IEnumerator DownFuelCoroutine()
	{
		while (true)
		{
			// Drains once per frame, scaled by frame time.
			fuelNow -= fuelMinusPerSec * Time.deltaTime;

			if (fuelNow <= 0)
			{
				fuelNow = 0f;
				// A false result means no slot is left. Die then ends the game, and Die ignores
				// later calls.
				if (NextSubCannonOn() == false)
					Die();
				else
				{
					// On a successful switch, this restarts firing with the new slot's cannons,
					// which also replaces this loop with a fresh one.
					FireReStart();
				}
			}

			UIManager.Instance.SetFuelGaugeFillAmount(fuelNow / fuelMax);
			yield return null;
		}
	}

	public void AddFuel(float amount)
	{
		if (GameManager.Instance.isGameStart == false)
			return;

		// A RUSH slot gains half: a pickup of 10 adds 5, and the total is capped at fuelMax.
		if (currentSubCannon == ESUBCANNON.RUSH)
		{
			fuelNow += amount * 0.5f;
		}
		else
		{
			fuelNow += amount;
		}
		fuelNow = Mathf.Min(fuelMax, fuelNow);

		UIManager.Instance.SetFuelGaugeFillAmount(fuelNow / fuelMax);
	}

	public void HitAfterInvincible()
	{
		// Hits are ignored during the blink after a hit or switch and during a rush.
		if (isInvincible || isRushInvincible)
			return;

		AudioManager.Instance.PlaySFX("plane_hit");

		isInvincible = true;
		GameManager.Instance.ShakeCamera();
		UIManager.Instance.BloodScreenOn();
		// Each hit costs a fifth of the tank. With fuelMax 100 and 15 left, fuel reaches -5, is
		// clamped to 0, and the slot switches.
		fuelNow -= fuelMax * 0.2f;
		if (fuelNow <= 0)
		{
			fuelNow = 0f;
			if (NextSubCannonOn() == false)
				Die();
			else
			{
				if (UIManager.Instance.touchPanel.touchID != -99)
				{
					FireReStart();
				}
			}
		}
		// The particle color is saved so BlinkSpriteRenderer can restore it a frame later, leaving
		// the red as a one-frame flash.
		prevColor = UIManager.Instance.fuelParticleSystem.startColor;
		UIManager.Instance.fuelParticleSystem.startColor = myColor.GetColor(228, 0, 18);
		UIManager.Instance.SetFuelGaugeFillAmount(fuelNow / fuelMax);

		StartCoroutine(BlinkSpriteRenderer());
	}

	public void InvincibleReturn()
	{
		isInvincible = false;
	}

	private IEnumerator BlinkSpriteRenderer()
	{
		// Waits one frame before restoring the fuel particle color.
		yield return null;
		UIManager.Instance.fuelParticleSystem.startColor = prevColor;
		WaitForSeconds wait = new WaitForSeconds(0.3f);

		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

		// Three 0.3 second cycles: each sprite fades to transparent in 0.15 seconds and back to
		// white in 0.15 seconds. isInvincible clears after about 0.9 seconds.
		for (int i = 0; i < 3; i++)
		{
			foreach (var sr in spriteRenderers)
			{
				sr.DOColor(new Color(1, 1, 1, 0), 0.3f * 0.5f).OnComplete(
					() =>
					{
						sr.DOColor(Color.white, 0.3f * 0.5f);
					});
			}

			yield return wait;
		}
		InvincibleReturn();
	}

	/// <summary>
	/// 게임 리셋
	/// </summary>
	public void Reset()
	{
		selectSubNum = 0;
		fuelNow = fuelMax;
		UIManager.Instance.SetFuelGaugeFillAmount(fuelNow / fuelMax);
		prevColor = UIManager.Instance.fuelParticleSystem.startColor;

		isDie = false;
		transform.position = new Vector3(0, 1, 0);
		transform.rotation = Quaternion.identity;
		modelTrans.rotation = Quaternion.identity;
		dieParticle.SetActive(false);
		modelTrans.gameObject.SetActive(true);

		// Weapons left from the last game are destroyed before the slots are rebuilt.
		for (int i = 0; i < selectedCannon.Count; i++)
		{
			if (selectedCannon[i] != null)
			{
				Destroy(selectedCannon[i]);
			}
		}
		selectedCannon.Clear();
		selectedCannonType.Clear();

		myCannons = null;

		GameObject addSubcannon = null;
		// One weapon per equipped slot. A type with no case here adds nothing to either list, so
		// the lists can be shorter than subCanEquipCount.
		for (int i = 0; i < PlayerInfo.Instance.myData.subCanEquipCount; i++)
		{
			switch (PlayerInfo.Instance.myData.subEquip[i])
			{
				case ESUBCANNON.NORMAL:
					addSubcannon = Instantiate(subNormalObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.NORMAL);
					break;
				case ESUBCANNON.GUIDE:
					addSubcannon = Instantiate(subGuideObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.GUIDE);
					break;
				case ESUBCANNON.SPLASH:
					addSubcannon = Instantiate(subSplashObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.SPLASH);
					break;
				case ESUBCANNON.STRAIGHT:
					addSubcannon = Instantiate(subStraightObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.STRAIGHT);
					break;
				case ESUBCANNON.ROTATE:
					addSubcannon = Instantiate(subRotateObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.ROTATE);
					break;
				case ESUBCANNON.RUSH:
					addSubcannon = Instantiate(subRushObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.RUSH);
					break;
				case ESUBCANNON.V:
					addSubcannon = Instantiate(subVObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.V);
					break;
				case ESUBCANNON.SHIELD:
					addSubcannon = Instantiate(subShieldObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.SHIELD);
					break;
				case ESUBCANNON.BARRIER:
					addSubcannon = Instantiate(subBarrierObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.BARRIER);
					break;
				case ESUBCANNON.SATELLITE:
					addSubcannon = Instantiate(subSatelliteObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.SATELLITE);
					break;
				case ESUBCANNON.LASER:
					addSubcannon = Instantiate(subLaserObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.LASER);
					break;
				case ESUBCANNON.THUNDER:
					addSubcannon = Instantiate(subThunderObj, modelTrans.position, Quaternion.identity, modelTrans);
					selectedCannon.Add(addSubcannon);
					selectedCannonType.Add(ESUBCANNON.THUNDER);
					break;
			}
			addSubcannon = null;
		}
		for (int i = 0; i < selectedCannon.Count; i++)
		{
			// Only slot 0 starts active and sets currentSubCannon; the rest wait for
			// NextSubCannonOn.
			if (i == 0)
			{
				currentSubCannon = selectedCannonType[i];
				selectedCannon[i].SetActive(true);
			}
			else
			{
				selectedCannon[i].SetActive(false);
			}
		}

		for (int i = 0; i < subCannonIconImages.Length; i++)
		{
			if (selectedCannon.Count > i)
			{
				subCannonIconTrans[i].gameObject.SetActive(true);
				subCannonIconImages[i].sprite = PlayerInfo.Instance.GetSubCannonIconSprite(selectedCannonType[i]);
				// Later slots are dimmer: slot 0 gets 1, slot 1 gets 0.8, slot 2 gets 0.6.
				float lightColorValue = 1f - i * 0.2f;
				var img = subCannonIconTrans[i].GetComponentsInChildren<UnityEngine.UI.Image>();

				for (int j = 0; j < img.Length; j++)
				{
					img[j].color = new Color(lightColorValue, lightColorValue, lightColorValue, 1f);
				}
			}
			else
			{
				subCannonIconTrans[i].gameObject.SetActive(false);
			}
		}

		for (int i = 0; i < subCannonIconTrans.Length; i++)
		{
			if (subCannonIconTrans[i].gameObject.activeSelf)
			{
				if (i == 0)
				{
					subCannonIconTrans[i].localScale = Vector3.one;
				}
				else
				{
					subCannonIconTrans[i].localScale = Vector3.one * 0.9f;
				}
				// Going in ascending order, each later icon moves in front of the earlier ones in
				// sibling order, so slot 0 ends last among the icons and draws on top.
				subCannonIconTrans[i].SetAsFirstSibling();
				Vector3 newPos = subCannonIconTrans[i].anchoredPosition3D;
				if (i == 0)
				{
					newPos.x = 50;
				}
				else
				{
					// Slot 0 sits at x 50. Slot i sits at 40 - 20i: slot 1 at 20, slot 2 at 0.
					newPos.x = 40 - (i * 20);
				}
				subCannonIconTrans[i].anchoredPosition3D = newPos;
			}
		}
		SetNewSubCannonFuel();
		myCannons = GetComponentsInChildren<Cannon>();
	}

	private void SetNewSubCannonFuel()
	{
		// With no slot at the current index, fuel and fuelMax stay unchanged, so after the last
		// slot empties the fuel stays at 0.
		if (selectedCannon.Count > selectSubNum)
		{
			fuelMax = PlayerInfo.Instance.GetSubCannonFuel(selectedCannonType[selectSubNum]);
			fuelNow = fuelMax;
		}
	}

	void Die()
	{
		if (isDie)
			return;

		isDie = true;
		modelTrans.DOKill();
		// The model shakes for 1.5 seconds after a 0.5 second delay, and only then explodes in
		// DieDirection; GameOver runs at once.
		modelTrans.DOShakePosition(1.5f, 0.15f).SetDelay(0.5f).OnComplete(
			() =>
			{
				DieDirection();
			});

		UIManager.Instance.GameOver();
	}

	private void DieDirection()
	{
		AudioManager.Instance.PlaySFX("plane_gameover");
		modelTrans.gameObject.SetActive(false);
		dieParticle.SetActive(true);

		for (int i = 0; i < selectedCannon.Count; i++)
		{
			if (selectedCannon[i] != null)
			{
				Destroy(selectedCannon[i]);
			}
		}
		selectedCannon.Clear();
		selectedCannonType.Clear();
	}

	public bool NextSubCannonOn()
	{
		if (isDie == true) return false;

		bool isHaveSubCannon = false;
		if (isRushInvincible)
		{
			isRushInvincible = false;
		}


		// The active icon slides right to 90, then left off the row, shrinks, fades and hides. The
		// other icons shift right by 20, and the next slot's icon goes to 50.
		for (int i = 0; i < subCannonIconTrans.Length; i++)
		{
			if (i == selectSubNum)
			{
				subCannonIconTrans[i].DOAnchorPosX(90f, 0.3f);
				subCannonIconTrans[i].SetAsFirstSibling();
				subCannonIconTrans[i].DOAnchorPosX(-50 * selectedCannon.Count, 0.4f).SetDelay(0.3f);
				subCannonIconTrans[i].DOScale(0.9f, 0.3f).SetDelay(0.3f);
				if (subCannonIconImages[i].sprite != null)
				{
					int iconIndex = i;
					var img = subCannonIconTrans[i].GetComponentsInChildren<UnityEngine.UI.Image>();
					for (int j = 0; j < img.Length; j++)
					{
						img[j].DOColor(new Color(0.4f, 0.4f, 0.4f, 0f), 0.7f).OnComplete(() =>
						{
							subCannonIconTrans[iconIndex].gameObject.SetActive(false);
						});
					}
				}
			}
			else
			{
				// An icon near x 20 is the one about to take the lead, so it grows back to full
				// size. The positions are read at call time, while earlier tweens may still be
				// running.
				if (subCannonIconTrans[i].anchoredPosition3D.x < 23)
				{
					if (subCannonIconTrans[i].anchoredPosition3D.x > 17)
					{
						subCannonIconTrans[i].DOScale(1f, 0.3f).SetDelay(0.3f);
					}
				}
				if (i == selectSubNum + 1)
				{
					subCannonIconTrans[i].DOAnchorPosX(50, 0.5f).SetDelay(0.2f);
				}
				else
				{
					subCannonIconTrans[i].DOAnchorPosX(subCannonIconTrans[i].anchoredPosition3D.x + 20, 0.5f).SetDelay(0.2f);
				}
			}
		}
		if (selectedCannon.Count > selectSubNum)
		{
			// Cannons of the emptied slot are disabled through OverFuelDisable before the slot is
			// dropped.
			Cannon[] cannonChildren = selectedCannon[selectSubNum].GetComponentsInChildren<Cannon>();

			foreach (var c in cannonChildren)
			{
				c.OverFuelDisable();
			}

			if (selectedCannon.Count > selectSubNum + 1) // 이것을 해준이유 저장은 1개있는데+ 1해주제 그래서 무기변경해주게함.  
			{
				exploParticleSystem.Play();
				AudioManager.Instance.PlaySFX("plane_change");
				GameObject planeObj = selectedCannon[selectSubNum];

				if (planeObj)
				{
					// The old weapon is detached and thrown upward with a random sideways tilt and
					// spin, then destroyed 4 seconds later. The last slot is not thrown, since no
					// slot follows it.
					planeObj.transform.SetParent(null, true);

					Rigidbody2D rigidBody2d = planeObj.GetComponent<Rigidbody2D>();
					if (rigidBody2d == null)
					{
						rigidBody2d = planeObj.AddComponent<Rigidbody2D>();
					}
					planeObj.transform.DOScale(2.5f, 2f).SetDelay(0.4f);
					if (rigidBody2d != null)
					{
						rigidBody2d.isKinematic = false;
						rigidBody2d.gravityScale = 0.5f;
						rigidBody2d.velocity = Vector3.zero;
						rigidBody2d.AddForce(new Vector3(Random.Range(-0.4f, 0.4f), 1, 0).normalized * 3, ForceMode2D.Impulse);
						rigidBody2d.AddTorque(15f, ForceMode2D.Impulse);
					}
				}

				DestroyWeapon(planeObj);
			}
		}
		// After the increment, the index points to the next slot; true is returned only if that
		// slot exists.
		selectSubNum++;
		if (selectedCannon.Count > selectSubNum)
		{
			selectedCannon[selectSubNum].SetActive(true);
			currentSubCannon = selectedCannonType[selectSubNum];
			isHaveSubCannon = true;
			// The blink clears isInvincible when it ends; isRushInvincible was already cleared
			// above.
			StartCoroutine(BlinkSpriteRenderer());
		}

		myCannons = GetComponentsInChildren<Cannon>();
		SetNewSubCannonFuel();

		return isHaveSubCannon;
	}
	/// <summary>
	/// DestroyWeaponObj ()로 보조무기 파괴.
	/// </summary>
	public void DestroyWeapon(GameObject planeObj)
	{
		// One field holds the object, and each pending Invoke destroys whatever the field holds
		// when it fires.
		reserveDestroyObj = planeObj;
		Invoke("DestroyWeaponObj", 4);
	}

	private void DestroyWeaponObj()
	{
		if (reserveDestroyObj != null)
		{
			Destroy(reserveDestroyObj);
		}

		reserveDestroyObj = null;
	}

	public void RushOn(float duration)
	{
		isInvincible = true;
		cantControl = true;
		StartCoroutine(RushCoroutine(duration));
	}

	private IEnumerator RushCoroutine(float duration)
	{
		float prevMaxSpeed = maxSpeed;
		// Lifted so FixedUpdate's speed cap does not cut the rush short; the old cap comes back
		// after the loop.
		maxSpeed = 999999f;
		float totalTime = 0;

		WaitForFixedUpdate wait = new WaitForFixedUpdate();
		yield return wait;
		while (true)
		{
			// Each physics step sets the speed to 7 while keeping the direction. A zero velocity
			// stays zero, because normalizing a zero vector yields zero.
			rigidbody2D.velocity = rigidbody2D.velocity.normalized * 7f;

			// Counts physics steps until the total reaches duration.
			totalTime += Time.fixedDeltaTime;
			if (totalTime >= duration)
			{
				break;
			}

			yield return wait;
		}
		cantControl = false;
		maxSpeed = prevMaxSpeed;
		// The closing blink clears the isInvincible set by RushOn.
		StartCoroutine(BlinkSpriteRenderer());
	}
}
