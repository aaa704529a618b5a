/*
 * While _Up is set, aims a hood bone with the camera and swings the main hood bone toward its
 * shown angle; otherwise the main bone swings toward its hidden angle. The camera pitch, read as
 * -180..180, has 30 taken off and is clamped to 0..90, so only pitches above 30 degrees change the
 * tilt. _Rot moves at 200 degrees per second, and the main bone is written only while _Rot is
 * still moving.
 */
using UnityEngine;

public class HoodController : MonoBehaviour {

    Animator _HoodAnimator;
    public float _RotX;
    public GameObject _Cam,_Neck;
    public bool _Up = true;
    public GameObject _HoodBone,_HoodBoneMain;
    public float _Rot, _RotHide, _RotShow;
    public float _RotOffest;
    void Start () {

    }
    Quaternion q;
    void Update () {
        if (_Up)
        {
            _RotOffest = _Cam.transform.localEulerAngles.x;
            if (_RotOffest > 180)
                _RotOffest -= 360;
            _RotOffest -= 30;
            _RotOffest = Mathf.Clamp(_RotOffest, 0, 90);
            _HoodBone.transform.rotation = _Cam.transform.rotation * Quaternion.Euler(-105 + (_RotOffest), 180, 0);
            if (_Rot!=_RotShow)
            {
                _Rot = Mathf.MoveTowards(_Rot, _RotShow, Time.deltaTime * 200);
                _HoodBoneMain.transform.localRotation = Quaternion.Euler(22.611f + _Rot, 0, 0);
            }
        }else
        {
            if (_Rot != _RotHide)
            {
                _Rot = Mathf.MoveTowards(_Rot, _RotHide, Time.deltaTime * 200);
                _HoodBoneMain.transform.localRotation = Quaternion.Euler(22.611f + _Rot, 0, 0);
            }

        }
    }
}
