/*
 * Loot box whose door opens in public steps. StartUse silences collision sounds, freezes the door
 * and plays the main sound. Use spawns loot, and Use2 re-enables sounds and frees the door.
 * SpawnItems rolls each of the three blocks on its own against its percent. Each hit spawns a
 * random prefab from that block at a random spawn point with physics on, and a Block3 hit spawns
 * two items. Box and door impacts play a random clip from the first three, scaled by impact
 * strength.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxItem : MonoBehaviour, IInfoToHUD {
	public List<GameObject> _Block1 ;
	public List<GameObject> _Block2 ;
	public List<GameObject> _Block3;
	[Header ("--------------------")]
	public List<GameObject> _SpawnPoints;
	public AudioClip[] _Drop;
	bool activatesound;
	[Range(0f,100f)] public int _Block1_percent = 5;
	[Header ("--------------------")]
	[Range(0f,100f)] public int _Block2_percent = 15;
	[Header ("--------------------")]
	[Range(0f,100f)] public int _Block3_percent = 80;
	private string _HUDInfo = "Use";
	int itemscount = 3;


	// Use this for initialization
	void Start () {
		// Integer Range excludes the top value, so itemscount is 3, 4 or 5.
		itemscount = Random.Range(3, 6);
	}

	public GameObject[] popas;
	public void StartUse(){
		activatesound = false;
		door.isKinematic = true;
		GetComponent<AudioSource>().PlayOneShot(_MainSound);
	}

	public void Use(){
		SpawnItems ();
	}

	public void Use2()
	{
		activatesound = true;
		door.isKinematic = false;
	}

	public Rigidbody door;
	public AudioClip[] _DropDoor;
	public AudioClip _MainSound;

	void OnCollisionEnter(Collision col)
	{
		if(activatesound)
		GetComponent<AudioSource>().PlayOneShot(_Drop[Random.Range(0,3)],col.relativeVelocity.magnitude/2);
	}

	public void PlayDoorSound(float force)
	{
		if(activatesound)
		GetComponent<AudioSource>().PlayOneShot(_DropDoor[Random.Range(0,3)],force);
	}
	string IInfoToHUD.GetHUDInfo()
	{
		return loc_settext.GetText(_HUDInfo);
	}
	void SpawnItems(){
		int _Block1_spawn = Random.Range (0, 100);
		// The roll is 0 to 99 and the test is <=, so a percent of 5 hits 6 values out of 100, and
		// 100 always spawns.
		if (_Block1_spawn <= _Block1_percent) {
			int _Item_spawn = Random.Range (0, _Block1.Count);
			// The spawn point is picked on its own for each item, so two items can land on the
			// same point.
			GameObject pop = Instantiate (_Block1 [_Item_spawn], _SpawnPoints [Random.Range (0, _SpawnPoints.Count)].transform.position, Quaternion.identity);
			Rigidbody rg = pop.GetComponent<Rigidbody> ();
			if (rg != null) {
				// The spawned body is made non-kinematic so it falls out of the box.
				rg.isKinematic = false;
			}
		}
		int _Block2_spawn = Random.Range (0, 100);
		if (_Block2_spawn <= _Block2_percent) {
			int _Item_spawn = Random.Range (0, _Block2.Count);
			GameObject pop = Instantiate (_Block2 [_Item_spawn], _SpawnPoints [Random.Range (0, _SpawnPoints.Count)].transform.position, Quaternion.identity);
			Rigidbody rg = pop.GetComponent<Rigidbody> ();
			if (rg != null) {
				rg.isKinematic = false;
			}
		}

		int _Block3_spawn = Random.Range (0, 100);
		if (_Block3_spawn <= _Block3_percent) {
			int _Item_spawn = Random.Range (0, _Block3.Count);
			GameObject pop = Instantiate (_Block3 [_Item_spawn], _SpawnPoints [Random.Range (0, _SpawnPoints.Count)].transform.position, Quaternion.identity);
			Rigidbody rg = pop.GetComponent<Rigidbody> ();
			if (rg != null) {
				rg.isKinematic = false;
			}
			// A second roll on Block3, so one successful Block3 check gives two items, possibly
			// the same prefab.
			_Item_spawn = Random.Range (0, _Block3.Count);
			pop = Instantiate (_Block3 [_Item_spawn], _SpawnPoints [Random.Range (0, _SpawnPoints.Count)].transform.position, Quaternion.identity);
			rg = pop.GetComponent<Rigidbody> ();
			if (rg != null) {
				rg.isKinematic = false;
			}
		}
	}
}
