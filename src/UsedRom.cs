/*
 * Moves the lid of a held item. Up parents _Kryshka to the left-hand item point at fixed offsets
 * and plays the open sound, and Down returns it to the parent and local position saved in Start.
 * Eat and Vidoh play Player sounds from the head audio source.
 */
using UnityEngine;

public class UsedRom : MonoBehaviour
{
    private PlayerIK _PIK;
    private Player _Player;
    public GameObject _Kryshka;
    private Vector3 startpos;
    private Transform preparent;
    public AudioSource _AS;
    public AudioClip _Open;
    public AudioClip _Close;
    private Vector3 _offsetP = new Vector3(0.0003758507f, 0.0002824456f, -0.0001118309f);
    private Vector3 _offsetR = new Vector3(8.202001f, 82.522f, 177.597f);

    void Start()
    {
        _Player = FindObjectOfType<Player>();
        _PIK = _Player._PlayerIK;
        startpos = _Kryshka.transform.localPosition;
        preparent = _Kryshka.transform.parent;

        // Subtracting a negative y raises the object by 0.000025 while moving it back 0.00004 on
        // z.
        transform.localPosition -= new Vector3(0, -0.000025f, 0.00004f);
    }

    public void Up()
    {
        _Kryshka.transform.SetParent(_PIK._PointForItemL.transform);
        _Kryshka.transform.localPosition = _offsetP;
        _Kryshka.transform.localRotation = Quaternion.Euler(_offsetR);
        _AS.PlayOneShot(_Open);
    }

    public void Eat()
    {
        _Player._PAS._HeadAS.PlayOneShot(_Player._PlayerSounds._EatWater);
    }
    public void Vidoh()
    {
        _Player._PAS._HeadAS.PlayOneShot(_Player._PlayerSounds._Vidoh);
    }

    public void Down()
    {
        _Kryshka.transform.SetParent(preparent);
        _Kryshka.transform.localPosition = startpos;
        // Down keeps only the yaw of the current rotation, zeroing the pitch and roll that Up set.
        _Kryshka.transform.localRotation = Quaternion.Euler(0, _Kryshka.transform.localRotation.eulerAngles.y, 0);
        _AS.PlayOneShot(_Close);
    }
}
