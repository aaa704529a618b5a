/*
 * Holds the data a world item carries into the inventory, which the Add methods copy to the UI
 * item, and the HUD prompt text.
 */
using UnityEngine;

public class ObjectItem : MonoBehaviour, IInfoToHUD 
{
		public Sprite Icon;
		public GameObject Prefab;
		public string Device;
		public string VisibleNameKey = string.Empty;
		public string Name = string.Empty;
		public int Size = 1;
		public bool UsableInHand;
		public bool Eat;
		public int UseCount;
		public Vector3 _RotationInHand;
		public Vector3 _OffsetInHand;
		private string _HUDInfo = "Get";

		string IInfoToHUD.GetHUDInfo()
		{
			return loc_settext.GetText(this._HUDInfo);
		}
}
