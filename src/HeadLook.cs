/*
 * Drives first-person looking by turning a neck transform, the camera's pitch and, when the neck
 * turns too far, the body. Each LateUpdate first places the neck against the head bone. It then
 * runs mouse-driven look or scripted look, depending on _BlockControll. Finally it publishes the
 * camera pitch as CamRotXNormal. Scripted look aims at targets stored by ProgtamLookSet, and
 * BlockControlOff hands control back after recording the yaw that head-only mode clamps around.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class HeadLook : MonoBehaviour {

    public Camera _Cam;
    public float _MaxX = 60, _MinX = -60, _MaxXStandart = 60, _MinXStandart = -60;
    private float Sensitivity = 1f;
    public Transform _Neck, _Head, _Body;
    public float _NeckMax = 30, _X, _Y, _CAMY = 0.1f, _CAMZ = 0.1f;
    public bool _BlockControll = false;
    public bool _OnlyHead = false, _BodyReturn = false;
    public float CamRotXNormal;
    public bool _FixedHead;
    private float Ytemp;
    private void Start()
    {
        _Head = FindObjectOfType<PlayerIK>()._Head;
        _Y = _Neck.transform.eulerAngles.y;
    }

    public void BlockControlOff()
    {
        // Ytemp is the centre of the head-only yaw clamp in PlayerLook, so it is taken from the
        // current yaw before mouse control resumes.
        Ytemp = transform.eulerAngles.y;
        _BlockControll = false;
    }
    private void LateUpdate()
    {
        Sensitivity = ControllSettings._Sensitivity;
        // Done in LateUpdate so the head bone's animated pose is read. The neck sits _CAMY below
        // the head along its up axis and is pushed back along its forward axis, scaled by the x
        // component of the camera's local rotation quaternion.
        _Neck.position = _Head.position - _Head.up * _CAMY - _Head.forward * _CAMZ * _Cam.transform.localRotation.x;
        if (!_BlockControll)
        {
            PlayerLook();
        }
        else
        {
            ProgramLook();
        }
        // Maps pitch to about -1..1, with local angles above 180 read as negative: 330 becomes
        // -30, which gives -0.5 with _MinX -60, and 30 with _MaxX 60 gives 0.5.
        float temp = 0;
        if(_Cam.transform.localEulerAngles.x>180)
            temp = (_Cam.transform.localEulerAngles.x - 360) / Mathf.Abs(_MinX);
        else
            temp = _Cam.transform.localEulerAngles.x / Mathf.Abs(_MaxX);
        CamRotXNormal = temp;
    }

    private void PlayerLook()
    { 
        float NeckDelta=_Neck.localEulerAngles.y;
        if (!ControllSettings._Cursor)
        {
            // Mouse input is read only while the cursor is hidden. Vertical movement is negated
            // and multiplied by ControllSettings._InverseY.
            _X += -CrossPlatformInputManager.GetAxis("Mouse Y") * Sensitivity * ControllSettings._InverseY;
            _Y += CrossPlatformInputManager.GetAxis("Mouse X") * Sensitivity;
        } 
        // Yaw is wrapped into 0..360 only outside head-only mode, because in head-only mode _Y is
        // clamped around Ytemp instead.
        if (!_OnlyHead)
        {
            if (_Y > 360)
            {
                _Y -= 360;
            }
            if (_Y < 0)
            {
                _Y += 360;
            }
        }
       
        _X = Mathf.Clamp(_X,_MinX,_MaxX);
        // The bounds are Ytemp ± _NeckMax whichever way _BlockControll is set, so Ytemp 90 with
        // _NeckMax 30 limits _Y to 60..120. Outside head-only mode Ytemp follows _Y, so switching
        // modes clamps around the last yaw.
        if (_OnlyHead)
            _Y = Mathf.Clamp(_Y,_BlockControll? Ytemp-_NeckMax: Ytemp - _NeckMax, _BlockControll ? Ytemp + _NeckMax: Ytemp + _NeckMax);
        else
            Ytemp = _Y;
        // _BodyReturn is a one-shot request: the body takes one step toward the look yaw and the
        // flag clears itself.
        if (_BodyReturn)
        {
            _Body.rotation = Quaternion.Lerp(_Body.rotation, Quaternion.Euler(0, _Y, 0), Time.deltaTime * 10);
            _BodyReturn = false;
        }

        // The neck is set first so its local yaw can be measured before deciding whether the body
        // must turn.
        _Neck.transform.rotation = Quaternion.Euler(_Head.eulerAngles.x, _Y, _Head.eulerAngles.z);

        NeckDelta = _Neck.localEulerAngles.y;
        // Turns a local yaw such as 350 into -10, so both directions compare against _NeckMax. At
        // 40 with _NeckMax 30, the body is set 30 degrees behind the neck's world yaw.
        if (NeckDelta > 180)
            NeckDelta -= 360;
        if (Mathf.Abs(NeckDelta)>_NeckMax)
        {
            if (NeckDelta > 0)
                _Body.rotation = Quaternion.Euler(0, _Neck.eulerAngles.y - (_NeckMax), 0);
            else
                _Body.rotation = Quaternion.Euler(0, _Neck.eulerAngles.y + (_NeckMax), 0);
        }
        // Set again after any body turn so the neck ends on the wanted world yaw.
        _Neck.transform.rotation = Quaternion.Euler(_Head.eulerAngles.x, _Y, _Head.eulerAngles.z);
        _Cam.transform.localRotation = Quaternion.Euler(_X, 0, 0);

    }
    /// <summary>
    /// Stores the target pitch, yaw offset, pitch speed and head-follow flag that ProgramLook reads
    /// each frame while control is blocked.
    /// </summary>
    public void ProgtamLookSet(float X,float Y, float Speed,bool Yhead)
    {
        plX = X;
        plY = Y;
        plSpeed = Speed;
        plYhead = Yhead;
    }
    private float plX;
    private float plY;
    private float plSpeed;
    public bool plYhead = true;
    private void ProgramLook()
    {
        float NeckDelta = _Neck.localEulerAngles.y;
        if (!_FixedHead)
        {
            // Pitch moves toward plX at plSpeed degrees per second and stays within _MinX.._MaxX.
            _X = Mathf.MoveTowards(_X, plX, Time.deltaTime * plSpeed);
            _X = Mathf.Clamp(_X, _MinX, _MaxX);
            if (_Y > 360)
            {
                _Y -= 360;
            }
            if (_Y < 0)
            {
                _Y += 360;
            }
            if (_BodyReturn)
            {
                _Body.rotation = Quaternion.Slerp(_Body.rotation, Quaternion.Euler(0, _Y, 0), Time.deltaTime * 10);
                _BodyReturn = false;
                _Neck.transform.rotation = Quaternion.Slerp(_Neck.transform.rotation, Quaternion.Euler(_Head.eulerAngles.x, _Y, _Head.eulerAngles.z), Time.deltaTime * 50);
            }
            else
            {
                // With plYhead set, yaw copies the head bone and the neck eases toward it.
                // Otherwise yaw is the head yaw plus plY and is applied at once.
                if (plYhead)
                {
                    _Y = _Head.eulerAngles.y;
                    _Neck.transform.rotation = Quaternion.Slerp(_Neck.transform.rotation, Quaternion.Euler(_Head.eulerAngles.x, _Y, _Head.eulerAngles.z), Time.deltaTime * 50);
                }
                else
                {
                    _Y = _Head.eulerAngles.y + plY;
                    _Neck.transform.rotation = Quaternion.Euler(_Head.eulerAngles.x, _Y, _Head.eulerAngles.z);
                }
            }
            _Cam.transform.localRotation = Quaternion.Euler(_X, 0, 0);
        }
        else
        {
            // With a fixed head, the neck eases onto the head's rotation and the camera pitch
            // eases back to level.
            _Neck.transform.rotation = Quaternion.Lerp(_Neck.transform.rotation, _Head.rotation, Time.deltaTime * 20);
            _Cam.transform.localRotation = Quaternion.Lerp(_Cam.transform.localRotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 5);
        }
    }
}
