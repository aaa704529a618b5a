/*
 * Manages the player's item grids, a second grid panel, two fast-use slots and the slide-in
 * animation of their screens. The Add methods turn a world object into a UI item: they spawn a
 * copy of the item prefab under a free cell, copy the ObjectItem data onto it, and park the world
 * object under a hub transform. Each UI item keeps its world object in LinkOnObject and the cells
 * it covers in _BlocketSlots, so the Drop methods can free exactly those cells and restore or
 * destroy the object. Update reads _PlayerInventoryOpen and palatka each frame and eases both
 * screens and the stats image toward their open or closed layout.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class InventoryMain : MonoBehaviour , IBeginDragHandler , IDragHandler , IEndDragHandler {                                                                                 
	public static GameObject SelectedItem;
	public InventoryItemDD _ItemDD;
	public GameObject _ItemInfoWind;
	public GameObject _InventoryItem;
	public Transform _InventoryHubPlayer;
	public Transform _InventoryHubPalatka;		                                                                                
	/// <summary>
	/// Only indices 0 and 1 are used by AddToFastSlot and by the key labels in Show, so the list
	/// needs at least two cells.
	/// </summary>
	public List<InventoryCell> _FastUseSlots;
	public GameObject _FastUseGrid;
	public Text[] _FastUseSlotsKeyInfo;

	/// <summary>
	/// Filled in Start from the children of _PlayerGridL; AddToInventoryPlayer treats each of the
	/// two player lists as one block of four cells.
	/// </summary>
	public List<InventoryCell> _PlayerSlotsL;
	public GameObject _PlayerGridL;
    public List<InventoryCell> _PlayerSlotsR;
    public GameObject _PlayerGridR;
    /// <summary>
    /// The 2x2 search in AddToInventoryPalatka reads this list as rows of four, so i + 4 must be
    /// the cell below i.
    /// </summary>
    public List<InventoryCell> _PalatkaSlots;
	public GameObject _PalatkaGrid;

	public RectTransform _PlayerInventory;
	/// <summary>
	/// Read by Update every frame to decide between Show and Hide, and forced to false while the
	/// player sleeps or faints.
	/// </summary>
	public bool _PlayerInventoryOpen;
	public RectTransform _InventoryPalatka;
	private bool _InventoryPalatkaOpen;

	public Image _Pstats;

	public Text img_ScrollUp;
	public Text img_ScrollDown;

	public ScrollRect _PalatkaScrollRect;
	public Player _Player;
	public bool _InventoryShowed;

	//анимация
	private float _PlayerInventoryPosX = 250;
	private float _InventoryPalatkaPosX = -250;
	/// <summary>
	/// Stats image position in the open layout (max) and the closed layout (min), applied by Update
	/// along with the anchors and scale.
	/// </summary>
	private Vector3 _PstatsMaxPos = new Vector3( 400 , -425 , 0 );
	private Vector3 _PstatsMinPos = new Vector3( 190 , 45 , 0 );

	/// <summary>
	/// When true and the inventory is open, Update slides the second panel in; otherwise it slides
	/// out.
	/// </summary>
	public bool palatka;
	/// <summary>
	/// Fixed y of the second panel's anchored position in Show2 and Hide2.
	/// </summary>
	public int ipY = 270;
	public void OnBeginDrag(PointerEventData eventData)
	{
		if( eventData.selectedObject != null ) {
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
	
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		
	}
	
	public RectTransform _PlayerScreen;
	public RectTransform _PalatkaScreen;

	/// <summary>
	/// Hides the up arrow when the content is near the top (y below 5) and the down arrow when it
	/// is scrolled past 450, fading over 0.5 s with time scale ignored. For example y = 200 shows
	/// both arrows.
	/// </summary>
	void ScrollUpDownInfoUPD(){
		if(_PalatkaScrollRect.content.anchoredPosition.y < 5){
			img_ScrollUp.CrossFadeAlpha(0f , 0.5f , true);
		}else{
			img_ScrollUp.CrossFadeAlpha(1 , 0.5f , true);
		}

		if(_PalatkaScrollRect.content.anchoredPosition.y > 450){
			img_ScrollDown.CrossFadeAlpha(0f , 0.5f , true);
		}else{
			img_ScrollDown.CrossFadeAlpha(1 , 0.5f , true);
		}
	}
	/// <summary>
	/// Builds the slot lists from the grid children in hierarchy order and places both screens at
	/// their hidden targets, so the first Update does not slide them out.
	/// </summary>
	void Start(){
		_PalatkaScrollRect.content.anchoredPosition = Vector2.zero;
		// The list is appended to, not cleared, so entries already assigned in the inspector stay
		// in front of the found cells.
		for(int i = 0 ; i < _PlayerGridL.GetComponentsInChildren<InventoryCell>().Length ; i++) {
			_PlayerSlotsL.Add(_PlayerGridL.GetComponentsInChildren<InventoryCell>()[i]);
		}
        
		for(int i = 0 ; i < _PlayerGridR.GetComponentsInChildren<InventoryCell>().Length ; i++) {
			_PlayerSlotsR.Add(_PlayerGridR.GetComponentsInChildren<InventoryCell>()[i]);
		}

		for(int i = 0 ; i < _PalatkaGrid.GetComponentsInChildren<InventoryCell>().Length ; i++) {
			_PalatkaSlots.Add(_PalatkaGrid.GetComponentsInChildren<InventoryCell>()[i]);
		}
		_Player = FindObjectOfType<Player>();
		_PlayerScreen.gameObject.SetActive( true );
		_PalatkaScreen.gameObject.SetActive( true );
		// These equal the targets of Hide (-1200) and Hide2 (250), so both screens start
		// off-screen.
		_PlayerInventoryPosX = -1200;
		_InventoryPalatkaPosX = 250;
	}

	/// <summary>
	/// Places a size-1 item in the first free left cell, else the first free right cell; places a
	/// size-4 item only when a whole side is free. Any other size, or no room, returns false with
	/// nothing changed.
	/// </summary>
	public bool AddToInventoryPlayer ( GameObject itemObj ){
		int sz = itemObj.GetComponent<ObjectItem>().Size;
		if( sz == 1 ) {

			for(int i = 0 ; i < _PlayerSlotsL.Count ; i++) {
				if( _PlayerSlotsL[i].isFree  ) {
	
					// The UI item is spawned under the cell with local values kept, then filled
					// from the world object's ObjectItem; ItemUpdate is called only after all
					// fields are set.
					GameObject newitem = Instantiate( _InventoryItem , _PlayerSlotsL[i].transform , false );
					newitem.GetComponent<InventoryItem>().VisibleNameKey = itemObj.GetComponent<ObjectItem>().VisibleNameKey;
					newitem.GetComponent<InventoryItem>().Name = itemObj.GetComponent<ObjectItem>().Name;
					newitem.GetComponent<InventoryItem>().Size = itemObj.GetComponent<ObjectItem>().Size;
					newitem.GetComponent<InventoryItem>().Icon = itemObj.GetComponent<ObjectItem>().Icon;
					// Usable is taken from the Eat flag of the world object.
					newitem.GetComponent<InventoryItem>().id = 0;
					newitem.GetComponent<InventoryItem>().LinkOnObject = itemObj;
					newitem.GetComponent<InventoryItem>().Device = itemObj.GetComponent<ObjectItem>().Device;
					newitem.GetComponent<InventoryItem>().UsableInHand = itemObj.GetComponent<ObjectItem>().UsableInHand;
					newitem.GetComponent<InventoryItem>().Usable = itemObj.GetComponent<ObjectItem>().Eat;
					// The world object is frozen if it has a Rigidbody, moved to the player hub
					// and parented there; it stays alive and is brought back by DropInventory.
					if( itemObj.GetComponent<Rigidbody>() ) itemObj.GetComponent<Rigidbody>().isKinematic = true;
					itemObj.transform.position = _InventoryHubPlayer.position;
					itemObj.transform.SetParent( _InventoryHubPlayer );
					newitem.GetComponent<InventoryItem>().ItemUpdate();

					// _BlocketSlots records the occupied cell so DropInventory can mark it free
					// again.
					newitem.GetComponent<InventoryItem>()._BlocketSlots.Add( _PlayerSlotsL[i] );
					_PlayerSlotsL[i].isFree = false;
					return true;
				}
			}
            for (int i = 0; i < _PlayerSlotsR.Count; i++)
            {
                if (_PlayerSlotsR[i].isFree)
                {

                    GameObject newitem = Instantiate(_InventoryItem, _PlayerSlotsR[i].transform, false);
                    newitem.GetComponent<InventoryItem>().VisibleNameKey = itemObj.GetComponent<ObjectItem>().VisibleNameKey;
                    newitem.GetComponent<InventoryItem>().Name = itemObj.GetComponent<ObjectItem>().Name;
                    newitem.GetComponent<InventoryItem>().Size = itemObj.GetComponent<ObjectItem>().Size;
                    newitem.GetComponent<InventoryItem>().Icon = itemObj.GetComponent<ObjectItem>().Icon;
                    newitem.GetComponent<InventoryItem>().id = 0;
                    newitem.GetComponent<InventoryItem>().LinkOnObject = itemObj;
                    newitem.GetComponent<InventoryItem>().Device = itemObj.GetComponent<ObjectItem>().Device;
                    newitem.GetComponent<InventoryItem>().UsableInHand = itemObj.GetComponent<ObjectItem>().UsableInHand;
                    newitem.GetComponent<InventoryItem>().Usable = itemObj.GetComponent<ObjectItem>().Eat;
                    if (itemObj.GetComponent<Rigidbody>()) itemObj.GetComponent<Rigidbody>().isKinematic = true;
                    itemObj.transform.position = _InventoryHubPlayer.position;
                    itemObj.transform.SetParent(_InventoryHubPlayer);
                    newitem.GetComponent<InventoryItem>().ItemUpdate();

                    newitem.GetComponent<InventoryItem>()._BlocketSlots.Add(_PlayerSlotsR[i]);
                    _PlayerSlotsR[i].isFree = false;
                    return true;
                }
            }


        }  else if ( sz == 4 ){
			// Counts free cells on the whole left side; the item goes there only if exactly four
			// are free, and then every cell in the list is marked taken.
			int frees = 0;
			for(int i = 0 ; i < _PlayerSlotsL.Count ; i++) {
				if( _PlayerSlotsL[i].isFree  ){
					frees++;
				}
			}
			if( frees == 4 ){
				// The item is parented to cell 3, shifted by (-55, 55) and doubled in scale to
				// span the block; its first child is scaled by 0.5 so its net scale stays 1.
				GameObject newitem = Instantiate( _InventoryItem , _PlayerSlotsL[3].transform , false );
				newitem.GetComponent<InventoryItem>().VisibleNameKey = itemObj.GetComponent<ObjectItem>().VisibleNameKey;
				newitem.GetComponent<InventoryItem>().Name = itemObj.GetComponent<ObjectItem>().Name;
				newitem.GetComponent<InventoryItem>().Size = itemObj.GetComponent<ObjectItem>().Size;
				newitem.GetComponent<InventoryItem>().Icon = itemObj.GetComponent<ObjectItem>().Icon;
				newitem.GetComponent<InventoryItem>().id = 0;
				newitem.GetComponent<InventoryItem>().LinkOnObject = itemObj;
				newitem.GetComponent<InventoryItem>().Device = itemObj.GetComponent<ObjectItem>().Device;
				newitem.GetComponent<RectTransform>().anchoredPosition = new Vector2( - 55 , 55 );
				newitem.GetComponent<RectTransform>().localScale = Vector2.one * 2;
				newitem.transform.GetChild(0).GetComponent<RectTransform>().localScale = Vector2.one * 0.5f;
				newitem.GetComponent<InventoryItem>().UsableInHand = itemObj.GetComponent<ObjectItem>().UsableInHand;
				newitem.GetComponent<InventoryItem>().Usable = itemObj.GetComponent<ObjectItem>().Eat;
				if( itemObj.GetComponent<Rigidbody>() ) itemObj.GetComponent<Rigidbody>().isKinematic = true;
				itemObj.transform.position = _InventoryHubPlayer.position;
				itemObj.transform.SetParent( _InventoryHubPlayer );
				newitem.GetComponent<InventoryItem>().ItemUpdate();

				for(int i = 0 ; i < _PlayerSlotsL.Count ; i++) {
					newitem.GetComponent<InventoryItem>()._BlocketSlots.Add( _PlayerSlotsL[i] );
					_PlayerSlotsL[i].isFree = false;
				}
				return true;
			}

			// Same test on the right side, reached only when the left side did not have four free
			// cells.
			frees = 0;
			for(int i = 0 ; i < _PlayerSlotsR.Count ; i++) {
				if( _PlayerSlotsR[i].isFree  ){
					frees++;
				}
			}
			if( frees == 4 ){
				GameObject newitem = Instantiate( _InventoryItem , _PlayerSlotsR[3].transform , false );
				newitem.GetComponent<InventoryItem>().VisibleNameKey = itemObj.GetComponent<ObjectItem>().VisibleNameKey;
				newitem.GetComponent<InventoryItem>().Name = itemObj.GetComponent<ObjectItem>().Name;
				newitem.GetComponent<InventoryItem>().Size = itemObj.GetComponent<ObjectItem>().Size;
				newitem.GetComponent<InventoryItem>().Icon = itemObj.GetComponent<ObjectItem>().Icon;
				newitem.GetComponent<InventoryItem>().id = 0;
				newitem.GetComponent<InventoryItem>().LinkOnObject = itemObj;
				newitem.GetComponent<InventoryItem>().Device = itemObj.GetComponent<ObjectItem>().Device;
				newitem.GetComponent<RectTransform>().anchoredPosition = new Vector2( - 55 , 55 );
				newitem.GetComponent<RectTransform>().localScale = Vector2.one * 2;
				newitem.transform.GetChild(0).GetComponent<RectTransform>().localScale = Vector2.one * 0.5f;
				newitem.GetComponent<InventoryItem>().UsableInHand = itemObj.GetComponent<ObjectItem>().UsableInHand;
				newitem.GetComponent<InventoryItem>().Usable = itemObj.GetComponent<ObjectItem>().Eat;
				if( itemObj.GetComponent<Rigidbody>() ) itemObj.GetComponent<Rigidbody>().isKinematic = true;
				itemObj.transform.position = _InventoryHubPlayer.position;
				itemObj.transform.SetParent( _InventoryHubPlayer );
				newitem.GetComponent<InventoryItem>().ItemUpdate();
				
				for(int i = 0 ; i < _PlayerSlotsR.Count ; i++) {
					newitem.GetComponent<InventoryItem>()._BlocketSlots.Add( _PlayerSlotsR[i] );
					_PlayerSlotsR[i].isFree = false;
				}
				return true;
			}

		}

		return false;
	} 

	/// <summary>
	/// Uses fast slot 0 if free, else slot 1; returns false when both are taken.
	/// </summary>
	public bool AddToFastSlot ( GameObject itemObj ){
		int fSl = -1;
		if( _FastUseSlots[0].isFree   ) {
			fSl = 0;
		}else if( _FastUseSlots[1].isFree ){
			fSl = 1;
		}

		if( fSl >-1 ){
			GameObject newitem = Instantiate( _InventoryItem , _FastUseSlots[fSl].transform , false );
			newitem.GetComponent<InventoryItem>().VisibleNameKey = itemObj.GetComponent<ObjectItem>().VisibleNameKey;
			newitem.GetComponent<InventoryItem>().Name = itemObj.GetComponent<ObjectItem>().Name;
			newitem.GetComponent<InventoryItem>().Size = itemObj.GetComponent<ObjectItem>().Size;
			newitem.GetComponent<InventoryItem>().Icon = itemObj.GetComponent<ObjectItem>().Icon;
			newitem.GetComponent<InventoryItem>().id = 0;
			newitem.GetComponent<InventoryItem>().LinkOnObject = itemObj;
			newitem.GetComponent<InventoryItem>().Device = itemObj.GetComponent<ObjectItem>().Device;
			newitem.GetComponent<InventoryItem>().UsableInHand = itemObj.GetComponent<ObjectItem>().UsableInHand;
			newitem.GetComponent<InventoryItem>().Usable = itemObj.GetComponent<ObjectItem>().Eat;
			// The fast-slot item is doubled and its first child halved, as for size-4 items, but
			// keeps its anchored position.
			newitem.GetComponent<RectTransform>().localScale = Vector2.one * 2;
			newitem.transform.GetChild(0).GetComponent<RectTransform>().localScale = Vector2.one * 0.5f;

			if( itemObj.GetComponent<Rigidbody>() ) itemObj.GetComponent<Rigidbody>().isKinematic = true;
			itemObj.transform.position = _InventoryHubPlayer.position;
			itemObj.transform.SetParent( _InventoryHubPlayer );
			newitem.GetComponent<InventoryItem>().ItemUpdate();

			newitem.GetComponent<InventoryItem>()._BlocketSlots.Add( _FastUseSlots[fSl] );
			_FastUseSlots[fSl].isFree = false;
			return true;
		}

		return false;
	}
	/// <summary>
	/// Frees every cell the item covered, then either drops the world object one unit in front of
	/// the player or destroys it, and always destroys the UI item.
	/// </summary>
	public void DropInventory( InventoryItem ii , bool deleteitem = false ){
		for(int i = 0 ; i < ii._BlocketSlots.Count ; i++) {
			ii._BlocketSlots[i].isFree = true;
		}
		if( !deleteitem ){
			// The world object is unparented, unfrozen, and its collider is enabled as a solid
			// collider; a Collider component is expected here.
			ii.LinkOnObject.transform.position = FindObjectOfType<Player>().transform.position + FindObjectOfType<Player>().transform.forward;
			ii.LinkOnObject.transform.SetParent( null );
			if( ii.LinkOnObject.GetComponent<Rigidbody>() ) ii.LinkOnObject.GetComponent<Rigidbody>().isKinematic = false;
			ii.LinkOnObject.GetComponent<Collider>().enabled = true;
			ii.LinkOnObject.GetComponent<Collider>().isTrigger = false;
		}else{
			Destroy( ii.LinkOnObject );
		}
		Destroy( ii.gameObject );
	}
	/// <summary>
	/// Frees the item's cells and hands its world object to newparent without touching its physics
	/// or collider, returning it to the caller.
	/// </summary>
	public GameObject DropInventoryToParent( InventoryItem ii , Transform newparent){
		for(int i = 0 ; i < ii._BlocketSlots.Count ; i++) {
			ii._BlocketSlots[i].isFree = true;
		}
		GameObject obj = ii.LinkOnObject;
		// SetParent keeps the world position here, so the object stays at the hub position until
		// the caller moves it.
		ii.LinkOnObject.transform.SetParent( newparent );
		Destroy( ii.gameObject );
		return obj;
	}

	/// <summary>
	/// Same placement as for the player grid but on the second panel. With MoveToHub false the
	/// world object keeps its position and physics and is only reparented under the hub.
	/// </summary>
	public bool AddToInventoryPalatka ( GameObject itemObj , bool MoveToHub = true ){
				int sz = itemObj.GetComponent<ObjectItem>().Size;
				if( sz == 1 ) {
					for(int i = 0 ; i < _PalatkaSlots.Count ; i++) {
						if( _PalatkaSlots[i].isFree  ) {
							GameObject newitem = Instantiate( _InventoryItem , _PalatkaSlots[i].transform , false );
							newitem.GetComponent<InventoryItem>().VisibleNameKey = itemObj.GetComponent<ObjectItem>().VisibleNameKey;
							newitem.GetComponent<InventoryItem>().Name = itemObj.GetComponent<ObjectItem>().Name;
							newitem.GetComponent<InventoryItem>().Size = itemObj.GetComponent<ObjectItem>().Size;
							newitem.GetComponent<InventoryItem>().Icon = itemObj.GetComponent<ObjectItem>().Icon;
							newitem.GetComponent<InventoryItem>().id = 0;
							newitem.GetComponent<InventoryItem>().LinkOnObject = itemObj;
							newitem.GetComponent<InventoryItem>().Device = itemObj.GetComponent<ObjectItem>().Device;
							newitem.GetComponent<InventoryItem>().UsableInHand = itemObj.GetComponent<ObjectItem>().UsableInHand;
							newitem.GetComponent<InventoryItem>().Usable = itemObj.GetComponent<ObjectItem>().Eat;
							newitem.GetComponent<InventoryItem>().ItemUpdate();
							_PalatkaSlots[i].isFree = false;
							newitem.GetComponent<InventoryItem>()._BlocketSlots.Add( _PalatkaSlots[i] );
							if( MoveToHub ){
								if( itemObj.GetComponent<Rigidbody>() ) itemObj.GetComponent<Rigidbody>().isKinematic = true;
								itemObj.transform.position = _InventoryHubPalatka.position;
							}
							itemObj.transform.SetParent( _InventoryHubPalatka );
							return true;
						}
					}
				}  else if ( sz == 4 ){
					int frees = 0;
					// Scans each index i as the top-left cell of a 2x2 block made of i, i + 1, i +
					// 4 and i + 5.
					for(int i = 0 ; i < _PalatkaSlots.Count ; i++) {

						int width = 4;
						int blockWidth = sz/2;
						// rowcheck keeps only the result for the last w, that is, whether i + 1 is
						// in the same row of four as i. For example i = 2 gives rows 0 and 0, so
						// true; i = 3 gives rows 0 and 1, so false.
						int rowstart = Mathf.FloorToInt( i/width );
						bool rowcheck = false;
						for(int w = 0 ; w < blockWidth ; w++) {
							if( rowstart == Mathf.FloorToInt( (i + w)/width ) ){
								rowcheck = true;
							}else{ rowcheck = false; }
						}
						frees = 0;
						// The bound checks skip blocks that would run past the end of the list;
						// frees is reset for every i, so only a fully free block reaches 4.
						if( rowcheck && i < _PalatkaSlots.Count && i + 1 < _PalatkaSlots.Count && i + 4 < _PalatkaSlots.Count && i + 1 + 4 < _PalatkaSlots.Count && _PalatkaSlots[ i ].isFree ){
							frees++;
							if( _PalatkaSlots[ i + 1].isFree  ){
								frees++;
								if( _PalatkaSlots[ i + 4].isFree  ){
									frees++;
									if( _PalatkaSlots[ i + 1 + 4].isFree  ){
										frees++;
									}
								}
							}

						}
						if( frees == 4 ){
							// The block item hangs from its bottom-right cell and is shifted by
							// (-55, 55) to cover all four cells.
							GameObject newitem = Instantiate( _InventoryItem , _PalatkaSlots[ i + 1 + 4 ].transform , false );
							newitem.GetComponent<InventoryItem>().VisibleNameKey = itemObj.GetComponent<ObjectItem>().VisibleNameKey;
							newitem.GetComponent<InventoryItem>().Name = itemObj.GetComponent<ObjectItem>().Name;
							newitem.GetComponent<InventoryItem>().Size = itemObj.GetComponent<ObjectItem>().Size;
							newitem.GetComponent<InventoryItem>().Icon = itemObj.GetComponent<ObjectItem>().Icon;
							newitem.GetComponent<InventoryItem>().id = 0;
							newitem.GetComponent<InventoryItem>().LinkOnObject = itemObj;
							newitem.GetComponent<InventoryItem>().Device = itemObj.GetComponent<ObjectItem>().Device;
							newitem.GetComponent<RectTransform>().anchoredPosition = new Vector2( - 55 , 55 );
							newitem.GetComponent<RectTransform>().localScale = Vector2.one * 2;
							newitem.transform.GetChild(0).GetComponent<RectTransform>().localScale = Vector2.one * 0.5f;
							newitem.GetComponent<InventoryItem>().UsableInHand = itemObj.GetComponent<ObjectItem>().UsableInHand;
							newitem.GetComponent<InventoryItem>().Usable = itemObj.GetComponent<ObjectItem>().Eat;
							newitem.GetComponent<InventoryItem>().ItemUpdate();
							if( MoveToHub ){
								if( itemObj.GetComponent<Rigidbody>() ) itemObj.GetComponent<Rigidbody>().isKinematic = true;
								itemObj.transform.position = _InventoryHubPalatka.position;
							}
							itemObj.transform.SetParent( _InventoryHubPalatka );

							// All four cells are marked taken and recorded, so DropInventory frees
							// the whole block.
							_PalatkaSlots[ i ].isFree = false;
							newitem.GetComponent<InventoryItem>()._BlocketSlots.Add( _PalatkaSlots[ i ] );
							_PalatkaSlots[ i + 1 ].isFree = false;
							newitem.GetComponent<InventoryItem>()._BlocketSlots.Add( _PalatkaSlots[ i + 1 ] );
							_PalatkaSlots[ i + 4 ].isFree = false;
							newitem.GetComponent<InventoryItem>()._BlocketSlots.Add( _PalatkaSlots[ i + 4 ] );
							_PalatkaSlots[ i + 1 + 4 ].isFree = false;
							newitem.GetComponent<InventoryItem>()._BlocketSlots.Add( _PalatkaSlots[ i + 1 + 4 ] );
							return true;
						}
					}

				}
		
		return false;
	} 
	/// <summary>
	/// Searches only the left player grid and returns the first item whose Name matches, or null.
	/// </summary>
	GameObject FindInPlayerInventory( string Name){
		InventoryItem[] R = _PlayerGridL.transform.GetComponentsInChildren<InventoryItem>();
		for(int i = 0 ; i < R.Length ; i++) {
			if( R[i].Name == Name ) return R[i].gameObject;
		}
		return null;
	}

	/// <summary>
	/// Collects every matching item under the player inventory screen and the second grid; returns
	/// null instead of an empty list when nothing matches.
	/// </summary>
	public List<InventoryItem> FindInInventory( string Name){
		InventoryItem[] R = _PlayerInventory.transform.GetComponentsInChildren<InventoryItem>();
		List<InventoryItem> L = new List<InventoryItem>();
		for(int i = 0 ; i < R.Length ; i++) {
			if( R[i].Name == Name ) L.Add( R[i] );
		}
		R = _PalatkaGrid.transform.GetComponentsInChildren<InventoryItem>();
		for(int i = 0 ; i < R.Length ; i++) {
			if( R[i].Name == Name ) L.Add( R[i] );
		}
		if( L.Count >0 ){
			return L;
		}
		return null;
	}


	void Update () {
			// Sleeping or fainting closes the inventory on the same frame, before the open check
			// below.
			if(_Player._IsSleep || _Player._IsFaint){
				_PlayerInventoryOpen = false;
			}

		if(_PlayerInventoryOpen ){
			_InventoryShowed = true;
			Show();
			if( palatka ){
				Show2();
			}else{
				Hide2();
			}
			// The stats image's anchor y serves as the layout flag: 0.5 in the open layout, 0 in
			// the closed one, so each layout is applied once per change.
			if( _Pstats.rectTransform.anchorMax.y < 0.2f  ){
				_Pstats.rectTransform.anchorMax =  new Vector2( 0f , 0.5f );
				_Pstats.rectTransform.anchorMin =  new Vector2( 0f , 0.5f );
				_Pstats.rectTransform.localScale = Vector3.one;
				_Pstats.rectTransform.anchoredPosition = _PstatsMaxPos;
			}

		}else{
			_InventoryShowed  = false;
			Hide();
			Hide2();
			if( _Pstats.rectTransform.anchorMax.y >0   ){
				_Pstats.rectTransform.anchorMax =  new Vector2( 0 , 0 );
				_Pstats.rectTransform.anchorMin =  new Vector2( 0 , 0 );
				_Pstats.rectTransform.localScale = Vector3.one/2;
				_Pstats.rectTransform.anchoredPosition = _PstatsMinPos;
				
			}

			// The item info window is closed whenever the inventory is closed.
			if( _ItemInfoWind.activeSelf ){
				_ItemInfoWind.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Moves the player screen toward x = 250 at 4000 units per unscaled second, so it still moves
	/// when time is paused; from -1200 that takes about 0.36 s. The fast-slot labels are refreshed
	/// from the current key settings each frame.
	/// </summary>
	void Show(){
		_PlayerInventoryPosX  = Mathf.MoveTowards( _PlayerInventoryPosX , 250 , Time.unscaledDeltaTime * 4000);
		_PlayerScreen.anchoredPosition = new Vector2( _PlayerInventoryPosX , 170 );

		_FastUseSlotsKeyInfo[0].text= ControllSettings._FastItem1.ToString();
		_FastUseSlotsKeyInfo[1].text= ControllSettings._FastItem2.ToString();
	}
	/// <summary>
	/// Moves the second panel toward x = -250 at 1000 units per unscaled second; from 250 that is
	/// 500 units, about 0.5 s.
	/// </summary>
	void Show2(){
		_InventoryPalatkaPosX  = Mathf.MoveTowards( _InventoryPalatkaPosX , -250 , Time.unscaledDeltaTime * 1000);
		_PalatkaScreen.anchoredPosition = new Vector2( _InventoryPalatkaPosX , ipY );
		ScrollUpDownInfoUPD();
	}
	void Hide(){
		_PlayerInventoryPosX  = Mathf.MoveTowards( _PlayerInventoryPosX , -1200 , Time.unscaledDeltaTime * 4000);
		_PlayerScreen.anchoredPosition = new Vector2( _PlayerInventoryPosX , 170 );
	}
	void Hide2(){
		_InventoryPalatkaPosX  = Mathf.MoveTowards( _InventoryPalatkaPosX , 250 , Time.unscaledDeltaTime * 1000);
		_PalatkaScreen.anchoredPosition = new Vector2( _InventoryPalatkaPosX , ipY );
	}

	/// <summary>
	/// Distinct objects passed to GasbagCheck; AchievementManager is called with its argument
	/// whenever a call leaves exactly ten entries, and calls stop changing the list once it holds
	/// more than ten.
	/// </summary>
	private List<GameObject> _go_gas_list = new List<GameObject>();

	public void GasbagCheck (GameObject go_gas)
	{
		if (this._go_gas_list != null)
		{
			if (this._go_gas_list.Count > 10)
			{
				return;
			}
			// An object already in the list is not added again, so repeated calls for it do not
			// raise the count.
			if (this._go_gas_list.IndexOf(go_gas) < 0)
			{
				this._go_gas_list.Add(go_gas);
			}
			if (this._go_gas_list.Count == 10)
			{
				this._Player._SC.AchievementManager("ACHIEVEMENT_3");
			}
		}
	}
}
