/*
 * Models a fish item with raw, cooking and cooked looks. CookingAdd raises progress from 0 to 100
 * and swaps the mesh from mat1 to mat2, whose _fired value follows progress, and then to mat3.
 * SetState picks the material, info text and icon for four states, and Update eases blend shape 0
 * toward the target given to SetShape. Awake must fill _Infos before Start or SetState reads it.
 */
using UnityEngine;

public class FishItem : MonoBehaviour, IItemInfo {
    public string _FishInfo = string.Empty;
    public Sprite[] _Icons;
    int _State = 0;
    string[] _Infos = null;
    public SkinnedMeshRenderer _SMR;
    float _shape = 0;
    float _shapeTarget = 0;
    float _shapeSpeed = 1f;
    float CookingWeight = 0;
    bool CookingStarted = false;
    bool _CookingEnd = false;
    public Material mat1;
    public Material mat2;
    public Material mat3;

    string IItemInfo.GetInfo()
    {
        return _FishInfo;
    }

    void IItemInfo.SetInfo(string info)
    {
        _FishInfo = info;
    }

    void Awake() {
        // Entry order matches SetState: 0 is raw, 1 and 3 carry the FishP text, and 2 and 3 carry
        // the FishF text.
        _Infos = new string[]{ loc_settext.GetText("RawF"), "("+ loc_settext.GetText("FishP") +")", "(" + loc_settext.GetText("FishF") + ")", "(" + loc_settext.GetText("FishF") + " + " + loc_settext.GetText("FishP") + ")" };
    }

    public void SetShape(float target, float speed)
    {
        _shapeTarget = target;
        _shapeSpeed = speed;
    }

    public float GetCookingWeight()
    {
        return CookingWeight;
    }

    /// <summary>
    /// Returns true once progress reaches 100; after that, calls change nothing. Example: speed 20
    /// with a 0.02 s frame adds 0.4 per call, so about 250 calls finish cooking, and at 50 progress
    /// mat2 gets _fired 0.5. While progress stays at or below 0, the material is not touched.
    /// </summary>
    public bool CookingAdd(float speed)
    {
        if (_CookingEnd == false)
        {
            CookingWeight += Time.deltaTime * speed;
            if (CookingWeight > 0)
            {
                if (CookingStarted == false)
                {
                    CookingStarted = true;
                    mat2.SetFloat("_fired", 0);
                    _SMR.material = mat2;
                }
                if (CookingWeight >= 100)
                {
                    CookingWeight = 100;
                    _CookingEnd = true;
                }
                if (_CookingEnd == false)
                {
                    mat2.SetFloat("_fired", CookingWeight / 100f);
                }
                else
                {
                    // On finishing, mat3 replaces mat2, and mat2's _fired goes back to 0 for the
                    // next time it is applied.
                    _SMR.material = mat3;
                    mat2.SetFloat("_fired", 0);
                }
            }
        }
        return _CookingEnd;
    }

    void Start () {
        if (_SMR == null) {
            return;
        }
        _CookingEnd = false;
        _SMR.SetBlendShapeWeight (0, _shape);
        _FishInfo = _Infos [0];
        _SMR.material = mat1;
    }
	
	// Update is called once per frame
	void Update () {
        if (_SMR == null)
        {
            return;
        }
        // MoveTowards moves at _shapeSpeed weight units per second, so going from 0 to a target of
        // 100 at speed 50 takes two seconds.
        if (_shape != _shapeTarget)
        {
            _shape = Mathf.MoveTowards(_shape, _shapeTarget, _shapeSpeed * Time.deltaTime);
            _SMR.SetBlendShapeWeight(0, _shape);
        }
    }

    public int GetState() {
        return _State;
    }

    /// <summary>
    /// Values outside 0–3 get the raw look, but _State keeps the value passed in. Needs an
    /// ObjectItem on the same object and at least two entries in _Icons.
    /// </summary>
    public void SetState(int state) {
        _State = state;
        switch (_State) 
        {
            case 0:
                _SMR.material = mat1;
                _FishInfo = _Infos[0];
                GetComponent<ObjectItem>().Icon = _Icons[0];
                break;
            case 1:
                _SMR.material = mat1;
                _FishInfo = _Infos[1];
                GetComponent<ObjectItem>().Icon = _Icons[0];
                break;
            case 2:
                _SMR.material = mat3;
                _FishInfo = _Infos[2];
                GetComponent<ObjectItem>().Icon = _Icons[1];
                break;
            case 3:
                _SMR.material = mat3;
                _FishInfo = _Infos[3];
                GetComponent<ObjectItem>().Icon = _Icons[1];
                break;
            default:
                _SMR.material = mat1;
                _FishInfo = _Infos[0];
                GetComponent<ObjectItem>().Icon = _Icons[0];
                break;
        }
    }
}
