/*
 * Creates one copy of the info-list canvas on Awake unless PlayerPrefs InfoList is 1, and in both
 * cases removes this component so it acts only once.
 */
using UnityEngine;

public class SpawnCanvasInfoList : MonoBehaviour
{
    public GameObject _CanvasInfoList;
    void Awake()
    {
        if (PlayerPrefs.GetInt("InfoList", 0) == 1)
            Destroy(this);
        else
        {
            Instantiate(_CanvasInfoList);
            Destroy(this);
        }
    }
}
