/*
 * Tracks a bottle's coldness, started at 60 to 99, which decides whether it can be drunk and which
 * localized label it shows. It cools inside the tent or player inventory hubs and warms toward 100
 * when unparented.
 */
using UnityEngine;

public class WaterBottle : MonoBehaviour, IItemInfo {

	public float _Cold = 0;

	private string _TextKeyFrozen = "Frozen";
	private string _TextKeyCold = "Cold";
	private string _TextKeyNormal = "Normal";

	private Palatka _Palatka;
	private ObjectItem _OI;
	
	public float _PalatkaSpeed = 1.5f;
	public float _PlayerSpeed = 0.35f;
	
	string IItemInfo.GetInfo(){		
		if(_Cold>70){
			return loc_settext.GetText(_TextKeyFrozen);
		}
		
		if(_Cold>40){
			return loc_settext.GetText(_TextKeyCold);
		}

		return loc_settext.GetText(_TextKeyNormal);
		
	}

	void IItemInfo.SetInfo(string info){
	}

	void Start () {
		_OI = GetComponent<ObjectItem>();
		_Cold = Random.Range(60,100);
		_Palatka = FindObjectOfType<Palatka>();
	}
	
	void Update () {
		// At exactly 70 the bottle cannot be drunk, yet its label reads Cold, since Frozen needs
		// above 70.
		if(_Cold<70)
			_OI.Eat = true;
		else
			_OI.Eat = false;

		if(transform.parent!=null){
			if(_Cold>0){
				if(transform.parent.name.CompareTo("InventoryHubPalatka")==0&&_Palatka._Temp>0){
					_Cold-=Time.deltaTime*_PalatkaSpeed;
				}
				if(transform.parent.name.CompareTo("InventoryHubPlayer")==0){
					_Cold-=Time.deltaTime*_PlayerSpeed;
				}
			}
		}
		else{
			if(_Cold<100){
				_Cold+=Time.deltaTime;
			}
		}
	}

}
