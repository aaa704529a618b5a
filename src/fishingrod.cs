/*
 * Plays the fishing rod's animator states on request and shows or hides the fish animation object.
 * Each action plays its state directly, while the bite flag is an animator bool. Dostat also
 * starts the water-drop particles, a splash on the fish source and a quiet reel sound.
 */
using UnityEngine;

public class fishingrod : MonoBehaviour
{
    public Animator _Animator;
    public GameObject _FishAnim;
    public ParticleSystem _WaterDrop;
    public Vector3 SpawnPos;
    public Vector3 SpawnRot;
    public AudioClip _Katushka;
    public AudioClip _Plesk;
    public AudioSource _ASfish;
    public AudioSource _ASrod;
	void Start ()
    {
	    
	}
	
    public void Get()
    {
        _Animator.Play("Get");
    }
    public void Drop()
    {
        _Animator.Play("Drop");
    }
    public void Draznit()
    {
        _Animator.Play("Draznit");
    }
    public void Idle()
    {
        _Animator.Play("Idle");
    }
    public void Dostat()
    {
        _Animator.Play("Dostat");
        _WaterDrop.Play();
        _ASfish.PlayOneShot(_Plesk);
        // The reel sound plays at a tenth of the source volume, under the splash.
        _ASrod.PlayOneShot(_Katushka,0.1f);
    }
    public void NeDostat()
    {
        _Animator.Play("NeDostat");
    }
    public void FishAnimOn() { _FishAnim.SetActive(true); }
    public void FishAnimOff() { _FishAnim.SetActive(false); }

    /// <summary>
    /// The bite is a bool parameter rather than a direct state change, so the animator's own
    /// transitions react to it.
    /// </summary>
    public void Kluet() { _Animator.SetBool("Kluet",true); }
    public void NeKluet() { _Animator.SetBool("Kluet", false); }
}
