/*
 * Pause menu: Show enables the canvas and sets time scale to 0, and Hide restores the time scale,
 * closes settings and disables the canvas. Awake creates the settings window as a child and wires
 * the buttons. Exit opens a confirmation panel that Update animates with unscaled time, so it
 * still moves while the game is paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class InGameMenu : MonoBehaviour
{
    public Button _SettingsButton;
    public GameObject _SettingsWindow;
    SettingsWindow _SettingsW;
    public Button _ExitButton;
    public Button _ContinueButton;
    public bool _IsOpen;
    public RectTransform _ExitWindow;
    public Image _EWBackGround;
    private void Awake()
    {
        _SettingsW = Instantiate(_SettingsWindow, transform, false).GetComponent<SettingsWindow>();
        _SettingsButton.onClick.AddListener(() => ClickSettings());
        _ExitButton.onClick.AddListener(() => ClickExitMenu());
        _ContinueButton.onClick.AddListener(() => Hide());
        _ExitWindow.gameObject.SetActive(false);
        _EWBackGround.color = new Color32(109, 151, 186, 0);
    }
    void ClickSettings()
    {
        _SettingsW.Show();
    }
    public void ClickExit()
    {
        SceneManager.LoadScene("Mainmenu");
    }
    public bool _IsOpen_ExitMenu = false;
    public void ClickExitMenu()
    {

        // Width starts at zero only when the panel opens from closed, so reopening during a close
        // carries on from the current scale.
        if (!_IsOpen_ExitMenu)
            _ExitWindow.localScale = new Vector3(0, 1, 1);
        _IsOpen_ExitMenu = true;
        _ExitWindow.gameObject.SetActive(true);
    }
    public void ClickExitMenuClose()
    {
        _IsOpen_ExitMenu = false;
    }
    public void Show()
    {
        GetComponent<Canvas>().enabled = true;
        _IsOpen = true;
        Time.timeScale = 0;
    }
    public void Hide()
    {
        Time.timeScale = 1;
        _SettingsW.Close();
        GetComponent<Canvas>().enabled = false;
        _IsOpen = false;
    }
    void Update()
    {
        if (_IsOpen_ExitMenu)
        {
            // A lerp by unscaled delta fades the background in gradually while the panel widens at
            // 10 scale units per second.
            _EWBackGround.color = Color.Lerp(_EWBackGround.color, new Color32(109, 151, 186, 255), Time.unscaledDeltaTime);
            _ExitWindow.localScale = Vector3.MoveTowards(_ExitWindow.localScale, Vector3.one, Time.unscaledDeltaTime * 10);
        }
        else
        {

            if (_ExitWindow.gameObject.activeSelf)
            {
                _ExitWindow.localScale = Vector3.MoveTowards(_ExitWindow.localScale, new Vector3(0, 1, 1), Time.unscaledDeltaTime * 10);
                // MoveTowards reaches exactly 0, so this test fires. The background is then reset
                // to transparent for the next opening.
                if (_ExitWindow.localScale.x == 0)
                {
                    _ExitWindow.gameObject.SetActive(false);
                    _EWBackGround.color = new Color32(109, 151, 186, 0);
                }
            }
        }
    }
}
