/*
 * Holds a humidity percentage for an item, reports it through IItemInfo and lowers it every 10 s:
 * by 2 while parented under "InventoryHubPalatka", by 1 under "InventoryHubPlayer", and not at all
 * elsewhere.
 */
using UnityEngine;

public class Rocket : MonoBehaviour, IItemInfo
{
	private float prevtime;

	private string _Info = "Humidity";
	public int humidity = 80;
	private int UpdateInterval = 10;
	private int PlayerSpeed = 1;
	private int PalatkaSpeed = 2;

	string IItemInfo.GetInfo()
	{
		return loc_settext.GetText(_Info) + ": " + humidity + "%";
	}

	void IItemInfo.SetInfo(string info)
	{
	}

	void Start()
	{
		// Random.Range with ints excludes the maximum, so the starting value is 30..99 and
		// replaces the 80 set in the field.
		humidity = Random.Range(30, 100);
	}

	void Update()
	{
		if (Time.time - prevtime > UpdateInterval)
		{
			prevtime = Time.time;

			if (transform.parent != null)
			{
				if (humidity > 0)
				{
					if (transform.parent.name.CompareTo("InventoryHubPalatka") == 0)
						humidity = Mathf.Max(humidity - PalatkaSpeed, 0);
					
					if (transform.parent.name.CompareTo("InventoryHubPlayer") == 0)
						humidity -= PlayerSpeed;
				}
				else
					humidity = 0;
			}
		}
	}
}
