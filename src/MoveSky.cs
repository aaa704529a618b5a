/*
 * Scrolls and tints two cloud layers, this object's MeshRenderer and its first child's, following
 * a WorldController found in the scene. Each Update shifts a shared texture offset by the world
 * wind, cross-fades the layers' _Alpha by WeatherSet, and eases the first layer's colour toward an
 * hourly table, copying it to the second. With _UnGame set, Start does no setup and only the first
 * renderer's offset drifts at a fixed rate, so _MeshRenderer must then be assigned beforehand.
 */
using UnityEngine;


	public class MoveSky : MonoBehaviour {
		
		public MeshRenderer _MeshRenderer;
		
		public MeshRenderer _MeshRenderer2;
			
		WorldController _WorldController;
		
		public float _Emission = 1f;
		
		public float _Alpha = 1f;
		
		Vector2 Offset;
		
		Color _Color;
		
		float _ReduxeSpeed =0.01f;
		
		public bool _UnGame;
		
		float alpha = 1f;
		
		float alpha2 = 1f;
		
		void  Start() 
		{
		
		if(_UnGame)
		{
		return;
		}
		
		
		_MeshRenderer = GetComponent<MeshRenderer>();

		_MeshRenderer2 = transform.GetChild(0).GetComponent<MeshRenderer>();

		_WorldController = FindObjectOfType<WorldController>();	
		

		// Both layers start at index 12 of _ColorOfDayCloud, so that array needs at least 13
		// entries.
		_MeshRenderer.materials[0].SetColor("_Color", _WorldController._ColorOfDayCloud[12]);
		
		_MeshRenderer2.materials[0].SetColor("_Color", _WorldController._ColorOfDayCloud[12]);
		}

    	void  Update()
		{
		
		if(_UnGame)
		{
		UnGameUpd();
		return;
		}
		
	 		
	Offset+=_WorldController._Wind*Time.deltaTime* _ReduxeSpeed;
	
		// Each component is pulled back by one when it passes ±1, keeping the offset within -1..1.
		if(Offset.x>1)
		{
		Offset.x--;
		}
		
		if(Offset.x<-1)
		{
		Offset.x++;
		}	   
			
		if(Offset.y>1)
		{
		Offset.y--;
		}
		
		if(Offset.y<-1)
		{
		Offset.y++;
		}	   
		
		// Renderer.materials returns instanced copies, so these changes affect only this renderer.
		_MeshRenderer.materials[0].SetTextureOffset("_Main", Offset);
		
		_MeshRenderer2.materials[0].SetTextureOffset("_Main", Offset);
		
		// Below 1 the first layer fades in and the second out; otherwise the reverse. At 0.1 per
		// second a full fade from 1 to 0 takes 10 seconds.
		if(_WorldController.WeatherSet<1)
		{
		alpha = Mathf.MoveTowards(alpha, _Alpha , Time.deltaTime*0.1f);
		
		alpha2 = Mathf.MoveTowards(alpha2, 0 , Time.deltaTime*0.1f);
		}
		
		else
		{
		alpha = Mathf.MoveTowards(alpha, 0 , Time.deltaTime*0.1f);
		
		alpha2 = Mathf.MoveTowards(alpha2, _Alpha , Time.deltaTime*0.1f);		
		}
		
		 _MeshRenderer.materials[0].SetFloat("_Alpha", alpha);

		_MeshRenderer2.materials[0].SetFloat("_Alpha",alpha2);
		
		// Below 2 the target comes from _ColorOfDayCloud, otherwise from _ColorOfPizdecCloud. Both
		// are indexed by Hour, so each needs an entry for every hour value.
		if(_WorldController.WeatherSet<2)
		{
		
        _MeshRenderer.materials[0].SetColor("_Color",
		Color.Lerp(_MeshRenderer.materials[0].GetColor("_Color")
		, _WorldController._ColorOfDayCloud[_WorldController.Hour]
		, Time.deltaTime*0.1f));
		
		_MeshRenderer2.materials[0].SetColor("_Color",
		_MeshRenderer.materials[0].GetColor("_Color"));
		}
		
		else
		{
        _MeshRenderer.materials[0].SetColor("_Color",
		Color.Lerp(_MeshRenderer.materials[0].GetColor("_Color")
		, _WorldController._ColorOfPizdecCloud[_WorldController.Hour]
		, Time.deltaTime*0.1f));
		
		_MeshRenderer2.materials[0].SetColor("_Color",
		_MeshRenderer.materials[0].GetColor("_Color"));		
		}
		}
		
		void UnGameUpd()
		{
		// The drift is 0.005 per second on both axes, but only x is wrapped here.
		Offset+=Vector2.one*Time.deltaTime*0.005f;
		
		if(Offset.x>1)
		{
		Offset.x--;
		}
		
		if(Offset.x<-1)
		{
		Offset.x++;
		}	   

		
		_MeshRenderer.materials[0].SetTextureOffset("_Main", Offset);	
		}
		}
