using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The tent: its points and props for the player's way in and out, the door (blend shape 0 of its
/// SkinnedMeshRenderer, 100 open, 0 shut) and the air inside, warmed by the stove.
/// </summary>
public class Palatka : MonoBehaviour
{
    /// <summary>
    /// A prop's place in the tent, local to the tent.
    /// </summary>
    [Serializable]
    public class ItemPos
    {
        public Vector3 pos;
        public Quaternion rot = Quaternion.identity;
    }

    public GameObject _FakeColliders;
    public GameObject _SitPoint;
    public GameObject _InPoint;
    public GameObject _OutPoint;
    public float _PlayerY;
    public GameObject _Ydochka;
    public Burner _Burner;
    public GameObject _Knife;
    public ItemPos _KnifePos;
    public GameObject _Sito;
    public ItemPos _SitoPos;
    public GameObject _FishStack;
    public Transform _FlashlightPos;

    /// <summary>
    /// Air inside the tent. The stove adds its level's _TempInSec each second while it burns with its
    /// _TempBox inside the tent; the air loses _TempLoss of its gap to the world's _Temp each second.
    /// </summary>
    public float _Temp;
    public float _TempLoss = 0.02f;

    WorldController _WC;
    Coroutine _DoorCor;

    void Start()
    {
        _WC = FindObjectOfType<WorldController>();
        _Temp = _WC._Temp;
    }

    void Update()
    {
        if (_Burner._Fire > 0 && _Burner.Gas > 0 && GetComponent<Collider>().bounds.Contains(_Burner._TempBox.transform.position))
            _Temp += _Burner._TempInSec[_Burner._Fire] * Time.deltaTime;

        _Temp += (_WC._Temp - _Temp) * _TempLoss * Time.deltaTime;
    }

    /// <summary>
    /// Opens the door at speed points of the blend shape a second.
    /// </summary>
    public void Open(float speed)
    {
        Door(100f, speed);
    }

    /// <summary>
    /// Shuts the door at speed points of the blend shape a second.
    /// </summary>
    public void Close(float speed)
    {
        Door(0f, speed);
    }

    void Door(float target, float speed)
    {
        if (_DoorCor != null)
            StopCoroutine(_DoorCor);
        _DoorCor = StartCoroutine(DoorMove(target, speed));
    }

    // Stops at the target, so the player's own door moves on the way in are left alone.
    IEnumerator DoorMove(float target, float speed)
    {
        SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer>();
        while (smr.GetBlendShapeWeight(0) != target)
        {
            smr.SetBlendShapeWeight(0, Mathf.MoveTowards(smr.GetBlendShapeWeight(0), target, speed * Time.deltaTime));
            yield return null;
        }
        _DoorCor = null;
    }
}
