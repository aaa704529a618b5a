/*
 * Gas container item; its info shows the localized Gas label and _Gas with two decimals and a
 * percent sign, and SetInfo ignores its input.
 */
using UnityEngine;

public class Gasbag : MonoBehaviour, IItemInfo {
    public float _Gas = 500;

    string _Info = "Gas";

    string IItemInfo.GetInfo()
    {
        return loc_settext.GetText(_Info) + ": " + _Gas.ToString("0.00") + "%";
    }

    void IItemInfo.SetInfo(string info)
    {
    }
}
