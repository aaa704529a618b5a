/*
 * Applies an inventory item's effect to the Player's stats, chosen by its name string in UsedItem,
 * then starts the matching use action through UseItemInInventoryCalling. Buter and Batonchik are
 * dropped from the inventory at once, while Rom, water and pills spend one UseCount of their
 * ObjectItem and copy it into the inventory count. All names but the pills also call SetPSS(1).
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Использование отдельных предметов
/// </summary>
public class UsedItemsSmallLinks : MonoBehaviour {

	/// <summary>
	/// Holds the pill UseCount as it was just before the last pill use, and is shared by all
	/// instances.
	/// </summary>
	public static int TabletkiCount;

	public Player _Player;

	[Header("--Динамические Листы от Петренко--")]
	[Header("--ИХ ДАЖЕ МОЖНО ИЗ РЕДАКТОРА ЗАПОЛНИТЬ!--")]
	[Header("--ОЙ ДА ПЕТЬКА! КАКИЕ МАССИВЫ ПРИДУМАЛ!--")]
	public List<GameObject> _Items;


	public void UsedItem(string itemname,InventoryItem ii){
		// Looked up on this GameObject on first use if it was not set in the editor.
		if(_Player==null){
			_Player = GetComponent<Player>();
		}

		if(itemname=="Buter"){
			ItemButer(ii);
			_Player.SetPSS(1);
		}

		if(itemname=="Rom"){
			ItemRom(ii);
			_Player.SetPSS(1);
		}

		if(itemname=="Water1"){
			ItemWater(ii,0);
			_Player.SetPSS(1);
		}

		if(itemname=="Water2"){
			ItemWater(ii,1);
			_Player.SetPSS(1);
		}

		if(itemname=="Tabletka_1"){
			ItemTabletki(ii,0);
		}

		if(itemname=="Tabletka_2"){
			ItemTabletki(ii,1);
		}



		if(itemname=="Batonchik"){
			ItemBatonchik(ii);
			_Player.SetPSS(1);
		}

		if(itemname=="Fish"){
			ItemFish(ii);
			_Player.SetPSS(1);
		}
	}

	void ItemButer(InventoryItem ii ){
		_Player._PlayerStats.AddEda(40);
		_Player.UseItemInInventoryCalling("EatButer",1,0,null);
		ii._IM.DropInventory(ii, true);
	}
	
	void ItemRom(InventoryItem ii){
		ObjectItem oi = ii.LinkOnObject.GetComponent<ObjectItem>();
		// Once UseCount has reached zero nothing happens, not even the action call.
		if(oi.UseCount>0){
			_Player._PlayerStats.AddWater(10);
			_Player._PlayerStats.AddEda(-5);
			oi.UseCount--;
			ii.Count = oi.UseCount;
			ii.ItemUpdate();
   
			_Player.UseItemInInventoryCalling("EatRom",2,1,null);
			_Player._PlayerStats.RumOn();
			_Player._SC.StatManager("stat_Alc",1);
		}
	}
	
	void ItemWater(InventoryItem ii, int indx ){
		ObjectItem oi = ii.LinkOnObject.GetComponent<ObjectItem>();
		if(oi.UseCount>0){
			_Player._PlayerStats.AddWater(40);
			oi.UseCount--;
			ii.Count = oi.UseCount;
			ii.ItemUpdate();
			
			_Player.UseItemInInventoryCalling("EatWater",3,2+indx,null);
			// Water colder than 40 gives a 10 percent chance of weakness, since the int
			// Random.Range(0,100) yields 0 to 99 and only 0 to 9 hit.
			if(ii.LinkOnObject.GetComponent<WaterBottle>()._Cold>40){
				if(Random.Range(0,100)<10){
					_Player._PlayerStats.OnWeakness();
				}
			}
		}
	}
	
	void ItemTabletki( InventoryItem ii, int indx ){
		ObjectItem oi = ii.LinkOnObject.GetComponent<ObjectItem>();		
		if(oi.UseCount>0){
			// Stored before the decrement, so with 3 uses left it records 3 and the item drops to
			// 2.
			TabletkiCount = oi.UseCount;
			oi.UseCount--;
			ii.Count = oi.UseCount;
			ii.ItemUpdate();
			
			_Player.UseItemInInventoryCalling("EatTabletki",4,4+indx,null);
			


			if(indx==1){
				_Player._PlayerStats.AntipyreticOn();
			}
			
			if(indx==0)
			{
				_Player._PlayerStats.AnalgesicOn();				
			}
		}
	}
	
	void ItemBatonchik(InventoryItem ii){
		_Player._PlayerStats.AddEda(40);
		_Player._PlayerStats.AddPower(10);
		_Player.UseItemInInventoryCalling("EatBatonchik",5,6,null);
		ii._IM.DropInventory(ii, true);
	}
	
	void ItemFish(InventoryItem ii){
		// The state sets food and nausea odds: 0 gives 10 and 70 percent, 1 gives 10 and 20, 2
		// gives 20 and 5, 3 gives 20 and none, and any other gives 10 and none.
		int state = ii.LinkOnObject.GetComponent<FishItem>().GetState();
		switch(state){
			case 0: 
				_Player._PlayerStats.AddEda(10);
				if(Random.Range(0,100)<70){
					_Player._PlayerStats.OnNausea();			
				}
				break;
			case 1: 
				_Player._PlayerStats.AddEda(10);
				if(Random.Range(0,100)<20){
					_Player._PlayerStats.OnNausea();			
				}
				break;
			case 2: 
				_Player._PlayerStats.AddEda(20);
				if(Random.Range(0,100)<5){
					_Player._PlayerStats.OnNausea();			
				}
				break;
			case 3: 
				_Player._PlayerStats.AddEda(20);
				break;
			default: 
				_Player._PlayerStats.AddEda(10);
				break;
		}
		
		GameObject go = ii._IM.DropInventoryToParent(ii, ii._IM._Player._PlayerIK._PointForItemR.transform);
		go.GetComponent<Rigidbody>().isKinematic=true;
		go.transform.localPosition = new Vector3(-0.000855f,0.000555f,-0.00051f);
		go.transform.localRotation = Quaternion.Euler(156.5f,-42,30);
		_Player.UseItemInInventoryCalling("EatFish",6,7,go);
	}
}
