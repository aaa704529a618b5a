/*
 * Moves a flare up along its own forward axis at _SpeedUp units per second with a flickering light
 * until it is _MaxHeight above its start. It then burns white and brighter while sinking 1 unit
 * per second in world space. Its colour dims over the last 5 s of _LiveTime, and it destroys
 * itself when that time runs out.
 */
using UnityEngine;
using DG.Tweening;

public class SignalFlash : MonoBehaviour 
{
	public Light _Light;

	public Rigidbody _RB;

	private bool addforce;

	public ConstantForce _CF;

	public float _LiveTime = 25;

	float mlt = 20;

	private float StartHeight;

	public float _MaxHeight = 50;

	public float _SpeedUp = 2;

	// Use this for initialization
	void Start () 
    {
		StartHeight = this.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () 
    {
		// With the defaults and forward pointing straight up, the climb of 50 at 2 per second
		// takes 25 s, the whole default lifetime.
		if (this.transform.position.y < _MaxHeight + StartHeight)
		{
			this.transform.Translate(
										Vector3.forward * Time.deltaTime * _SpeedUp, 
										Space.Self
								    );
			
			_Light.intensity = UnityEngine.Random.Range(0.2f, 1);
		}
		else
		{
			_Light.color = Color.white;
			_Light.intensity = UnityEngine.Random.Range(1f, 2);
			this.transform.Translate(
										Vector3.down * Time.deltaTime,
										Space.World
								    );
		}

		_LiveTime -= Time.deltaTime;
		if (_LiveTime < 5)
			_Light.color = Color.Lerp(_Light.color, new Color(0, 0, 0), Time.deltaTime * 0.1f);
		if (_LiveTime < 0)
			Destroy(gameObject);
	}
}
