/*
 * Spawns zombies on a timer whose count and interval depend on difficulty, and tracks how many are
 * still alive. Three presets are built: 20 zombies every 10 s, 30 every 7 s and 50 every 5 s.
 * Start reads the loader's difficulty, caps it at the last preset and repeats Spawn until the
 * count is used up. Dying zombies call CallZcountD, and other scripts poll GetZcountD to detect a
 * win.
 */
using UnityEngine;
using System.Collections.Generic;

public class NM_snowball_ZombieSpawner : MonoBehaviour {
	public int LocalHard;
	private int hard;
	public Transform _SpawnPointsRoot;
	public List<GameObject> _Zombies;
	public List<ZHARD> _ZHARD = new List<ZHARD> ();
	private int Zcount;
	private int ZcountD;
	public LoadSceneInScene _LSIS;

	[System.Serializable]
	public class ZHARD{
		[HideInInspector]
		public string Name;
		public int Count;
		public int Interval;
	}
	public NM_snowball_ZombieSpawner(){
		List <ZHARD> _zh = new List<ZHARD> ();
		_zh.Add (new ZHARD(){Name="Easy", Count=20, Interval=10});
		_zh.Add (new ZHARD(){Name="Normal", Count=30, Interval=7});
		_zh.Add (new ZHARD(){Name="HARD", Count=50, Interval=5});
		_ZHARD = _zh;
	}
	public int GetHard(){ return hard;}
	public void CallZcountD(){ ZcountD -=1;}
	public int GetZcountD(){ return ZcountD;}
	void Start () {
		hard = 0;
		_LSIS = FindObjectOfType<LoadSceneInScene> ();
		if (_LSIS != null) {
			hard = FindObjectOfType<LoadSceneInScene> ().GetHARD ();
		}
		int interval = 10;
		// A level past the list is capped, so level 5 uses preset 2.
		if (hard >= _ZHARD.Count) {
			hard = _ZHARD.Count-1;
		}
		Zcount = _ZHARD [hard].Count;
		interval = _ZHARD [hard].Interval;
		// ZcountD starts at the full total and only counts deaths, while Zcount counts spawns
		// still to come.
		ZcountD = Zcount;
		InvokeRepeating ("Spawn", interval, interval);
	}
	void Spawn(){
		
		if (Zcount > 0) {
			Zcount--;
			Transform spawnPoint=_SpawnPointsRoot.GetChild (Random.Range (0, _SpawnPointsRoot.childCount));
			// The zombie takes the spawn point's pose by being created under it, then is detached
			// so it moves freely.
			GameObject zobj = Instantiate (_Zombies [Random.Range (0, _Zombies.Count)], spawnPoint.position, spawnPoint.rotation, spawnPoint);
			zobj.transform.SetParent (null);
		} else {
			// Repeating stops on the first tick after the last zombie has spawned.
			CancelInvoke ("Spawn");
		}
	}
}
