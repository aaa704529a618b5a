using UnityEngine;

/// <summary>
/// The zombie of "Zombie attack", after NM_snowballZombie: it walks to the player instead of the
/// tent, strikes the player's NM_ZA_Bur through InDamage with a float, and dies when the drill
/// touches it while the drill's collider is solid, which is only in the hit window of a swing.
/// </summary>
public class NM_ZA_Zombie : MonoBehaviour,IZombieAnimEvents {
	public UnityEngine.AI.NavMeshAgent _NMA;
	public Animator _Animator;
	private NM_ZA_Bur _Player;
	private NM_snowball_ZombieSpawner _ZS;
	private int hard;
	private float dmg;
	private bool _UpEnd;
	private RaycastHit rhit;
	public float _AttackDelay;

	void Start () {
		_Player = FindObjectOfType<NM_ZA_Bur> ();
		_ZS = FindObjectOfType<NM_snowball_ZombieSpawner> ();
		hard = _ZS.GetHard ();
		_NMA.enabled = false;
		// The same walk styles as the snowball zombies: 95 percent get 0 to 2, the rest 3 or 4.
		if (Random.Range (0, 100) < 95) {
			_Animator.SetFloat ("WalkState", Random.Range (0, 3));
		} else {
			_Animator.SetFloat ("WalkState", Random.Range (3, 5));
		}
	}
	void FixedUpdate(){
		// Read by AttackEvent: a strike lands only if something is within 5 units straight ahead.
		Physics.Raycast (new Ray (transform.position, transform.forward), out rhit, 5f);
	}
	void Update () {
		// The agent stays off while the "Up" animation plays.
		if (_Animator.GetCurrentAnimatorStateInfo (0).IsName ("Up")) {
			return;
		}
		if (!_UpEnd) {
			_NMA.enabled = true;
			_NMA.stoppingDistance = 0;
			_UpEnd = true;
		}
		// The player moves, so the destination follows it; root motion moves the body.
		_NMA.destination = _Player.transform.position;
		_NMA.updatePosition = false;
		_NMA.updateRotation = true;
		_NMA.nextPosition = transform.position;
		Controll ();
	}
	void Controll(){
		// The zombie attacks once it is within 1.5 units of the player.
		if (Vector3.Distance (transform.position, _Player.transform.position) > 1.5f) {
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
		_AttackDelay -= Time.deltaTime;
		if (_AttackDelay < 0) {
			_Animator.SetFloat ("AttackState", Random.Range (0, 3));
			_Animator.SetTrigger ("AttackT");
			// After the first strike, attacks repeat every 4 seconds.
			_AttackDelay = 4f;
		}
	}
	public void AttackEvent(){
		if (rhit.collider != null) {
			// Difficulty 0, 1 and 2 deal 5, 10 and 15 damage; any other value deals 5.
			switch (hard) {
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
			_Player.SendMessage ("InDamage", dmg, SendMessageOptions.DontRequireReceiver);
		}
	}
	void OnCollisionEnter(Collision collision){
		// Each kill counts down the spawner's remaining total, which decides the win.
		if (collision.gameObject == _Player._Bur) {
			_ZS.CallZcountD ();
			Destroy (gameObject);
		}
	}
}
