/*
 * Drives Animator IK for the player's left hand and relays movement and action events to the
 * Player component on the root object. Start caches that Player and its MoveController, and every
 * relay method below dereferences them. OnAnimatorIK eases the left hand's IK rotation weight
 * toward 1 or 0 on each IK pass. The hand follows the main camera while the flashlight mode is on
 * and the player is neither running nor crouch-walking. The remaining methods forward footstep,
 * digging, fishing and snow-in-hand events to Player, sometimes with a short downward raycast
 * under a foot.
 */
using UnityEngine;

public class PlayerIK : MonoBehaviour {
    public Player _Player;
    public Animator _Animator;
    public GameObject _LeftHand;
    public GameObject _RightHand;
    public GameObject _LeftFoot;
    public GameObject _RightFoot;


    public Transform _Head;
    public Transform _HeadTarget;
    float _HeadWeight;

    public Transform _LeftHandTarget;
    float _LeftHandWeight;
    float _LeftHandWeightRot;
    float _LeftHandWeightRotTarget;

    public Transform _RightHandTarget;
    float _RightHandWeight;

    public Transform _LeftFootTarget;
    public Transform _RightFootTarget;

    public Transform _Hips;

    public GameObject _HoodRotator;
    MoveController _MC;

    public GameObject _PointForItemL;
    public GameObject _PointForItemR;


    public GameObject _LeftFootThigh;
    public GameObject _LeftFootKnee;



    bool _L1, _L2;

    float _RD=1f;


    public float _LFoodUP;

    public float offsetLeftFoot;
    public float offsetLeftThigh;
    public bool flashlightIK=false;

    public GameObject _SnowInHand;

    //IK
    #region 
    void GetAnimatorHashes()
    {
        
    }

    // Use this for initialization
	void Start () {
        // Both lookups use transform.root, so this component may sit on a child bone while Player
        // and MoveController live on the root object.
        _Player = transform.root.GetComponent<Player>();
        _MC = transform.root.GetComponent<MoveController>();
	}
	
	// Update is called once per frame
    void Update()
    {

        SledOnSnow();
    }

    void SledOnSnow()
    {
    }

    void FixedUpdate()
    {
        
    }

    void LateUpdate()
    {
       
    }
    
