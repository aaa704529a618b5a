/*
 * Forwards animation events from the animated body to Player_Lite and SnowBallsController, and
 * blends right-hand IK toward a target transform. Start finds Player_Lite and MoveController_Lite
 * on the transform root, which the event handlers and the strafe checks depend on. SetRhandTarget
 * copies a pose into _RightHandTarget and sets the wanted weight to 1. OnAnimatorIK then eases the
 * animator's actual weights toward it. Footstep events raycast 0.15 units down from a foot and
 * send "UseSnowFoot" with the foot position to any collider hit, and no receiver is required.
 */
using UnityEngine;

public class PlayerIK_Lite : MonoBehaviour {

	public Player_Lite _Player;
	public Animator _Animator;
	public GameObject _LeftHand, _RightHand, _LeftFoot, _RightFoot;
	public Transform _Head, _HeadTarget;
	float _HeadWeight;
	public Transform _LeftHandTarget;
	public float _LeftHandWeight;
	float _LeftHandWeightRot, _LeftHandWeightRotTarget;
	public Transform _RightHandTarget;
	public float _RightHandWeight;
	public Transform _LeftFootTarget, _RightFootTarget, _Hips;
	public GameObject _HoodRotator;
	MoveController_Lite _MC;
	public GameObject _PointForItemL, _PointForItemR, _LeftFootThigh, _LeftFootKnee, _SnowInHand;
	
	
	
	void GetAnimatorHashes(){

	}



	void Start(){
		_Player = transform.root.GetComponent<Player_Lite>();
		_MC = transform.root.GetComponent<MoveController_Lite>();
	}

	void Update(){

	}

	void FixedUpdate(){

	}

	void LateUpdate(){

	}

	/// <summary>
	/// Copies position and rotation once, so the hand does not follow t if it moves later.
	/// </summary>
	public void SetRhandTarget(Transform t){
		_RightHandTarget.transform.position = t.position;
		_RightHandTarget.transform.rotation = t.rotation;
		_RightHandWeight = 1;
	}
	/// <summary>
	/// Only lowers the wanted weight; OnAnimatorIK eases the hand out over about 0.2 s.
	/// </summary>
	public void OffRhandIK(){
		_RightHandWeight = 0;
	}
	
	/// <summary>
	/// Unity calls this only for animator layers with IK Pass enabled. Weights move at 5 per
	/// second, so 0 to 1 takes 0.2 s.
	/// </summary>
	void OnAnimatorIK(int layerIndex){
			_Animator.SetIKPositionWeight (AvatarIKGoal.RightHand, Mathf.MoveTowards (_Animator.GetIKPositionWeight (AvatarIKGoal.RightHand), _RightHandWeight, Time.deltaTime * 5));
			_Animator.SetIKRotationWeight (AvatarIKGoal.RightHand, Mathf.MoveTowards (_Animator.GetIKRotationWeight (AvatarIKGoal.RightHand), _RightHandWeight, Time.deltaTime * 5));
			_Animator.SetIKPosition (AvatarIKGoal.RightHand, _RightHandTarget.position);
			_Animator.SetIKRotation (AvatarIKGoal.RightHand, _RightHandTarget.rotation);
	}
	
	/// <summary>
	/// Both hands follow _Player._PlayerTarget. Each call lerps the weight by 0.1: starting from 0
	/// it gives 0.1, 0.19, then 0.271. The IK pose is set before the target is moved, so the
	/// animator receives the pose from the previous call.
	/// </summary>
	void LeftHand(){
		_Animator.SetIKPosition (AvatarIKGoal.LeftHand, _LeftHandTarget.position);
		_Animator.SetIKRotation (AvatarIKGoal.LeftHand, _LeftHandTarget.rotation);
		if (_Player._PlayerTarget != null){
			_LeftHandTarget.position = _Player._PlayerTarget.transform.position;
			_LeftHandTarget.rotation = _Player._PlayerTarget.transform.rotation;
			_LeftHandWeight = Mathf.Lerp(_LeftHandWeight, 1, 0.1f);
			_Animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, _LeftHandWeight);
		} else {
			_LeftHandWeight = Mathf.Lerp(_LeftHandWeight, 0, 0.1f);
			_Animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, _LeftHandWeight);
		}
		
		_Animator.SetIKPosition (AvatarIKGoal.RightHand, _RightHandTarget.position);
		_Animator.SetIKRotation (AvatarIKGoal.RightHand, _RightHandTarget.rotation);
		if (_Player._PlayerTarget != null){
			_RightHandTarget.position = _Player._PlayerTarget.transform.position;
			_RightHandTarget.rotation = _Player._PlayerTarget.transform.rotation;
			_RightHandWeight = Mathf.Lerp(_RightHandWeight, 1, 0.1f);
			_Animator.SetIKPositionWeight(AvatarIKGoal.RightHand, _RightHandWeight);
		} else {
			_RightHandWeight = Mathf.Lerp(_RightHandWeight, 0, 0.1f);
			_Animator.SetIKPositionWeight(AvatarIKGoal.RightHand, _RightHandWeight);
		}
	}

	void KopatLeftHand(){
		// Fires only while base layer 0 is in the "Kopat" state, its bool is true and more than
		// 10% of the clip has played.
		if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Kopat") && _Animator.GetBool("Kopat")) {
						if (_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.1f) {
								_Player.KopatLeftHand ();
						}
				}
	}

	void KopatRightHand(){
		if (_Animator.GetCurrentAnimatorStateInfo(0).IsName("Kopat") && _Animator.GetBool("Kopat")) {
			if (_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.1f) {
				_Player.KopatRightHand();
			}
		}
	}
	
	void WalkSoundForce(int L){
		_Player.WalkSoundForce(L);
	}
	void WalkSound(){
		_Player.WalkSound();
		Ray ray = new Ray(_LeftFoot.transform.position, -Vector3.up);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 0.15f)){
			hit.collider.SendMessage("UseSnowFoot", _LeftFoot.transform.position, SendMessageOptions.DontRequireReceiver);
		}
	}
	void WalkSoundR(){
		_Player.WalkSoundR();
		Ray ray = new Ray(_RightFoot.transform.position, -Vector3.up);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 0.15f)){
			hit.collider.SendMessage("UseSnowFoot", _RightFoot.transform.position, SendMessageOptions.DontRequireReceiver);
		}
	}
	void WalkSoundStrafeL(){
		// Plays the step only when _MC._Z is exactly 0.
		if (_MC._Z == 0){
			WalkSound();
		}
	}
	void WalkSoundStrafeR(){
		if (_MC._Z == 0){
			WalkSoundR();
		}
	}
	
	void ChangePos(){
		_Player.ChangePos();
	}
	void HandParticleDrop(){
		// _SnowInHand stays active until HandParticleDropOff is called.
		_SnowInHand.SetActive(true);
		_Player.HandParticleDrop();
	}
	void HandParticleDropOff(){
		_SnowInHand.SetActive(false);
	}
	void SB_Shoot(){	
		// Looks up SnowBallsController on the player object on every event.
		_Player.GetComponent<SnowBallsController>().ShootEvent();
	}
	void SB_getSB(){
		_Player.GetComponent<SnowBallsController>().GetSnowballEvent();
	}
}
