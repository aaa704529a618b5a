/*
 * Stores the key bindings, mouse sensitivity and Y inversion in static fields that other code can
 * read, loads them from PlayerPrefs with built-in defaults, and runs the screen that rebinds them.
 * Start loads the values first and then wires each binding button to ClickButton with its field
 * and PlayerPrefs key. A click puts the component in edit mode; OnGUI then takes the next key,
 * shift press or mouse-button press, shows it on the button, saves it and reloads every binding.
 * Update only records shift presses for OnGUI, and CursorUpdate applies _Cursor to the system
 * cursor.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ControllSettings : MonoBehaviour {

    /// <summary>
    /// Shown while a binding waits for input and hidden otherwise; OnGUI keeps it in step with
    /// _Edit.
    /// </summary>
    public GameObject Info_KeyDown;

    public static KeyCode _Jump;
    public Button _JumpB;

    public static KeyCode _Crouch;
    public Button _CrouchB;

    public static KeyCode _Run;
    public Button _RunB;

    public static KeyCode _Use;
    public Button _UseB;

    public static KeyCode _Inventory;
    public Button _InventoryB;

    public static KeyCode _ActionMenu;
    public Button _ActionMenuB;

    public static float _Sensitivity;
    public Slider _SensitivityS;

    /// <summary>
    /// Stored as 1 when the toggle is off and -1 when it is on.
    /// </summary>
    public static int _InverseY;
    public Toggle _InverseYt;
    /// Movement
    public static KeyCode _MoveLeft;
    public Button _MoveLeftB;
    public static KeyCode _MoveRight;
    public Button _MoveRightB;
    public static KeyCode _MoveForward;
    public Button _MoveForwardB;
    public static KeyCode _MoveBack;
    public Button _MoveBackB;

    public static KeyCode _FastItem1;
    public Button _FastItem1B;
    public static KeyCode _FastItem2;
    public Button _FastItem2B;

    public static KeyCode _ItemReload;
    public Button _ItemReloadB;

    /// <summary>
    /// True from a binding button's click until OnGUI stores the next input; while it is true,
    /// further binding clicks are ignored.
    /// </summary>
    public bool _Edit;
    public KeyCode _eventKC;
    /// <summary>
    /// Set by Update on a shift key-down and cleared at the end of every OnGUI call, so one press
    /// is taken once.
    /// </summary>
    bool LShift, RShift;

    public static bool _Cursor;
    /// <summary>
    /// True shows the cursor and frees it; false hides it and locks it to the centre of the window.
    /// </summary>
    public static void CursorUpdate()
    {
        if (_Cursor)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    void Start()
    {
        // The statics must be loaded first, because LoadButtons writes their current values into
        // the button labels, the slider and the toggle.
        LoadControll();
        LoadButtons();
    }

    /// <summary>
    /// The binding being edited: the button to relabel, a copy of its key taken at the click, and
    /// the PlayerPrefs key to save under.
    /// </summary>
    Button _SelectedButtonREF;
    KeyCode _SelectedKeyKodeREF;
    string _SelectedPPkey;

    void LoadButtons()
    {
        // Each button passes its own field and PlayerPrefs key to ClickButton; the label shows the
        // key's enum name, for example Space or Alpha1.
        _JumpB.onClick.AddListener(delegate { ClickButton(ref _JumpB, ref _Jump, "CJump"); });
        _JumpB.GetComponentInChildren<Text>().text = _Jump.ToString();
        _CrouchB.onClick.AddListener(delegate { ClickButton(ref _CrouchB, ref _Crouch, "CCrouch"); });
        _CrouchB.GetComponentInChildren<Text>().text = _Crouch.ToString();
        _RunB.onClick.AddListener(delegate { ClickButton(ref _RunB, ref _Run, "CRun"); });
        _RunB.GetComponentInChildren<Text>().text = _Run.ToString();
        _UseB.onClick.AddListener(delegate { ClickButton(ref _UseB, ref _Use, "CUse"); });
        _UseB.GetComponentInChildren<Text>().text = _Use.ToString();
        _InventoryB.onClick.AddListener(delegate { ClickButton(ref _InventoryB, ref _Inventory, "CInventory"); });
        _InventoryB.GetComponentInChildren<Text>().text = _Inventory.ToString();
        _ActionMenuB.onClick.AddListener(delegate { ClickButton(ref _ActionMenuB, ref _ActionMenu, "CActionMenu"); });
        _ActionMenuB.GetComponentInChildren<Text>().text = _ActionMenu.ToString();

        _MoveLeftB.onClick.AddListener(delegate { ClickButton(ref _MoveLeftB, ref _MoveLeft, "CMoveLeft"); });
        _MoveLeftB.GetComponentInChildren<Text>().text = _MoveLeft.ToString();
        _MoveRightB.onClick.AddListener(delegate { ClickButton(ref _MoveRightB, ref _MoveRight, "CMoveRight"); });
        _MoveRightB.GetComponentInChildren<Text>().text = _MoveRight.ToString();
        _MoveForwardB.onClick.AddListener(delegate { ClickButton(ref _MoveForwardB, ref _MoveForward, "CMoveForward"); });
        _MoveForwardB.GetComponentInChildren<Text>().text = _MoveForward.ToString();
        _MoveBackB.onClick.AddListener(delegate { ClickButton(ref _MoveBackB, ref _MoveBack, "CMoveBack"); });
        _MoveBackB.GetComponentInChildren<Text>().text = _MoveBack.ToString();

        _FastItem1B.onClick.AddListener(delegate { ClickButton(ref _FastItem1B, ref _FastItem1, "CFastItem1"); });
        _FastItem1B.GetComponentInChildren<Text>().text = _FastItem1.ToString();
        _FastItem2B.onClick.AddListener(delegate { ClickButton(ref _FastItem2B, ref _FastItem2, "CFastItem2"); });
        _FastItem2B.GetComponentInChildren<Text>().text = _FastItem2.ToString();

        _ItemReloadB.onClick.AddListener(delegate { ClickButton(ref _ItemReloadB, ref _ItemReload, "CItemReload"); });
        _ItemReloadB.GetComponentInChildren<Text>().text = _ItemReload.ToString();


        // The listener is added before the value is set, so if this assignment changes the slider,
        // ChangeSensitivity runs and saves the value again.
        _SensitivityS.onValueChanged.AddListener(ChangeSensitivity);
        _SensitivityS.value = _Sensitivity;

        _InverseYt.onValueChanged.AddListener(ChangeInverseY);
        // -1 turns the toggle on; 1 and any number outside -1 to 1 turn it off, and 0 leaves the
        // toggle as it is.
        if (_InverseY == -1)
            _InverseYt.isOn = true;
        if (_InverseY == 1)
            _InverseYt.isOn = false;
        if (_InverseY < -1 || _InverseY > 1)
            _InverseYt.isOn = false;
    }

    /// <summary>
    /// Each binding is stored as the KeyCode's int value; a missing key falls back to the same
    /// defaults that DefaultControll sets.
    /// </summary>
    public static void LoadControll()
    {
        _Jump = (KeyCode)PlayerPrefs.GetInt("CJump", (int)KeyCode.Space);
        _Crouch = (KeyCode)PlayerPrefs.GetInt("CCrouch", (int)KeyCode.LeftControl);
        _Run = (KeyCode)PlayerPrefs.GetInt("CRun", (int)KeyCode.LeftShift);
        _Use = (KeyCode)PlayerPrefs.GetInt("CUse", (int)KeyCode.E);
        _Inventory = (KeyCode)PlayerPrefs.GetInt("CInventory", (int)KeyCode.Tab);
        _ActionMenu = (KeyCode)PlayerPrefs.GetInt("CActionMenu", (int)KeyCode.Q);
        _Sensitivity = PlayerPrefs.GetFloat("CSensitivity", 1);
        _InverseY = PlayerPrefs.GetInt("CInverseY", 1);

        _MoveLeft = (KeyCode)PlayerPrefs.GetInt("CMoveLeft", (int)KeyCode.A);
        _MoveRight = (KeyCode)PlayerPrefs.GetInt("CMoveRight", (int)KeyCode.D);
        _MoveForward = (KeyCode)PlayerPrefs.GetInt("CMoveForward", (int)KeyCode.W);
        _MoveBack = (KeyCode)PlayerPrefs.GetInt("CMoveBack", (int)KeyCode.S);

        _FastItem1 = (KeyCode)PlayerPrefs.GetInt("CFastItem1", (int)KeyCode.Alpha1);
        _FastItem2 = (KeyCode)PlayerPrefs.GetInt("CFastItem2", (int)KeyCode.Alpha2);

        _ItemReload = (KeyCode)PlayerPrefs.GetInt("CItemReload", (int)KeyCode.R);
    }
    /// <summary>
    /// Sets the defaults in memory only; nothing is written to PlayerPrefs, so a later LoadControll
    /// brings back the saved bindings.
    /// </summary>
    public static void DefaultControll()
    {
        _Jump = KeyCode.Space;
        _Crouch = KeyCode.LeftControl;
        _Run = KeyCode.LeftShift;
        _Use = KeyCode.E;
        _Inventory = KeyCode.Tab;
        _ActionMenu = KeyCode.Q;
        _Sensitivity = 1;
        _InverseY = 1;

        _MoveLeft = KeyCode.A;
        _MoveRight = KeyCode.D;
        _MoveForward = KeyCode.W;
        _MoveBack = KeyCode.S;

        _FastItem1 = KeyCode.Alpha1;
        _FastItem2 = KeyCode.Alpha2;

        _ItemReload = KeyCode.R;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            LShift = true;
        }

        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            RShift = true;
        }
    }

    void OnGUI()
    {
        // Entering edit mode first shows the prompt and returns, so the GUI event of that call is
        // not taken as the new binding.
        if (_Edit && !Info_KeyDown.activeSelf)
        {
            Info_KeyDown.SetActive(true);
            return;
        }else if (!_Edit && Info_KeyDown.activeSelf)
            Info_KeyDown.SetActive(false);

        // A key event gives its keyCode, but one that carries only a character has keyCode None
        // and is skipped. A shift flag from Update overrides the event, and right shift wins if
        // both flags are set.
        if (Event.current.isKey || LShift || RShift)
        {
            _eventKC = Event.current.keyCode;

            if (LShift)
                _eventKC = KeyCode.LeftShift;
            if (RShift)
                _eventKC = KeyCode.RightShift;
        }
        else {
            _eventKC = KeyCode.None;
        }

        if (Event.current.type == EventType.MouseDown)
        {
            // Only a button going down is taken, not the release of the click that started the
            // rebinding. Mouse buttons map onto KeyCode.Mouse0 (323) and up. For example the right
            // button, 1, becomes Mouse1 (324).
            _eventKC = KeyCode.Mouse0 + Event.current.button;
        }

        // Captures only while editing, with a real key and a chosen button. The new key goes to
        // the label and to PlayerPrefs, and LoadControll then reloads every static, so the binding
        // that ClickButton set to None takes the saved value.
        if (_Edit && _eventKC != KeyCode.None && _SelectedButtonREF != null)
        {
            _SelectedKeyKodeREF = _eventKC;
            _SelectedButtonREF.GetComponentInChildren<Text>().text = _SelectedKeyKodeREF.ToString();
            PlayerPrefs.SetInt(_SelectedPPkey, (int)_eventKC);
            _eventKC = KeyCode.None;
            _Edit = false;

            LoadControll();
        }

        LShift = false;
        RShift = false;
    }

    public void ClickButton(ref Button button, ref KeyCode val, string PPkey)
    {
        // A second binding click while one is still pending is ignored, so only one binding is
        // edited at a time.
        if (_Edit)
            return;

        _Edit = true;

        // Through the ref this clears the static binding itself, so the action has no key until a
        // new one is saved and reloaded; meanwhile the button shows None.
        val = KeyCode.None;
        _SelectedButtonREF = button;
        _SelectedKeyKodeREF = val;
        _SelectedButtonREF.GetComponentInChildren<Text>().text = _SelectedKeyKodeREF.ToString();
        _SelectedPPkey = PPkey;
    }

    public void ChangeSensitivity(float value)
    {
        // Takes effect at once through the static field and is saved under CSensitivity.
        _Sensitivity = value;
        PlayerPrefs.SetFloat("CSensitivity", value);
    }

    public void ChangeInverseY(bool v)
    {
        // The toggle on gives -1 and off gives 1, saved under CInverseY.
        if (!v)
            _InverseY = 1;
        else if(v == true)
                _InverseY = -1;
        else
            _InverseY = 1;

        PlayerPrefs.SetInt("CInverseY", _InverseY);
    }
}
