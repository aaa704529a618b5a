/*
 * _K1 and _K2 are hidden at start and shown by View. Each Use hides _K1 first, then _K2, and the
 * sound plays only on the first Use.
 */
using UnityEngine;

public class UsedButer : MonoBehaviour
{
    public GameObject _K1;
    public GameObject _K2;
    public AudioSource _AS;
    bool soundPlayed;
    public AudioClip _BUTT;

    void Start()
    {
        _K1.SetActive(false);
        _K2.SetActive(false);
    }

    void Update()
    {
    }

    public void View()
    {
        _K1.SetActive(true);
        _K2.SetActive(true);
    }

    public void Use()
    {
        if (_K1.activeSelf) { _K1.SetActive(false); } else { _K2.SetActive(false); }
        if (!soundPlayed)
        {
            _AS.PlayOneShot(_BUTT);
            soundPlayed = true;
        }
    }
}
