using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DeleteItemsController : MonoBehaviour
{

	IEnumerable<ObjectItem> _FlashLights;
	IEnumerable<ObjectItem> _Pistols;

	void Start ()
	{
		// Objects are found once in Start, so items created later are not in these sets. The Name
		// filter, which also skips those already destroyed, is applied each time a set is enumerated.
		_FlashLights = Object.FindObjectsOfType<ObjectItem>().Where(obj => { return obj != null && obj.Name.CompareTo("FlashLight") == 0; });
		_Pistols = Object.FindObjectsOfType<ObjectItem>().Where(obj => { return obj != null && obj.Name.CompareTo("Pistol") == 0; });
	}

	/// <summary>
	/// Destroys every flashlight except get_oi, so only the kept one remains. DelPist does the same
	/// for pistols.
	/// </summary>
	public void DelFL(ObjectItem get_oi)
	{
		foreach(ObjectItem oi in _FlashLights){
			if (oi != get_oi)
				Destroy(oi.gameObject);
		}
	}

	public void DelPist(ObjectItem get_oi)
	{
		foreach(ObjectItem oi in _Pistols){
			if (oi != get_oi)
				Destroy(oi.gameObject);
		}
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
