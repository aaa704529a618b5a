/*
 * Up parents _Kryshka to the left-hand item point at fixed offsets and Down returns it to the
 * parent and local position saved in Start, keeping only its yaw. Eat plays the Player's _EatWater
 * sound from the head audio source.
 */
using UnityEngine;

public class UsedWater : MonoBehaviour
{
    private PlayerIK _PIK;
    private Player _Player;
    public GameObject _Kryshka;
    private Vector3 startpos;
    private Transform preparent;
    public AudioSource _AS;
    public AudioClip _Open;
    public AudioClip _Close;
    public AudioClip _Eat;
    private Vector3 _offsetP = new Vector3(0.001123f, 0.001652f, 0.000027f);
    private Vector3 _offsetR = new Vector3(-153.964f, -2.39801f, 71.925f);

    void Start()
    {
        _Player = FindObjectOfType<Player>();
        _PIK = _Player._PlayerIK;
        startpos = _Kryshka.transform.localPosition;
        preparent = _Kryshka.transform.parent;

        // Raises the object by 0.000025 and moves it back 0.00004 on z; Start must run before Down
        // because it captures startpos and preparent.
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

    public void Down()
    {
        _Kryshka.transform.SetParent(preparent);
        _Kryshka.transform.localPosition = startpos;
        _Kryshka.transform.localRotation = Quaternion.Euler(0, _Kryshka.transform.localRotation.eulerAngles.y, 0);
        _AS.PlayOneShot(_Close);
    }
}
