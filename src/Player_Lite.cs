/*
 * Drives a Unity player character every frame: it reads keys through ControllSettings, sends
 * velocity and state flags to the Animator, blocks the MoveController while certain animator
 * states or item actions run, and adjusts HeadLook limits for crouching. Update runs Controll or
 * the death path first, then Rays, UseControll and RagdollUpdate, so UseControll acts on the hit
 * that Rays stored in the same frame. A ragdoll cycle is a state machine spread over several
 * flags: ActivateRagDoll or OnRagDoll sets ragdollstart, RagdollUpdate turns physics on once the
 * fall clip ends, and a second ActivateRagDoll call starts the return to animation. Jumps run as a
 * coroutine that moves the CharacterController directly while the Jump state plays, and the public
 * sound methods play PlayerSounds clips through PlayerAudioSources.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// _Animator must be assigned in the inspector before Awake, because Awake looks up PlayerIK_Lite
/// on the Animator's GameObject.
/// </summary>
public class Player_Lite : MonoBehaviour
{
	public Animator _Animator;

	//-----Settings
	[Header("-----Start-Settings-----")]
	public bool _BlockCrouch;
	/// <summary>
	/// When true, the neck limit eases toward 10 degrees; when false, it snaps to 30.
	/// </summary>
	public bool _Hood = true;
	private float _HoodRot = 18.0f;
	private float _HoodOffset = 0.5f;
	public bool _RunBlock;
	private bool OnEnd;
	public bool _ShowCH;
	public bool _JumpBlock;
	public bool _TextInfoOff;
	/// <summary>
	/// While true, Update keeps the MoveController blocked, and it starts true.
	/// </summary>
	public bool _EndNM = true;

	//-----Obj
	[Space]
	public GameObject _Cam;
	public GameObject _PlayerTarget;
	/// <summary>
	/// Latest hit of the use ray, written by Rays; UseControll checks its collider for null before
	/// using it.
	/// </summary>
	private RaycastHit _RayUse;
	/// <summary>
	/// Each entry must sit on a GameObject with a Rigidbody, and RagdollUpdate indexes entries 1,
	/// 8, 9 and 10 directly, so the array needs at least 11 entries in a fixed order.
	/// </summary>
	public Collider[] _RagDollColliders;

	/// <summary>
	/// Horizontal speed of the CharacterController, so vertical motion does not drive the walk
	/// animation.
	/// </summary>
	private float XZmagnitude;

	//-----RAGDOLL-----
	private float RagdollDrag = 0.1f;
	private bool _RagDollOn;

	//-----PARTICLE-----
	public ParticleSystem[] _SnowParticle;
	/// <summary>
	/// Index 0 belongs to the left palm and index 1 to the right, in both particle arrays.
	/// </summary>
	public ParticleSystem[] _PickUpParticle;

	/// <summary>
	/// Offset from the player root to the hit collider's transform; PTPdistF is its length in XZ.
	/// For example, an offset of (1, 0.5, 1) gives about 1.41, which is inside the 1.5 use range.
	/// </summary>
	private Vector3 PTPdist;
	private float PTPdistF;

	//-----States-----
	[Header("-----States-----")]
	public bool _Crouch;

	//-----Linx-----
	[Header("-----LinksXuinks-----")]
	public PlayerIK_Lite _PlayerIK;
	public PlayerSounds _PlayerSounds;
	public PlayerAudioSources _PAS;
    public HeadLook_Lite _HeadLook;
	public MoveController_Lite _MoveController;
	public InGameMenu _InGameMenu;
	public HUD _HUD;
	public WorldController _WorldControler;
	public PEC_Lite _PEC;

	[Header("-----Pipiski-----")]
	public bool freecur;
	public bool reloaditem;
	public bool getitem;

	/// <summary>
	/// Once set, Update stops reading input and runs the ragdoll and CallDead path instead.
	/// </summary>
	public bool _Dead;

	Ray rayuse;
	Ray rayusesnow;
	/// <summary>
	/// The rays are built on the first Rays call; after that, only their origin and direction are
	/// updated.
	/// </summary>
	bool rayinit;
	/// <summary>
	/// Rays sets this to 2 before each cast.
	/// </summary>
	float rayuseL = 2.5f;

	float rayNB;


	/// <summary>
	/// Ragdoll cycle flags: ragdollstart is set while the fall clip plays, RagdollToAnim during the
	/// return, BonesReturned once the pose blend is done, RagdollToAnimStart after the get-up clip
	/// starts, SetNewBodyPos after the root has moved under the hips, and RagdollButt picks one of
	/// two rest poses and get-up clips.
	/// </summary>
	bool RagdollToAnim;
	bool BonesReturned;
	bool ragdollstart;
	bool RagdollToAnimStart;
	bool SetNewBodyPos;
	bool RagdollButt;

	bool fixfallonface;
	float BonesReturnedlerp;
	/// <summary>
	/// Scales the horizontal speed before it is sent as WalkRunMultipler.
	/// </summary>
	float RunWalkAnimSpeed = 1f;

	/// <summary>
	/// jumpstart stays true for the whole JumpC run; it blocks a new jump and limits HeadLook to
	/// the head.
	/// </summary>
	bool jumpstart;
	bool jumpstartanim;
	bool jumpforce;
	Vector3 move;
	float jumpY;
	float jumpZ = 2f;
	bool BlockJump;
	public bool _InWater;
	private bool JumpFall = true;

	//-----
	public bool GetRagdollState(){
		return _RagDollOn;
	}

	void Awake()
	{
		// HUD, InGameMenu and WorldController are found by a scene search; the other components
		// come from this GameObject.
		_HUD = FindObjectOfType<HUD>();
		_HeadLook = GetComponent<HeadLook_Lite>();
		_MoveController = GetComponent<MoveController_Lite>();
		_InGameMenu = FindObjectOfType<InGameMenu>();
		_WorldControler = FindObjectOfType<WorldController>();
		_PlayerIK = _Animator.GetComponent<PlayerIK_Lite>();
		_PlayerSounds = GetComponent<PlayerSounds>();
		_PAS = GetComponent<PlayerAudioSources>();
		_PEC = GetComponent<PEC_Lite>();
		// Loads the key bindings before the first Update reads them.
		UpdateControllSettings();
	}
	/// <summary>
	/// Controll reads ControllSettings keys every frame, so a reload takes effect on the next
	/// frame.
	/// </summary>
	public void UpdateControllSettings()
	{
		ControllSettings.LoadControll();
	}

	void Start()
	{
		// Moving the particle before SetParent places it on the palm; SetParent keeps the world
		// position by default. Both arrays need at least two entries.
		_SnowParticle[0].transform.position = _PlayerIK._LeftHand.transform.FindChild("palm.02.L").position;
		_SnowParticle[0].transform.SetParent(_PlayerIK._LeftHand.transform.FindChild("palm.02.L"));
		_SnowParticle[0].Stop();
		_SnowParticle[1].transform.position = _PlayerIK._RightHand.transform.FindChild("palm.02.R").position;
		_SnowParticle[1].transform.SetParent(_PlayerIK._RightHand.transform.FindChild("palm.02.R"));
		_SnowParticle[1].Stop();

		_PickUpParticle[0].transform.position = _PlayerIK._LeftHand.transform.FindChild("palm.02.L").position;
		_PickUpParticle[0].transform.SetParent(_PlayerIK._LeftHand.transform.FindChild("palm.02.L"));
		_PickUpParticle[0].Stop();
		_PickUpParticle[1].transform.position = _PlayerIK._RightHand.transform.FindChild("palm.02.R").position;
		_PickUpParticle[1].transform.SetParent(_PlayerIK._RightHand.transform.FindChild("palm.02.R"));
		_PickUpParticle[1].Stop();

		//RAGDOLL-----
		for (int i = 0; i < _RagDollColliders.Length; i++)
		{
			// The ragdoll starts disabled: colliders are off and bodies are kinematic until
			// RagdollUpdate switches them.
			_RagDollColliders[i].enabled = false;
			_RagDollColliders[i].gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	void Update()
	{

		ControllSettings.CursorUpdate();
		// Forward input is scaled by MainSpeed, so _Z = 1 with MainSpeed = 2 sends 2; the sideways
		// value is sent with its sign flipped.
		_Animator.SetFloat("VelocityZ", _MoveController._Z * _MoveController.MainSpeed);


		_Animator.SetFloat("VelocityX", -_MoveController._X);

		if (reloaditem || getitem || jumpstart)
		{
			_HeadLook._OnlyHead = true;
		}
		else
		{
			_HeadLook._OnlyHead = false;
		}

		//Crouch Controll
		if (_Crouch)
		{
			if (_Crouch)
			{
				// When crouched and standing still, the downward pitch limit eases toward -30;
				// when crouched and moving, the upward limit eases toward 40.
				if (_MoveController.speed.magnitude == 0)
				{
					_HeadLook._MaxX = _HeadLook._MaxXStandart;
					_HeadLook._MinX = Mathf.MoveTowards(_HeadLook._MinX, -30, Time.deltaTime * 100);

					if (_Hood)
					{
						_HeadLook._NeckMax = Mathf.MoveTowards(_HeadLook._NeckMax, 10f, Time.deltaTime*100);
					}
					else
					{
						_HeadLook._NeckMax = 30f;
					}
				}
			}

			if (_Crouch)
			{
				if (_MoveController.SpeedMagnitude > 0f)
				{
					_HeadLook._MaxX = Mathf.MoveTowards(_HeadLook._MaxX, 40f, Time.deltaTime*100);
				}
			}
		}
		else
		{
			// When standing, both pitch limits snap back to their standard values.
			_HeadLook._MaxX = _HeadLook._MaxXStandart;
			_HeadLook._MinX = _HeadLook._MinXStandart;
			if (_Hood)
			{
				_HeadLook._NeckMax = Mathf.MoveTowards(_HeadLook._NeckMax, 10f, Time.deltaTime*100);
			}
			else
			{
				_HeadLook._NeckMax = 30f;
			}
		}

		// Recomputed every frame from layer 0's current state, ragdoll, item actions and _EndNM.
		// RagdollUpdate runs later in the same frame and can set _MoveBlock again.
		if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Up") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("Crouch") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("Palatka") || _RagDollOn || _Animator.GetCurrentAnimatorStateInfo(0).IsName("Jump") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("RagdollUp") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("RagdollUp2") || reloaditem || getitem || _EndNM)
		{
			_MoveController._MoveBlock = true;
		}
		else
		{
			_MoveController._MoveBlock = false;
		}

		if (!_Dead)
		{
			Controll();
		}
		else
		{
			// The _RagDollOn check stops the fall from being retriggered on later frames. CallDead
			// is called every frame, but its OnEndCor guard starts the coroutine only once.
			if (!_RagDollOn)
			{
				ActivateRagDoll();
			}
			CallDead();
		}

		if (!_Dead)
		{
			if (_MoveController.SpeedMagnitude > 3f)
			{
				// Breathing rises toward 0.1 at 0.05 per second above speed 3, so it takes 2
				// seconds from silence. It fades at 0.02 per second, taking 5 seconds from 0.1,
				// and is muted at once on death.
				_PAS._Dihanie.volume = Mathf.MoveTowards(_PAS._Dihanie.volume, 0.1f, Time.deltaTime*0.05f);

			}
			else
			{
				_PAS._Dihanie.volume = Mathf.MoveTowards(_PAS._Dihanie.volume, 0.0f, Time.deltaTime*0.02f);
			}
		}
		else
		{
			_PAS._Dihanie.volume = 0.0f;
		}



		//---------------

		Rays();
		UseControll();
		RagdollUpdate();
		if (freecur || _Dead || _InGameMenu._IsOpen)
		{
			ControllSettings._Cursor = true;
		}
		else
		{
			ControllSettings._Cursor = false;
		}
		// The activeSelf checks avoid calling SetActive on frames where the dot's state does not
		// change.
		if (_Crouch || _ShowCH)
		{
			if (!_HUD._Dot.gameObject.activeSelf)
			{
				_HUD._Dot.gameObject.SetActive(true);
			}
		}
		else
		{
			if (_HUD._Dot.gameObject.activeSelf)
			{
				_HUD._Dot.gameObject.SetActive(false);
			}
		}
	}
	void Controll()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (_InGameMenu._IsOpen == false)
			{
				_InGameMenu.Show();
			}
			else
			{
				_InGameMenu.Hide();
			}
		}
		// The jumpstart check stops a second JumpC from overlapping one that is running.
		// _MoveBlock has already been set earlier in this frame's Update.
		if (Input.GetKeyDown(ControllSettings._Jump) && !_RagDollOn && !_Crouch && !_MoveController._MoveBlock && !_JumpBlock && !jumpstart)
		{
			StartCoroutine(JumpC());
		}

		// During a ragdoll the jump key calls ActivateRagDoll, which starts the get-up once
		// physics is active.
		if (Input.GetKeyDown(ControllSettings._Jump) && _RagDollOn)
		{
			ActivateRagDoll();
		}

		if (Input.GetKeyDown(ControllSettings._Crouch) && !reloaditem && !getitem && !_RagDollOn && !_BlockCrouch)
		{
			_Crouch = !_Crouch;
		}

		// _BlockCrouch overrides a toggle made in the same frame.
		if (_BlockCrouch)
		{
			_Crouch = false;
		}

		if (_Crouch || _RunBlock)
		{
			_MoveController._RunBlock = true;
		}
		else
		{
			_MoveController._RunBlock = false;
		}

		_MoveController.run = Input.GetKey(ControllSettings._Run);
		_MoveController.crouch = _Crouch;

		// Run uses the full 3D velocity, while Walk below uses horizontal speed only.
		if(_MoveController._CC.velocity.magnitude > 3.5f)
		{
			_Animator.SetBool("Run", true);
		}
		else 
		{
			_Animator.SetBool("Run", false);
		}

		//Crouch Check
		_Animator.SetBool("Crouch", _Crouch);

		// For example, a velocity of (3, -5, 4) gives 5, and with RunWalkAnimSpeed at 1 the
		// multiplier is 5.
		XZmagnitude = new Vector2(_MoveController._CC.velocity.x, _MoveController._CC.velocity.z).magnitude;

		if (XZmagnitude > 0.1f && _MoveController._MoveBlock == false)
		{
			_Animator.SetFloat("WalkRunMultipler", XZmagnitude * RunWalkAnimSpeed);
			// When crouched, SitMove is set instead of Walk.
			if (_Crouch == false)
			{
				_Animator.SetBool("Walk", true);
			}
			else
			{
				_Animator.SetBool("Walk", false);
				_Animator.SetBool("SitMove", true);
			}
		}
		else
		{
			_Animator.SetBool("Walk", false);
			_Animator.SetBool("SitMove", false);
		}
	}
	void UseControll()
	{
		// Use input is ignored while falling or ragdolled.
		if (_RagDollOn || ragdollstart)
		{
			return;
		}

		if (Input.GetKeyDown(ControllSettings._Use) && _RayUse.collider != null)
		{
			// Use needs the tag Item, a horizontal distance under 1.5 and no _PlayerTarget. The
			// message goes to the hit collider's GameObject, and having no receiver is not an
			// error.
			if (PTPdistF < 1.5f && _RayUse.collider.CompareTag("Item") && _PlayerTarget == null)
			{
				_RayUse.collider.SendMessage("Use", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	void Rays()
	{
		if (!rayinit)
		{
			rayusesnow = new Ray(_Cam.transform.position, -transform.up);
			rayuse = new Ray(_Cam.transform.position, _Cam.transform.forward);
			rayinit = true;
		}

		rayuse.origin = _Cam.transform.position;
		rayuse.direction = _Cam.transform.forward;
		rayuseL = 2f;
		//Raycast TextInfo
		if (_TextInfoOff == false)
		{
			// In the condition below, && binds tighter than ||. The item tags need crouching and
			// range, but a Palatka hit shows a hint at any distance within the ray, crouched or
			// not.
			if (Physics.Raycast(rayuse, out _RayUse, rayuseL))
			{
				PTPdist = _RayUse.collider.transform.position - this.transform.position;
				PTPdistF = new Vector2(PTPdist.x, PTPdist.z).magnitude;

				if ((_RayUse.collider.CompareTag("Item") || _RayUse.collider.CompareTag("ItemSmall") || _RayUse.collider.CompareTag("ItemAim") || 
					_RayUse.collider.CompareTag("ItemBox") || _RayUse.collider.CompareTag("ItemLunchBox")) && _Crouch && PTPdistF < 1.5f || _RayUse.collider.CompareTag("Palatka"))
				{
					if (_PlayerTarget == null)
					{
						// The hint text comes from IInfoToHUD on the root of the hit object, with
						// "Use" as the fallback.
						IInfoToHUD _IITH = _RayUse.collider.transform.root.GetComponent<IInfoToHUD>();
						if (_IITH != null)
						{
							_HUD._InfoTargetText = _IITH.GetHUDInfo();
						}
						else
						{
							_HUD._InfoTargetText = "Use";
						}
				
					}
					else
					{
						// No hint is shown while _PlayerTarget is set.
						_HUD._InfoTargetText = string.Empty;
					}
				}
				else
				{
					_HUD._InfoTargetText = string.Empty;	
			
				}
			}
			else
			{
				_HUD._InfoTargetText = string.Empty;	
			
			}
		}
		// With the hints off, the use ray is still cast.
		else if (Physics.Raycast(rayuse, out _RayUse, rayuseL))
		{
			// This keeps PTPdistF current for UseControll.
			PTPdist = _RayUse.collider.transform.position - this.transform.position;
			PTPdistF = new Vector2(PTPdist.x, PTPdist.z).magnitude;
		}
	}


	/// <summary>
	/// Works only from Idle or Walk on layer 0. Unlike ActivateRagDoll, it never starts the get-up.
	/// </summary>
	public void OnRagDoll()
	{
		if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
		{

		}
		else
		{
			return;
		}
		if (_RagDollOn == false)
		{
			// Random.Range with ints returns 0 to 99, so values under 50 give an even split
			// between the two fall clips.
			if (Random.Range(0, 100) < 50)
			{
				_Animator.SetTrigger("Ragdoll");
			}
			else
			{
				_Animator.SetTrigger("RagdollFace");
			}
			ragdollstart = true;
		}
	}

	/// <summary>
	/// Has two roles: if no ragdoll is active it starts a fall, otherwise it requests the return to
	/// animation.
	/// </summary>
	public void ActivateRagDoll()
	{
		if (_RagDollOn == false)
		{
			if (Random.Range(0, 100) < 50)
			{
				_Animator.SetTrigger("Ragdoll");
			}
			else
			{
				_Animator.SetTrigger("RagdollFace");
			}
			ragdollstart = true;
		}
		else
		{
			// The return starts only after physics has taken over (ragdollstart is cleared) and if
			// no return is already running; clearing BonesReturned restarts the pose blend.
			if (!ragdollstart && !RagdollToAnim)
			{
				RagdollToAnim = true;
				BonesReturned = false;
			}
		}
	}

	void RagdollUpdate()
	{
		if (_RagDollOn)
		{
			for (int i = 0; i < _RagDollColliders.Length; i++)
			{
				// Drag is reset to zero on every frame the ragdoll is on.
				_RagDollColliders[i].gameObject.GetComponent<Rigidbody>().drag = 0.0f;
			}
		}

		if (ragdollstart)
		{
			// Setting _RagDollOn while the fall clip still plays blocks movement and use input
			// from then on.
			_RagDollOn = true;

			// Physics takes over once Ragdoll or RagdollFace is past 95 percent, or at once when
			// dead.
			if (((_Animator.GetCurrentAnimatorStateInfo(0).IsName("Ragdoll") || _Animator.GetCurrentAnimatorStateInfo(0).IsName("RagdollFace")) && _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f) || _Dead)
			{


				_MoveController._MoveBlock = true;
				_HeadLook._BlockControll = true;
				_HeadLook._FixedHead = true;
				for (int i = 0; i < _RagDollColliders.Length; i++)
				{
					_RagDollColliders[i].enabled = true;
					_RagDollColliders[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;

					// Every body inherits the controller's velocity so the fall keeps its
					// momentum; the velocity is read before the controller is disabled below.
					_RagDollColliders[i].attachedRigidbody.velocity = _MoveController._CC.velocity;
				}
				// Entries 8 and 9 get 1.5 times the horizontal velocity; for example, (2, -1, 0)
				// becomes (3, 0, 0).
				_RagDollColliders[8].attachedRigidbody.velocity = new Vector3(_MoveController._CC.velocity.x, 0, _MoveController._CC.velocity.z) * 1.5f;
				_RagDollColliders[9].attachedRigidbody.velocity = new Vector3(_MoveController._CC.velocity.x, 0, _MoveController._CC.velocity.z) * 1.5f;
				// Only the Ragdoll clip, not RagdollFace, gives entries 1 and 10 the reversed
				// velocity.
				if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Ragdoll"))
				{
					_RagDollColliders[1].attachedRigidbody.velocity = -_MoveController._CC.velocity;
					_RagDollColliders[10].attachedRigidbody.velocity = -_MoveController._CC.velocity;
				}

				_MoveController._CC.enabled = false;

				// With the controller and the Animator off, physics alone moves the bones.
				_Animator.enabled = false;

				ragdollstart = false;
				_PAS._HeadAS.PlayOneShot(_PlayerSounds._PlayerDrop);
			}
			else
			{
				// Until the clip ends, SimpleMove keeps the body moving at its current velocity,
				// and SimpleMove also applies gravity.
				_MoveController._CC.SimpleMove(_MoveController._CC.velocity);
			}
		}
		if (RagdollToAnim)
		{
			if (!BonesReturned)
			{
				if (!SetNewBodyPos)
				{

					// Compares the distances from a point two units behind the root to the head
					// and to the hips; a farther head clears RagdollButt.
					if (Vector3.Distance(transform.position - transform.forward*2, _PlayerIK._Head.position) > Vector3.Distance(transform.position - transform.forward*2, _PlayerIK._Hips.position))
					{
						RagdollButt = false;
					}
					else
					{
						RagdollButt = true;
					}

					// The hips position is captured before the colliders are disabled.
					Vector3 _NewPosV3 = _PlayerIK._Hips.transform.position;
					Vector3 _TempPosV3 = transform.position;

					for (int i = 0; i < _RagDollColliders.Length; i++)
					{
						_RagDollColliders[i].enabled = false;
						_RagDollColliders[i].gameObject.GetComponent<Rigidbody>().isKinematic = true;
					}


					// The root moves under the hips but keeps its height; the hips are then placed
					// 0.9 units below the root.
					transform.position = new Vector3(_NewPosV3.x, transform.position.y, _NewPosV3.z);


					_PlayerIK._Hips.transform.position = transform.position - transform.up*0.9f;
					// The blends below read the _Temp bones as their fixed start pose, and they
					// run after this call.
					GetComponent<PlayerBonesList>().SetTemp();

					SetNewBodyPos = true;
				}
			
				if (RagdollButt)
				{
					// Grows by 0.5 per second and stops at 0.3, so the blend takes about 0.6
					// seconds and moves the bones 30 percent of the way to the target pose. At 60
					// fps that is about 36 frames.
					BonesReturnedlerp += Time.deltaTime*0.5f;
					GetComponent<PlayerBonesList>()._Hips.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHips.localRotation, Quaternion.Euler(4.065f, 0f, 0f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Spine.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempSpine.localRotation, Quaternion.Euler(0.305f, 0f, 0f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Chest.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempChest.localRotation, Quaternion.Euler(-4.113f, 0f, 0f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Neck.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempNeck.localRotation, Quaternion.Euler(13.264f, 0f, 0f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Head.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHead.localRotation, Quaternion.Euler(-13.641f, 0f, 0f), BonesReturnedlerp);

					GetComponent<PlayerBonesList>()._ShoulderL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempShoulderL.localRotation, Quaternion.Euler(-94.681f, 95.207f, -23.779f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._UpArmL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempUpArmL.localRotation, Quaternion.Euler(32.903f, -131.111f, 36.839f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._ForearmL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempForearmL.localRotation, Quaternion.Euler(125.176f, 81.725f, 49.579f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._HandL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHandL.localRotation, Quaternion.Euler(-7.145f, -87.172f, 19.571f), BonesReturnedlerp);


					GetComponent<PlayerBonesList>()._ShoulderR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempShoulderR.localRotation, Quaternion.Euler(-94.681f, -95.207f, 23.779f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._UpArmR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempUpArmR.localRotation, Quaternion.Euler(30.723f, 133.822f, -36.035f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._ForearmR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempForearmR.localRotation, Quaternion.Euler(49.579f, -73.328f, -40.746f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._HandR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHandR.localRotation, Quaternion.Euler(-22.621f, 76.766f, -20.21f), BonesReturnedlerp);

					GetComponent<PlayerBonesList>()._Hips.localPosition = Vector3.Lerp(GetComponent<PlayerBonesList>()._TempHips.localPosition, new Vector3(2.667136E-04f, 0.0007694188f, 0.0008708287f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Head.localPosition = Vector3.Lerp(GetComponent<PlayerBonesList>()._TempHead.localPosition, new Vector3(1.017905E-16f, 0.001282841f, -3.725291E-10f), BonesReturnedlerp);

			
					if (BonesReturnedlerp >= 0.3f)
					{
						BonesReturned = true;
						// Reset so the next ragdoll cycle blends from zero.
						BonesReturnedlerp = 0f;
					}
				}
				else
				{

					BonesReturnedlerp += Time.deltaTime*0.5f;
					GetComponent<PlayerBonesList>()._Hips.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHips.localRotation, Quaternion.Euler(-179.405f, 0f, -1.525879E-05f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Spine.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempSpine.localRotation, Quaternion.Euler(0.305f, 0f, 0f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Chest.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempChest.localRotation, Quaternion.Euler(-7.701f, 0f, 0f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Neck.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempNeck.localRotation, Quaternion.Euler(-17.173f, -0.594f, -3.39f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Head.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHead.localRotation, Quaternion.Euler(-13.634f, 0f, 0f), BonesReturnedlerp);

					GetComponent<PlayerBonesList>()._ShoulderL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempShoulderL.localRotation, Quaternion.Euler(-94.681f, 95.207f, -23.779f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._UpArmL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempUpArmL.localRotation, Quaternion.Euler(54.254f, -28.623f, 48.714f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._ForearmL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempForearmL.localRotation, Quaternion.Euler(129.924f, 81.945f, 53.950f), BonesReturnedlerp);	
					GetComponent<PlayerBonesList>()._HandL.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHandL.localRotation, Quaternion.Euler(-2.814f, -92.015f, 33.224f), BonesReturnedlerp);

					GetComponent<PlayerBonesList>()._ShoulderR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempShoulderR.localRotation, Quaternion.Euler(-94.681f, -95.207f, 23.779f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._UpArmR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempUpArmR.localRotation, Quaternion.Euler(46.393f, 43.185f, -31.871f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._ForearmR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempForearmR.localRotation, Quaternion.Euler(120.069f, -68.922f, -39.972f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._HandR.localRotation = Quaternion.Lerp(GetComponent<PlayerBonesList>()._TempHandR.localRotation, Quaternion.Euler(-25.583f, 86.338f, -40.460f), BonesReturnedlerp);

					GetComponent<PlayerBonesList>()._Hips.localPosition = Vector3.Lerp(GetComponent<PlayerBonesList>()._TempHips.localPosition, new Vector3(2.1442770E-07f, 0.003567102f, 0.002138176f), BonesReturnedlerp);
					GetComponent<PlayerBonesList>()._Head.localPosition = Vector3.Lerp(GetComponent<PlayerBonesList>()._TempHead.localPosition, new Vector3(1.017905E-16f, 0.001282841f, -3.725291E-10f), BonesReturnedlerp);

					if (BonesReturnedlerp >= 0.3f)
					{
						BonesReturned = true;
						BonesReturnedlerp = 0f;
					}
				}
			}
			else
			{
				if (!RagdollToAnimStart)
				{
					// This runs once per return: the controller comes back on, the get-up clip is
					// chosen by RagdollButt, and then the Animator is enabled.
					_MoveController._CC.enabled = true;
					if (RagdollButt)
					{
						_Animator.Play("RagdollUp");

					}
					else
					{
						_Animator.Play("RagdollUp2");

					}

					_Animator.enabled = true;
				
					RagdollToAnimStart = true;
				}
				// Reaching Idle ends the cycle: head pitch goes to 0, yaw takes the root's yaw,
				// and the flags are cleared so the next fall starts fresh.
				if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
				{
					_MoveController._MoveBlock = false;
					_HeadLook._X = 0f;
					_HeadLook._Y = transform.eulerAngles.y;
					_HeadLook._BlockControll = false;
					_HeadLook._FixedHead = false;

					RagdollToAnim = false;
					RagdollToAnimStart = false;
					_RagDollOn = false;
					SetNewBodyPos = false;
				}
			}
		}
	}

	IEnumerator JumpC()
	{
		jumpstart = true;

		if(_MoveController._CC.velocity.magnitude > 3f){
			int r = Random.Range( 0, 100 );
			JumpFall = false;
		}else{
			JumpFall = false;
		}

		jumpY = 0f;
		// Forward speed comes from the _Z input with a floor of 3, so _Z = 1 gives 3.
		jumpZ = _MoveController._Z;

		if(jumpZ < 3f){
			jumpZ = 3f;
		}

		_Animator.SetBool("Jump", true);
		// Waits for the Jump state to start, because normalizedTime below would otherwise belong
		// to the previous state.
		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"));
		while (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f)
		{	

			if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.6f)
			{
				// A lerp factor of deltaTime*50 reaches 1 at 0.02 seconds per frame, and Lerp
				// clamps t, so jumpY can hit 4 in one frame. The vertical push stops after 60
				// percent of the clip.
				jumpY = Mathf.Lerp(jumpY, 4.0f, Time.deltaTime*50);
			}
			else
			{
				jumpY = 0f;
			}
			// After 70 percent, forward speed eases toward zero when JumpFall is false.
			if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.7 && !JumpFall)
			{
				jumpZ = Mathf.Lerp(jumpZ, 0f, Time.deltaTime*5);
			}

			if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6f)
			{
								
				Ray jumpRay = new Ray(transform.position, Vector3.down);
				RaycastHit rh;
				if (Physics.Raycast(jumpRay, out rh, 5)) {
					// With JumpFall set, any ground within 5 units that is not tagged Water ends
					// the jump in a ragdoll.
					if(JumpFall && !rh.collider.CompareTag("Water")){
						ActivateRagDoll();
						break;
					}
				}

			}
			move = transform.forward * jumpZ * Time.deltaTime + transform.up * jumpY * Time.deltaTime;
			_MoveController._CC.Move(move);
			// Yields once per frame, so each loop pass moves the controller by one frame's step.
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitUntil(() => _Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f);
		_Animator.SetBool("Jump", false);
		// The short delay keeps a new jump from starting right after landing.
		yield return new WaitForSeconds(0.1f);
		jumpstart = false;
	}

	public void FallWater()
	{
		// Update then runs the ragdoll and CallDead path on its next frame.
		_Dead = true;
		_InWater = true;
	}

	#region Sounds
	public void KopatLeftHand()
	{
		//PlayerAudioSources
		_SnowParticle[0].Simulate(0.0f, false, true);
		_SnowParticle[0].Play();
		_PAS._LeftHandAS.PlayOneShot(_PlayerSounds._Kopat[Random.Range(0, 8)]);
	}

	public void KopatRightHand()
	{
		//PlayerAudioSources
		_SnowParticle[1].Simulate(0.0f, false, true);
		_SnowParticle[1].Play();
		_PAS._RightHandAS.PlayOneShot(_PlayerSounds._Kopat[Random.Range(0, 8)]);
	}

	public void HandParticleDrop()
	{
		//PlayerAudioSources
		_SnowParticle[0].Simulate(0.0f, false, true);
		_SnowParticle[0].Play();
		_SnowParticle[1].Simulate(0.0f, false, true);
		_SnowParticle[1].Play();
	}

	public void WalkSoundForce(int L)
	{
		// L = 0 plays on the left leg; any other value plays on the right.
		if (L == 0)
		{
			int rand = Random.Range(0, _PlayerSounds._WalkIce.Length);
			_PAS._LeftLegAS.PlayOneShot(_PlayerSounds._WalkIce[rand]);
			int rand2 = Random.Range(0, _PlayerSounds._VzyhVzyh.Length);
			_PAS._LeftLegAS.PlayOneShot(_PlayerSounds._VzyhVzyh[rand2]);
		}
		else
		{
			int rand = Random.Range(0, _PlayerSounds._WalkIce.Length);
			_PAS._RightLegAS.PlayOneShot(_PlayerSounds._WalkIce[rand]);
			int rand2 = Random.Range(0, _PlayerSounds._VzyhVzyh.Length);
			_PAS._RightLegAS.PlayOneShot(_PlayerSounds._VzyhVzyh[rand2]);
		}
	}

	public void WalkSound()
	{
		// This compares against the literal text "null", not a null reference.
		if (_MoveController.GroundMaterial != "null")
		{
			if (_MoveController._CC.velocity.magnitude > 0.1f)
			{
				// Material names must match exactly; an unknown material still plays the _VzyhVzyh
				// clip.
				if (_MoveController.GroundMaterial.CompareTo("Snow") == 0)
				{
					int rand = Random.Range(0, _PlayerSounds._WalkSnow.Length);
					_PAS._LeftLegAS.PlayOneShot(_PlayerSounds._WalkSnow[rand]);
				}
				if (_MoveController.GroundMaterial.CompareTo("Ice") == 0)
				{
					int rand = Random.Range(0, _PlayerSounds._WalkIce.Length);
					_PAS._LeftLegAS.PlayOneShot(_PlayerSounds._WalkIce[rand]);
				}
				if (_MoveController.GroundMaterial.CompareTo("SnowSmall") == 0)
				{
					int rand = Random.Range(0, _PlayerSounds._WalkSnowSmall.Length);
					_PAS._LeftLegAS.PlayOneShot(_PlayerSounds._WalkSnowSmall[rand]);	
				}

				int rand2 = Random.Range(0, _PlayerSounds._VzyhVzyh.Length);
				_PAS._LeftLegAS.PlayOneShot(_PlayerSounds._VzyhVzyh[rand2]);
			}
		}
	}

	public void WalkSoundR()
	{
		if (_MoveController.GroundMaterial != "null")
		{
			if (_MoveController._CC.velocity.magnitude > 0.1f)
			{
				if (_MoveController.GroundMaterial.CompareTo("Snow") == 0)
				{
					int rand = Random.Range(0, _PlayerSounds._WalkSnow.Length);
					_PAS._RightLegAS.PlayOneShot(_PlayerSounds._WalkSnow[rand]);
				}
				if (_MoveController.GroundMaterial.CompareTo("Ice") == 0)
				{
					int rand = Random.Range(0, _PlayerSounds._WalkIce.Length);
					_PAS._RightLegAS.PlayOneShot(_PlayerSounds._WalkIce[rand]);
				}
				if (_MoveController.GroundMaterial.CompareTo("SnowSmall") == 0)
				{
					int rand = Random.Range(0, _PlayerSounds._WalkSnowSmall.Length);
					_PAS._RightLegAS.PlayOneShot(_PlayerSounds._WalkSnowSmall[rand]);	
				}
				int rand2 = Random.Range(0, _PlayerSounds._VzyhVzyh.Length);
				_PAS._RightLegAS.PlayOneShot(_PlayerSounds._VzyhVzyh[rand2]);
			}
		}
	}

	public void ChangePos()
	{
		// Plays a random _ChangePos clip on the head source.
		int rand = Random.Range(0, _PlayerSounds._ChangePos.Length);
		_PAS._HeadAS.PlayOneShot(_PlayerSounds._ChangePos[rand]);
	}
	#endregion

	/// <summary>
	/// Stays set once assigned, so only the first call to CallDead or CallOnEnd sets
	/// StatisticMenu.SceneID and starts OnEndC.
	/// </summary>
	Coroutine OnEndCor;

	public void CallDead()
	{
		if (OnEndCor == null)
		{
			// SceneID 1 marks the death end, while CallOnEnd sets 0.
			StatisticMenu.SceneID = 1;
			OnEndCor = StartCoroutine(OnEndC());
		}
	}

	public void CallOnEnd()
	{
		if (OnEndCor == null)
		{
			StatisticMenu.SceneID = 0;
			OnEndCor = StartCoroutine(OnEndC());
		}
	}

	IEnumerator OnEndC()
	{
		yield return null;
	}
}
