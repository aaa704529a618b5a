/*
 * Sways the object around 90 degrees on X, tilting up to 10 degrees on X and Y over a 2π-second
 * cycle.
 */
using UnityEngine;

public class StaticWater : MonoBehaviour 
{
	void Start () 
	{
		
	}

	void Update () 
	{
		transform.rotation = Quaternion.Euler(90 + Mathf.Sin (Time.time) * 10, Mathf.Cos (Time.time) * 10, 0);
	}
}
