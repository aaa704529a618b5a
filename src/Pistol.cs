/*
 * Drives a flare pistol held by the player: showing and hiding it, reloading it from the
 * inventory, raising it and firing it. Update reads input while the pistol is shown: holding the
 * right mouse button raises it, and a left click then fires. Coroutines run each step by waiting
 * on state names and normalizedTime of the player Animator and of the pistol's own Animator.
 * _Player.reloaditem is shared with the player as a lock: an action sets it when it starts and
 * clears it once the player is back in Idle. Reloading sets Loaded and stores the rocket's
 * humidity, and firing clears Loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pistol : MonoBehaviour
{
	public Animator _Animator;
	public Animator _PlayerAnimator;
	public Transform _SpawnPoint;
	public GameObject _Base;
	public GameObject _Base_rock;
	public GameObject _RocketBlack;
	public GameObject _SignalFlash;

	
	private Material _Mat;
	private ItemInHandController _IHC;
	private Player _Player;
	public bool _Show;
	public bool showing;
	private bool hiding;
	public AudioClip _ReloadSound;
	public AudioClip _UseSound;
	private bool PistolUp;
	private bool Shot;
	private bool Loaded;
	private bool playvzvod;
	/// <summary>
	/// Humidity of the last loaded rocket; ShotC compares it with a random roll to decide whether
	/// the shot fires.
	/// </summary>
	float rockethum;
	bool shotFires;
	int firekey = -1;

	public ParticleSystem _FirePS;
	public Vector3 SpawnPos;
	public Vector3 SpawnRot;
	bool ReadyToFire;


	public AudioClip S_Vzvod;
	public AudioClip S_Shot;
	public AudioClip S_ShotGood;
	public AudioClip S_Reload;
	public AudioClip S_Unload;
	public AudioSource _AS;


	public bool GetLoaded() { return Loaded; }


	/// <summary>
	/// Makes the muzzle effect start stopped every time the object is enabled.
	/// </summary>
	private void OnEnable()
	{
		_FirePS.Stop();
	}

	void Start()
	{
		// The Player is taken from the hierarchy root, so the pistol must sit under an object
		// carrying a Player component or the next lines fail.
		_Player = transform.root.GetComponent <Player>();
		_IHC = _Player._ItemInHandController;
		_PlayerAnimator = _Player._Animator;

		// The model stays hidden until ShowC turns it on.
		_Base_rock.SetActive(false);
		_Base.SetActive(false);

		_FirePS.Stop();
	}

	void Update()
	{
		if (_Show && !hiding)
		{ 
			if(!Shot) { // Not take shot
				// Holding the right button with a loaded pistol raises it; releasing the button,
				// or holding it while unloaded, goes to the lowering branch.
				if (Input.GetKey(KeyCode.Mouse1) && Loaded)
				{
					// Если все условия выполняются выполняем реализацию
					if (!_Player.reloaditem)
					{
						// Если стоим или ходим
						if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") ||
						   (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Walk") && _Player._MoveController.SpeedMagnitude < 1.5f))
						{
							// The lock is taken only when the player is idle or walking slower
							// than 1.5.
							_Player.reloaditem = true;
						}
					}

					if (_Player.reloaditem)
					{
						_IHC._HandLayerWeight = 0f;

						// PistolUp is passed to the animator before it is set to true, so the
						// first frame writes false and a later frame writes true. It is only
						// written while layer 3 weighs less than 0.1.
						if (_PlayerAnimator.GetLayerWeight(3) < 0.1f)
							_PlayerAnimator.SetBool("PistolUp", PistolUp);

						if (!PistolUp)
							PistolUp = true;

						if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("UsePistol"))
						{
							// Past 30% of UsePistol, the pistol animator plays Preshot from 30%,
							// once per raise because of playvzvod.
							if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f)
							{
								if (!playvzvod)
								{
									playvzvod = true;
									if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Null"))
										_Animator.Play("Preshot", 0, 0.3f);
								}
							}

							// A click counts only when the raise animation is almost done. Shot
							// then blocks this whole branch until ShotC resets it.
							if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
							{
								if (Input.GetKeyDown(KeyCode.Mouse0))
								{
									Shot = true;
									playvzvod = false;
									StartCoroutine(ShotC());
								}
							}
						}
					}
				}
				else
				{

					// Lowering starts at once, but the flags and the lock are only reset once the
					// player reaches Idle.
					if (PistolUp)
					{
						_PlayerAnimator.SetBool("PistolUp", false);
						if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
						{
							_IHC._HandLayerWeight = 0f;
							_Player.reloaditem = false;
							PistolUp = false;
							playvzvod = false;
						}
					}
				}
			}
		}
		else
		{
			_PlayerAnimator.SetBool("PistolUp", false);
		}
	}

	public void Show()
	{
		if (_Player._InPalatka)
			return;

		// showing keeps repeated calls from starting a second ShowC.
		if(!_Show && !showing)
        {
			showing = true;
			StartCoroutine(ShowC());
		}
	}

	IEnumerator ShowC()
	{
		_PlayerAnimator.SetBool("GetPistol", true);

		// The model appears after one second. _Show, which Update needs, is set only when layer 3
		// reaches IdlePistol.
		yield return new WaitForSeconds(1.0f);

		_Base.SetActive(true);
		_Base_rock.SetActive(true);

		yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(3).IsName("IdlePistol"));
		_Show = true;
		showing = false;
	}

	public void Hide()
	{
		// Hiding is refused while the pistol is raised or while any action holds the lock.
		if (!hiding && _Show && !PistolUp && !_Player.reloaditem)
		{
			hiding = true;
			StartCoroutine(HideC());
		}
	}

	IEnumerator HideC()
	{
		_PlayerAnimator.SetBool("GetPistol", false);
		_PlayerAnimator.SetTrigger("HideItem");

		// The model is turned off 0.65 s into the hide. _Show is cleared only after a further 0.4
		// s and once layer 3 is in ItemNull.
		yield return new WaitForSeconds(0.65f);
		_Base.SetActive(false);
		_Base_rock.SetActive(false);
		yield return new WaitForSeconds(0.4f);

		yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(3).IsName("ItemNull"));

		hiding = false;
		_Show = false;
	}

	

	// Для не главного скрипта
	public void Reload()
	{
		// Reload needs a free lock, an empty pistol, a Rocket among the inventory hub's children,
		// and the player standing, crouching or moving slower than 1.5.
		if (!_Player.reloaditem && !Loaded)
		{
			if (FindRocket())
			{
				// Если стоим или ходим
				if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") ||
					(_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Walk") && _Player._MoveController.SpeedMagnitude < 1.5f) ||
					_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("CrouchIdle") ||
					(_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("SitMove") && _Player._MoveController.SpeedMagnitude < 1.5f))
				{
					_Player.reloaditem = true;
					StartCoroutine(ReloadItem());
				}
			}
		}
	}

	// Для главного скрипта
	IEnumerator ReloadItem()
	{
		yield return new WaitForEndOfFrame();

		string pose = string.Empty;
		string action = string.Empty;
		string endPose = string.Empty;
		pose = "PistolReloadIdle";
		action = "Reload";
		endPose = "Idle";

		// Crouching is turned off, then the coroutine waits for Idle, so a crouched reload first
		// stands the player up.
		_Player._Crouch = false;
		yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName(endPose));

		

		_IHC._HandLayerWeight = 0f;
		// The hand layer weight drops to zero, and the trigger fires only once layer 3 has faded
		// below 0.1.
		yield return new WaitUntil(() => _PlayerAnimator.GetLayerWeight(3) < 0.1f);

		_Base_rock.SetActive(false);
		_PlayerAnimator.SetTrigger("ItemInHandReload");

		_Animator.Play(action, 0);
		s_reload();

		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName(action));

		if (action == "Reload") { 
			// The rocket model shows again at 40% of the Reload clip.
			yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f);
			_Base_rock.SetActive(true);
		}

		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);
		_Animator.Play("Null");
		_IHC._HandLayerWeight = 1f;


		if (action == "Reload")
		{
			// GetRocket takes the rocket out of the slots and stores its humidity before the
			// pistol counts as loaded.
			GetRocket();
			Loaded = true;
		}

			
		yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName(endPose));

		_Player.reloaditem = false;
	}

	// Для не главного скрипта
	public void Use()
	{
		// Use needs the pistol raised, the player in Idle and the lock free.
		if (!_Player.reloaditem && PistolUp)
		{
			if (_PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				_Player.reloaditem = true;
				StartCoroutine(UseC());
			}
		}
	}

	IEnumerator ShotC()
	{
		{
			// For example, with rockethum 70, a roll from 50 to 70 gives a misfire and a roll
			// above 70 fires. A humidity under 50 always fires, and one of 100 or more never does.
			shotFires = Random.Range(50, 100) > rockethum;

			_PlayerAnimator.SetTrigger("UseItem");
			_Animator.Play("Shot", 0);

			yield return new WaitForSeconds(.1f);
			// s_shot chooses its clip from shotFires, so the roll has to come first.
			s_shot();
			if (shotFires == true)
			{
				Instantiate(_SignalFlash, _SpawnPoint.position, _SpawnPoint.rotation);
			}
			else
			{
				_Player._SC.AchievementManager("ACHIEVEMENT_12");
			}
		}

		_FirePS.Play();

		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("Shot"));
		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);

		// Loaded is cleared only after the Shot clip ends, just before the unload animation.
		Loaded = false;

		_PlayerAnimator.SetTrigger("UseItem");

		_Animator.Play("Unload");
		s_unload();


		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("Unload"));

		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.2f);
		_FirePS.Stop();
		// The spent case is spawned under the spawn point at 20% of Unload, moved back at 45%, and
		// released at 50%.
		GameObject rock = Instantiate(_RocketBlack, _SpawnPoint.position, _SpawnPoint.rotation, _SpawnPoint);

		rock.transform.localPosition = new Vector3(0, 0, -0.0018f);
		_Base_rock.SetActive(false);

		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.45f);
		rock.transform.localPosition += new Vector3(0, 0, -0.03f);

		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f);

		rock.GetComponent<Rigidbody>().isKinematic = false;

		rock.transform.SetParent(null);
		// The release sets a velocity change of one unit along the spawn point's backward
		// direction.
		rock.GetComponent<Rigidbody>().AddForce(-_SpawnPoint.transform.forward, ForceMode.VelocityChange);


		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f);
		_Animator.Play("Null");


		_IHC._HandLayerWeight = 1f;
		PistolUp = false;
		Shot = false;
		_PlayerAnimator.SetBool("PistolUp", false);

		// The lock stays held until the player is back in Idle.
		yield return new WaitUntil(() => _PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
		firekey = -1;
		_Player.reloaditem = false;
	}

	// Для главного скрипта
	IEnumerator UseC()
	{
		yield return new WaitForEndOfFrame();

		string pose = string.Empty;
		string action = string.Empty;
		string endPose = string.Empty;
		pose = "UsePistolIdle";
		action = "Shot";
		endPose = "Idle";

		_IHC._HandLayerWeight = 0f;

		_Base_rock.SetActive(true);
	}

	bool FindRocket()
    {
		// The InventoryMain is looked up again on each call, and only the hub's direct children
		// are checked.
		InventoryMain _IM = FindObjectOfType<InventoryMain>();

		for (int s = 0; s < _IM._InventoryHubPlayer.transform.childCount; s++)
		{
			if (_IM._InventoryHubPlayer.transform.GetChild(s).GetComponent<Rocket>())
			{
				return true;
			}
		}

		return false;
	}

	Rocket GetRocket()
	{
		InventoryMain _IM = FindObjectOfType<InventoryMain>();
		Rocket r;
		// Left slots are searched before right ones, so the first matching item in a left slot is
		// used. It is dropped under the spawn point, its humidity is read and its object
		// destroyed.
		for (int s = 0; s < _IM._PlayerSlotsL.Count; s++)
		{
			if (_IM._PlayerSlotsL[s].transform.childCount > 0 && _IM._PlayerSlotsL[s].transform.GetChild(0).GetComponent<InventoryItem>().Device == "pistol")
			{
				r = _IM.DropInventoryToParent(_IM._PlayerSlotsL[s].transform.GetChild(0).GetComponent<InventoryItem>(), _SpawnPoint).GetComponent<Rocket>();
				rockethum = r.humidity;
				Destroy(r.gameObject);
				return null;
			}
		}

		for (int s = 0; s < _IM._PlayerSlotsR.Count; s++)
		{
			if (_IM._PlayerSlotsR[s].transform.childCount > 0 && _IM._PlayerSlotsR[s].transform.GetChild(0).GetComponent<InventoryItem>().Device == "pistol")
			{
				r = _IM.DropInventoryToParent(_IM._PlayerSlotsR[s].transform.GetChild(0).GetComponent<InventoryItem>(), _SpawnPoint).GetComponent<Rocket>();
				rockethum = r.humidity;
				Destroy(r.gameObject);
				return null;
			}
		}
		return null;
	}




	public void s_vzvod()
    {
		_AS.PlayOneShot(S_Vzvod);
	}
	/// <summary>
	/// The clip for a fired shot differs from the clip for a misfire.
	/// </summary>
	public void s_shot()
	{
		if(shotFires)
		{
			_AS.PlayOneShot(S_ShotGood);
			return;
		}
		
		_AS.PlayOneShot(S_Shot);
	}
	public void s_reload()
	{
		_AS.PlayOneShot(S_Reload);
	}
	public void s_unload()
	{
		_AS.PlayOneShot(S_Unload);
	}
}