    void OnAnimatorIK()
    {

        // Running turns off the camera-aligned hand in every case, whatever the crouch state.
        if (flashlightIK && !_Player._MoveController.run)
        {
            // The hand aims unless the player is crouching and also moving faster than 0.1, so a
            // crouch alone or standing still still aims it.
            if (!_Player._Crouch || !(_Player._MoveController.SpeedMagnitude > 0.1f))
            {
                _LeftHandWeightRotTarget = 1f;
                // Mathf.Lerp clamps its t to the range 0 to 1. At 60 fps t is about 0.033, so the
                // weight closes 3.3% of the gap each pass and climbs from 0 to about 0.5 in
                // roughly 21 frames.
                _LeftHandWeightRot = Mathf.Lerp(_LeftHandWeightRot, _LeftHandWeightRotTarget, Time.deltaTime * 2f);
                // Multiplying on the right applies the Euler offset in the camera's own frame, so
                // the offset turns together with the view.
                _Animator.SetIKRotation(AvatarIKGoal.LeftHand, Camera.main.transform.rotation * Quaternion.Euler(55, 0, 90));
                _Animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, _LeftHandWeightRot);

            }
            else
            {
                _LeftHandWeightRotTarget = 0f;
                _LeftHandWeightRot = Mathf.Lerp(_LeftHandWeightRot, _LeftHandWeightRotTarget, Time.deltaTime * 2f);
                _Animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, _LeftHandWeightRot);
            }
        }
        else
        {
            _LeftHandWeightRotTarget = 0f;
            _LeftHandWeightRot = Mathf.Lerp(_LeftHandWeightRot, _LeftHandWeightRotTarget, Time.deltaTime * 2f);
            _Animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, _LeftHandWeightRot);
        }
        
       
        
    }

    public void flashlightIK_wset(int weight)
    {
        // Writes the current weight directly, so it snaps to the new value. The next IK pass then
        // eases it from there toward its target.
        _LeftHandWeightRot = weight;
        
    }

    #region Head
    void Head()
    {
    }
    #endregion

    #region LeftHand
    void LeftHand()
    {
        // The goals take the target's pose as it was left by the previous call. The target is
        // moved onto _PlayerTarget only after this.
        _Animator.SetIKPosition(AvatarIKGoal.LeftHand, _LeftHandTarget.position);
        _Animator.SetIKRotation(AvatarIKGoal.LeftHand, _LeftHandTarget.rotation);

        if (_Player._PlayerTarget != null)
        {
            _LeftHandTarget.position = _Player._PlayerTarget.transform.position;
            _LeftHandTarget.rotation = _Player._PlayerTarget.transform.rotation;

            // The fixed factor of 0.1 is applied once per call, not scaled by time. From 0 the
            // weight goes 0.1, then 0.19, then 0.271.
            _LeftHandWeight = Mathf.Lerp(_LeftHandWeight, 1f, 0.1f);
            _Animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, _LeftHandWeight);
        }
        else
        {
            _LeftHandWeight = Mathf.Lerp(_LeftHandWeight, 0f, 0.1f);
            _Animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, _LeftHandWeight);
        }


        _Animator.SetIKPosition(AvatarIKGoal.RightHand, _RightHandTarget.position);
        _Animator.SetIKRotation(AvatarIKGoal.RightHand, _RightHandTarget.rotation);

        if (_Player._PlayerTarget != null)
        {
            _RightHandTarget.position = _Player._PlayerTarget.transform.position;
            _RightHandTarget.rotation = _Player._PlayerTarget.transform.rotation;

            _RightHandWeight = Mathf.Lerp(_RightHandWeight, 1f, 0.1f);
            _Animator.SetIKPositionWeight(AvatarIKGoal.RightHand, _RightHandWeight);
        }
        else
        {
            _RightHandWeight = Mathf.Lerp(_RightHandWeight, 0f, 0.1f);
            _Animator.SetIKPositionWeight(AvatarIKGoal.RightHand, _RightHandWeight);
        }
    }
    #endregion

    #region KopatLeftHand {
    void KopatLeftHand()
    {
        // Both checks must agree: the current state on layer 0 is named Kopat and the Kopat bool
        // is still set.
        if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Kopat") && _Animator.GetBool("Kopat"))
        {
            // normalizedTime keeps growing past 1 on looping states, so once past the first 10%
            // this check stays true on every later call.
            if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f)
            {
                _Player.KopatLeftHand();
            }
        }
    }
    #endregion

    #region KopatRightHand {
    void KopatRightHand()
    {
        if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Kopat") && _Animator.GetBool("Kopat"))
        {
            if (_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f)
            {
                _Player.KopatRightHand();
            }
        }
    }
    #endregion
    #region WalkSounds
    void WalkSoundForce(int L)
    {
        _Player.WalkSoundForce(L);
    }
    void WalkSound()
    {
        _Player.WalkSound();
        Ray _Ray = new Ray(_LeftFoot.transform.position, -Vector3.up);
        RaycastHit _RH;
        // Only ground within 0.15 units below the foot counts. UseSnowFoot receives the foot's
        // world position, and DontRequireReceiver keeps the call silent when the hit object has no
        // such handler.
        if (Physics.Raycast(_Ray, out _RH, 0.15f))
        {
            _RH.collider.SendMessage("UseSnowFoot", _LeftFoot.transform.position, SendMessageOptions.DontRequireReceiver);
        }
    }

    void WalkSoundR()
    {
        _Player.WalkSoundR();
        Ray _Ray = new Ray(_RightFoot.transform.position, -Vector3.up);
        RaycastHit _RH;
        if (Physics.Raycast(_Ray, out _RH, 0.15f))
        {
            _RH.collider.SendMessage("UseSnowFoot", _RightFoot.transform.position, SendMessageOptions.DontRequireReceiver);
        }
    }

    void WalkSoundStrafeL()
    {
        // The step sounds only when forward input _Z is exactly zero, so a diagonal move does not
        // play a second step.
        if(_MC._Z==0f)
        WalkSound();
    }

    void WalkSoundStrafeR()
    {
        if (_MC._Z == 0f)
            WalkSoundR();
    }
    #endregion
    #region ChangePos
    void ChangePos()
    {
        _Player.ChangePos();
    }
    #endregion
    #region UseAimEvent
    void UseAimEvent()
    {
        _Player.UseAimEvent();
    }
    #endregion
    #region HandParticleDrop
    void HandParticleDrop()
    {
        // The snow object is shown before Player is told about the drop. HandParticleDropOff hides
        // it again.
        _SnowInHand.SetActive(true);
        _Player.HandParticleDrop();
    }

    void HandParticleDropOff()
    {
        _SnowInHand.SetActive(false);
    } 
    #endregion
    #region GetYdochka
    public void GetYdochka()
    {
        _Player.GetYdochka();
    }

    public void DropYdochka()
    {
        _Player.DropYdochka();
    }

   public void DropFish()
   {
     
   }

   public void EatFish()
   {
       // Plays the sound once on the head's audio source, so it layers over other sounds instead
       // of replacing them.
       _Player._PAS._HeadAS.PlayOneShot(_Player._PlayerSounds._EatFish);
   }

    #endregion
    #endregion
}
