/*
 * Moves the lid between the left-hand point and its saved parent like the other used items, and
 * also handles _Tabletka. DropTabletka moves it under the left-hand point and Update slides it
 * into place, while DeleteTabletka stops that and destroys it. Start hides spare _Tabs by
 * UsedItemsSmallLinks.TabletkiCount.
 */
using UnityEngine;

public class UsedTabletki : MonoBehaviour
{
    private PlayerIK _PIK;
    public GameObject _Kryshka;
    private Vector3 startpos;
    private Transform preparent;
    public GameObject _Tabletka;
    private bool droptabletka;
    public GameObject [] _Tabs;
    public AudioSource _AS;
    public AudioClip _Open;
    public AudioClip _Close;

    public AudioClip _Drop;
    private Vector3 _offsetP = new Vector3(0.000371f, 0.001093f, 0.000017f);
    private Vector3 _offsetR = new Vector3(-153.964f, -2.39801f, 71.925f);

    void Start()
    {
        _PIK = FindObjectOfType<PlayerIK>();
        startpos = _Kryshka.transform.localPosition;
        preparent = _Kryshka.transform.parent;

        transform.localPosition -= new Vector3(0, -0.000025f, 0.00004f);

        // A count of 2 hides one tab and a count of 1 hides two; any other count leaves all of
        // them shown.
        if (UsedItemsSmallLinks.TabletkiCount == 2) { _Tabs[0].SetActive(false); }
        if (UsedItemsSmallLinks.TabletkiCount == 1) 
        {
            _Tabs[0].SetActive(false);
            _Tabs[1].SetActive(false);
        }
    }

    void Update()
    {
        // Moves at 0.01 units per second in local space toward y = 0.00028 under the hand point.
        if (droptabletka) { _Tabletka.transform.localPosition = Vector3.MoveTowards(_Tabletka.transform.localPosition, new Vector3(0, 0.00028f, 0), Time.deltaTime * 0.01f); }
    }

    public void Up()
    {
        _Kryshka.transform.SetParent(_PIK._PointForItemL.transform);
        _Kryshka.transform.localPosition = _offsetP;
        _Kryshka.transform.localRotation = Quaternion.Euler(_offsetR);
        _AS.PlayOneShot(_Open);
    }

    public void DropTabletka()
    {
        droptabletka = true;
        _Tabletka.transform.SetParent(_PIK._PointForItemL.transform);
        _AS.PlayOneShot(_Drop);
    }

    public void DeleteTabletka()
    {
        // The flag is cleared before Destroy so that Update stops touching the object.
        droptabletka = false;
        Destroy(_Tabletka);
    }

    public void Down()
    {
        // The rotation is left as Up set it; only the parent and position are restored.
        _Kryshka.transform.SetParent(preparent);
        _Kryshka.transform.localPosition = startpos;
        _AS.PlayOneShot(_Close);
    }
}
