/*
 * Start shows _Base1 and hides _Base2; Open swaps the two and plays the open sound on each call.
 */
using UnityEngine;

public class UsedBatonchik : MonoBehaviour
{
    public GameObject _Base1;
    public GameObject _Base2;

    public AudioClip _OpenSound;
    public AudioSource _AS;

    void Start()
    {
        _Base1.SetActive(true);
        _Base2.SetActive(false);


    }
    void Update()
    {
    }

    public void Open()
    {
        _Base1.SetActive(false);
        _Base2.SetActive(true);
        _AS.PlayOneShot(_OpenSound);
    }

    public void NomNom()
    {
    }

}
