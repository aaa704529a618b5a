/*
 * Interactive box that plays a drop sound on impacts and, on Use, enables the collider of _Buter
 * if it still exists.
 */
using UnityEngine;

public class LunchBox : MonoBehaviour, IInfoToHUD
{
    private string _HUDInfo = "Use";
    public GameObject _Buter;
    public AudioClip _Drop;
    private Rigidbody _RB;
    private AudioSource _AS;
    public AudioClip _UseSound;

    string IInfoToHUD.GetHUDInfo() { return loc_settext.GetText(_HUDInfo); }

    void Start()
    {
        _RB = GetComponent<Rigidbody>();
        _AS = GetComponent<AudioSource>();
        // Range(0, 100) returns 0..99, so 10 of the 100 values destroy _Buter, a 10% chance.
        int shans = Random.Range(0, 100);
        if (shans < 10) { Destroy(_Buter); }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (!_RB.isKinematic)
        {
            // The volume scale is half the impact speed, so 4 units/s plays at 2; kinematic bodies
            // stay silent.
            _AS.PlayOneShot(_Drop, col.relativeVelocity.magnitude / 2);
        }
    }

    public void Use()
    {
        if (_Buter != null) { _Buter.GetComponent<Collider>().enabled = true; }
        _AS.PlayOneShot(_UseSound);
    }
}
