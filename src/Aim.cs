/*
 * Spawns one to three pills at random points and lets a hand carry them until they go to the
 * player's inventory. Start fills _Items with copies of _Tabletka_1 or _Tabletka_2, each parented
 * to its point. Tracking moves every item onto the given hand at a fixed local pose. SetItems
 * detaches each item, offers it to the inventory and lets any refused item fall, then nulls
 * _Items. After that, collisions play the _Drop sound, and the HUD shows the localized "Use" text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Aim : MonoBehaviour, IInfoToHUD
{
    public List<GameObject> _Items;
    public AudioClip _Drop;
    public AudioClip[] _Touch;
    public AudioClip _GetItem;
    public AudioClip _MainSound;
    private string _HUDInfo = "Use";
    private bool activatesound;
    private bool parented;
    public List<GameObject> _Points;
    public GameObject _Tabletka_1;
    public GameObject _Tabletka_2;

    void Start()
    {
        // Keeps 1 to 3 pills. Random.Range with ints excludes the top value, and the loop destroys
        // points from the end, so _Points needs at least 3 entries. Example: pillCount = 1 removes
        // points 3 and 2.
        int pillCount = UnityEngine.Random.Range(1, 4);
        for (int i = 3; i > pillCount; i--)
        {
            Destroy(_Points[i - 1]);
            _Points.RemoveAt(i - 1);
        }
        for (int i = 0; i < _Points.Count; i++)
        {
            // Range(0, 100) gives 0 to 99, so 49 of the 100 values pick _Tabletka_1 and the other
            // 51 pick _Tabletka_2.
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                var l = Instantiate(_Tabletka_1, _Points[i].transform.position, _Points[i].transform.rotation);
                l.transform.SetParent(_Points[i].transform);
                _Items.Add(l);
            }
            else
            {
                var l = Instantiate(_Tabletka_2, _Points[i].transform.position, _Points[i].transform.rotation);
                l.transform.SetParent(_Points[i].transform);
                _Items.Add(l);
            }
        }
    }

    public void Tracking(Transform hand)
    {
        if (_Items == null)
        {
            if (parented)
                return;
        }
        for (int i = 0; i < _Items.Count; i++)
        {
            _Items[i].transform.SetParent(hand.transform);
            // The pose is relative to the hand, so every item ends up at the same spot on it,
            // whatever point it came from.
            _Items[i].transform.localPosition = new Vector3(-0.00056f, 0.00022f, 0.000185f);
            _Items[i].transform.localRotation = Quaternion.Euler(0, 0, 270);
        }
        parented = true;
    }

    public void SetItems(InventoryMain Inventory)
    {
        if (_Items == null)
        {
            return;
        }
        for (int i = 0; i < _Items.Count; i++)
        {
            // The item is detached first so that a refused item stays in the world rather than on
            // the hand.
            _Items[i].transform.SetParent(null);
            var added = Inventory.AddToInventoryPlayer(_Items[i]);
            if (!added)
            {
                // Refused items become solid, non-kinematic bodies so that physics drops them.
                _Items[i].GetComponent<BoxCollider>().isTrigger = false;
                _Items[i].GetComponent<Rigidbody>().isKinematic = false;
            }
            // Clearing the slots and then the list makes any later SetItems call return at once.
            _Items[i] = null;
        }
        // The drop sound is enabled only once the items are handed over.
        activatesound = true;
        _Items = null;
    }

    void OnCollisionEnter()
    {
        // Fires on any collision and needs an AudioSource on the same object.
        if (activatesound)
            GetComponent<AudioSource>().PlayOneShot(_Drop);
    }

    public void SoundZasсhelka()
    {
    }

    public void SoundZasсhelka2()
    {
    }

    public void SoundGetItem()
    {
    }

    string IInfoToHUD.GetHUDInfo()
    {
        return loc_settext.GetText(_HUDInfo);
    }
}
