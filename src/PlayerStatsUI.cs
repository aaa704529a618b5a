/*
 * Holds references to the player's stat bars as Image fields and to a Text for temperature. It
 * also holds a scroll view, its content transform, an item GameObject and a list of StatsEventItem
 * entries for stats events, and defines no methods.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerStatsUI : MonoBehaviour {

	public Image 	_Eda;
	public Image	_EdaBaff;
	public Image	_Water;
	public Image	_WaterBaff;
	public Image 	_Power;
	public Image	_PowerBaff;
	public Image	_Health;
	public Image	_Moral;
	public Image	_Temp;
	public Text		_TempT;

	[Header("Stats Events")]
	public ScrollRect 				_StatsEventsScrollView;
	public RectTransform 			_StatsEventsScrollViewContent;
	public GameObject 				_StatsEventItem;
	public List<StatsEventItem>		_StatsEventItemsList;
}
