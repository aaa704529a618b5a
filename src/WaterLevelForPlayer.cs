/*
 * Tells a Player-tagged root object that enters this trigger to run FallWater.
 */
using UnityEngine;

public class WaterLevelForPlayer : MonoBehaviour {

	private void OnTriggerEnter(Collider col){
		if(col.transform.root.CompareTag("Player")){
			col.transform.root.SendMessage("FallWater");
		}
	}
}
