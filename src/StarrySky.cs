/*
 * Tints the sky mesh's "_TintColor" a fixed grey with alpha _Alpha whenever SetAlpha is called;
 * Start must run first so that _MR is set.
 */
using UnityEngine;

public class StarrySky : MonoBehaviour 
{
	private WorldController _WorldController;
	private MeshRenderer _MR;

	public float _Alpha;

	// Use this for initialization
	void Start () 
	{
		_MR = GetComponent<MeshRenderer>();
		_WorldController = FindObjectOfType<WorldController>();
	}
	
	public void SetAlpha()
	{
		_MR.material.SetColor("_TintColor", new Color(0.3f, 0.3f, 0.3f, _Alpha));
	}
}
