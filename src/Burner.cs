/*
 * Gas burner with flame levels 0 to 3. While IsUsed, which Use toggles and Exit clears, W steps
 * the flame up and S steps it down. Each frame Update turns the handle toward the level's angle,
 * sizes and places the flame, and uses _Fire units of Gas per second. Once Gas runs out, FireOff
 * sets the level back to 0. The flame light and fire audio are on only while the level is above
 * zero.
 */
using UnityEngine;

public class Burner : MonoBehaviour {
	public int _Fire;
	public GameObject _Handle;
	public GameObject _TempBox;
	public float[] _TempInSec;
	public AudioSource _ASfire;
	public AudioSource _AS;
	public AudioClip _StartBurnSound;
	public AudioClip _HandleSound;
	public AudioClip _ReloadOut;
	public AudioClip _ReloadIn;
	public GameObject _FireGO;
	Vector3 Sscale;
	Vector3 Spos;
	float FireOffset;
	bool IsUsed;
	public float Gas = 500;
	public Light _Light;

	public void ReloadOut()
	{
		_AS.PlayOneShot(_ReloadOut);
	}

	public void ReloadIn()
	{
		_AS.PlayOneShot(_ReloadIn);
	}

	// Use this for initialization
	void Start () {
		Sscale = _FireGO.transform.localScale;
		Spos = _FireGO.transform.localPosition;
	}

	// Update is called once per frame
	void Update ()
	{
		if (IsUsed) {
			if (Input.GetKeyDown(KeyCode.W)) {
				FirePlus ();
			}
			if (Input.GetKeyDown(KeyCode.S)) {
				FireMinus ();
			}
		}

		// Handle target angle is -65 - 36 × level. Example: level 2 gives -137 degrees.
		_Handle.transform.localRotation = Quaternion.Lerp(_Handle.transform.localRotation, Quaternion.Euler (-65-36*_Fire, 0, 0), Time.deltaTime * 5);
		_ASfire.volume = 1;
		if (_Fire > 0 && Gas > 0) {
			if (!_FireGO.activeSelf)
				_FireGO.SetActive (true);
			// Pitch is 1.0 at level 1 and 1.2 at level 3.
			_ASfire.pitch = 0.9f+_Fire/10f;
			FireOffset = Random.Range(0.001f, 0.002f);
			// Height is a third of the start height per level plus a random 0.001–0.002 each
			// frame, which makes the flame flicker. At level 3 it is about the start height.
			_FireGO.transform.localScale = new Vector3 (Sscale.x, Sscale.y / 3 * _Fire + FireOffset, Sscale.z);
			// The flame sits 0.002 lower for each level below 3, so it shrinks toward its base.
			_FireGO.transform.localPosition = new Vector3 (Spos.x, (Spos.y - 0.002f * (3 - _Fire)) + FireOffset, Spos.z);
			// At level 3 the default 500 Gas lasts about 167 seconds.
			if(Gas > 0)
			Gas -= Time.deltaTime * _Fire;
		} else {
			// Reached at level 0 or when Gas is 0 or less. FireOff zeroes the level, so the handle
			// swings back.
			FireOff ();
			_FireGO.transform.localScale = new Vector3 (Sscale.x, Sscale.y / 3 * _Fire + FireOffset, Sscale.z);
			_FireGO.transform.localPosition = new Vector3 (Spos.x, (Spos.y - 0.002f * (3 - _Fire)) + FireOffset, Spos.z);
			if (_FireGO.activeSelf)
				_FireGO.SetActive (false);
		}
	}

	public void FirePlus()
	{
		// Only negative Gas blocks this. At exactly 0 the level can still rise, but Update turns
		// it straight off.
		if (Gas < 0)
			return;

		// Only the first step up from 0 plays the ignition sound and turns on the light.
		if (_Fire < 1) {
			_ASfire.enabled = true;
			_AS.PlayOneShot (_StartBurnSound);
			_Light.gameObject.SetActive (true);

		}
		if (_Fire < 3) {
			_AS.PlayOneShot (_HandleSound);
			_Fire++;
		}
    }

	public void FireMinus()
	{
		if (_Fire > 0) {
            _AS.PlayOneShot(_HandleSound);
            _Fire--;
		}
		// Reaching level 0 stops the fire audio and the light.
		if (_Fire < 1)
		{
			_ASfire.enabled = false;
			_Light.gameObject.SetActive(false);

		}
	}
	public void FireOff()
	{
		if (_Fire > 0) {
			_Fire = 0;
			_ASfire.enabled = false;
			_Light.gameObject.SetActive(false);
			_FireGO.SetActive (false);
		}
	}

	void OnTriggerStay(Collider c)
	{


	}

	void Use()
	{
		if (!IsUsed) {
			IsUsed = true;
		} else {
			IsUsed = false;
		}
    }

    void Exit()
    {
			IsUsed = false;
    }
}
