/*
 * Holds Inspector-assigned Transform references to the character's main bones. SetTemp copies each
 * of the thirteen references into its hidden _Temp field. Transform is a reference type, so the
 * _Temp fields then point at the same bone objects and do not store a pose.
 */
using UnityEngine;

public class PlayerBonesList : MonoBehaviour {

    public Transform _Hips;
    public Transform _Head;
    public Transform _Neck;
    public Transform _Chest;
    public Transform _Spine;

    public Transform _ShoulderL;
    public Transform _UpArmL;
    public Transform _ForearmL;
    public Transform _HandL;

    public Transform _ShoulderR;
    public Transform _UpArmR;
    public Transform _ForearmR;
    public Transform _HandR;

    /// <summary>
    /// These are public so other code can read them, but hidden in the Inspector; they stay null
    /// until SetTemp runs.
    /// </summary>
    [HideInInspector]
    public Transform _TempHips;
    [HideInInspector]
    public Transform _TempSpine;
    [HideInInspector]
    public Transform _TempChest;
    [HideInInspector]
    public Transform _TempNeck;
    [HideInInspector]
    public Transform _TempHead;

    [HideInInspector]
    public Transform _TempShoulderL;
    [HideInInspector]
    public Transform _TempUpArmL;
    [HideInInspector]
    public Transform _TempForearmL;
    [HideInInspector]
    public Transform _TempHandL;

    [HideInInspector]
    public Transform _TempShoulderR;
    [HideInInspector]
    public Transform _TempUpArmR;
    [HideInInspector]
    public Transform _TempForearmR;
    [HideInInspector]
    public Transform _TempHandR;

    public void SetTemp()
    {
        _TempHips = _Hips;
        _TempSpine = _Spine;
        _TempChest = _Chest;
        _TempNeck = _Neck;
        _TempHead = _Head;

        _TempShoulderL = _ShoulderL;
        _TempUpArmL = _UpArmL;
        _TempForearmL = _ForearmL;
        _TempHandL = _HandL;

        _TempShoulderR = _ShoulderR;
        _TempUpArmR = _UpArmR;
        _TempForearmR = _ForearmR;
        _TempHandR = _HandR;
    }
}
