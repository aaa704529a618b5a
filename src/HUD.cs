/*
 * Copies the target info text and the world clock into UI texts every frame. WorldController is
 * looked up once in Start, and minutes are padded to two digits, so 5 shows as 05.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    public Text _Time;
    public Text _TimeH;
    public Text _TimeM;
    public Text _InfoTarget;
    public string _InfoTargetText;
    string d = ":";
    WorldController _WC;
    public Image _Dot;
    public Image _Fade;
    public Image _Eye;
    public Text _FaintText;
    public Text _UpText;
    public Text _ReloadText;
    public BoxItem_exInfo _ExInfo;

    void Start ()
    {
        _WC = FindObjectOfType<WorldController>();
    }
	
    void Update ()
    {
        _InfoTarget.text = _InfoTargetText;
        _TimeH.text = _WC.Hour.ToString();
        _TimeM.text = _WC.Min.ToString("00");
    }
}
