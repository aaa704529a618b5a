/*
 * Battery item drained by the flashlight; its info shows the localized Power label and the raw
 * charge, and SetInfo ignores its input.
 */
using UnityEngine;

public class FlashLightBattery : MonoBehaviour, IItemInfo {
    public float _PowerLVL = 100;
    
    string _Info = "Power";

    string IItemInfo.GetInfo() {
        return loc_settext.GetText(_Info) + ": " + _PowerLVL;
    }

    void IItemInfo.SetInfo(string info) {
    }
}
