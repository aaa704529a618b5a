/*
 * Moves a zombie from its spawn to the tent and has it attack there. While the base layer plays Up
 * it does nothing. After that the NavMeshAgent is enabled once with the tent as its destination,
 * but root motion moves the body and the agent only follows its position and turns it. Within 2.8
 * units of the tent it stops and triggers an attack every 4 seconds. The AttackEvent animation
 * event hurts the tent, by difficulty, only if the forward ray cast in FixedUpdate hit something
 * within 5 units.
 */
using UnityEngine;

public class NM_snowballZombie : MonoBehaviour,IZombieAnimEvents {
	public UnityEngine.AI.NavMeshAgent _NMA;
	public GameObject _Boom;
	private GameObject _Tent;
	public Animator _Animator;
	private int  hard;
	private int dmg;
	private bool _UpEnd;
	private RaycastHit rhit;
	public float _AttackDelay;
	// Use this for initialization
	void Awake () {
	}
	void Start () {
		_Tent = FindObjectOfType<NM_snowballs_tent> ().gameObject;
		hard = _Tent.GetComponent<NM_snowball_ZombieSpawner> ().GetHard ();
		_NMA.enabled = false;
		// About 95 in 100 zombies get walk variant 0 to 2, and the rest get 3 or 4, since the int
		// Range excludes its upper bound.
		if (Random.Range (0, 100) < 95) {
			_Animator.SetFloat ("WalkState", Random.Range (0, 3));
		} else {
			_Animator.SetFloat ("WalkState", Random.Range (3, 5));
		}
	}
	void FixedUpdate(){
		Ray ray = new Ray (transform.position, transform.forward);
		Physics.Raycast (ray,out rhit, 5f);
	}
	
	// Update is called once per frame
	void Update () {
		if (_Animator.GetCurrentAnimatorStateInfo (0).IsName ("Up")) {
			return;
		}
		if (!_UpEnd) {
			
			_NMA.enabled = true;
			_NMA.stoppingDistance = 0;
			_NMA.destination = _Tent.transform.position;
			_UpEnd = true;

		}
		// With updatePosition off, the agent never moves the transform; feeding it the current
		// position keeps its path in step with the root-motion body.
		_NMA.updatePosition = false;
		_NMA.updateRotation = true;
		_NMA.nextPosition = transform.position;
		if (_UpEnd) {
			Controll ();
		}
	}
	void Controll(){
		if (Vector3.Distance (transform.position, _Tent.transform.position) > 2.8f) {
			_Animator.SetBool ("Walk", true);
		} else {
			_Animator.SetBool ("Walk", false);
			Attack ();
		}
	}
	void OnAnimatorMove(){
		_Animator.ApplyBuiltinRootMotion ();

	}
	void Attack(){
		// The first attack waits for the inspector value of _AttackDelay, and each attack after
		// that waits 4 seconds.
		_AttackDelay -= Time.deltaTime;
		if (_AttackDelay < 0) {
			_Animator.SetFloat ("AttackState", Random.Range(0,3));
			_Animator.SetTrigger ("AttackT");
			_AttackDelay = 4f;
		}
	}
	public void AttackEvent(){
		if (rhit.collider != null) {
			switch (hard) {
			case 0:
				dmg = 5;
				break;
				case 1:
				dmg = 10;
				break;
				case 2:
				dmg = 15;
				break;
			default:
				dmg = 5;
				break;
			}
			_Tent.SendMessage ("InDamage", dmg, SendMessageOptions.DontRequireReceiver);
		}
	}
	void InDamage(){
		// The blast object is unparented first so it stays and plays after the zombie is
		// destroyed.
		_Boom.transform.SetParent (null);
		_Boom.SetActive (true);
		_Tent.GetComponent<NM_snowball_ZombieSpawner>().CallZcountD();
		Destroy (gameObject);

	}
}
