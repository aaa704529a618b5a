/*
 * Holds the player's audio clips as public fields, with no logic of its own. Array fields can hold
 * several clips for one kind of sound, while single fields hold exactly one clip each.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour {

	public AudioClip[] _WalkSnow;
	public AudioClip[] _WalkIce;
	public AudioClip[] _WalkSnowSmall;
	public AudioClip[] _Kopat;
	public AudioClip[] _ChangePos;
	public AudioClip[] _AddToKarman;
	public AudioClip _Dihanie;
	public AudioClip[] _Zaglushki;
	public AudioClip[] _VzyhVzyh;
	public AudioClip _WaterSplash;
	public AudioClip _WaterZahleb;
	public AudioClip _Drop;
	public AudioClip _EatSnow;
	public AudioClip _CleanFish;
	public AudioClip _EatWater;
	public AudioClip _EatFish;
	public AudioClip _Vidoh;
	public AudioClip _PlayerDrop;
}
