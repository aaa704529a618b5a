/*
 * Fades a white overlay out on start and moves _Snow after the mouse. On Play it shows the info
 * list first when the InfoList preference is 0, then picks the next level name from a rotation
 * kept in PlayerPrefs and activates _LoadScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public LoadScreen _LoadScreen;
    private float _MouseX;
    private float _MouseY;        
    public float Xmax = 10f;
    public float Ymax = 5f;
    public Camera _Cam;
    public GameObject _Snow;
    public Image _FG;
    private float _FGalpha;
    public GameObject _CanvasInfoList;
    private GameObject ILgo;
          
    void Start()
    {
        GraphicsParameters.LoadGraph();
        //sound
        AudioListener.volume = AudioSettings.GetVolume();
        // When there is a command-line argument, its first value is written into the Text of the
        // object named "fffff".
        if (System.Environment.GetCommandLineArgs().Length > 1) { GameObject.Find("fffff").GetComponent<Text>().text = System.Environment.GetCommandLineArgs()[1]; }
        //fade
        _FGalpha = 1;
        _FG.gameObject.SetActive(true);

        // The time scale is set to 1 so that the fade and the Lerp, which use deltaTime, actually
        // run.
        Time.timeScale = 1;
    }

    void Update()
    {
        //затухание
        if (_FG.gameObject.activeSelf)
        {
            // Alpha drops by 0.5 per second, so the overlay is gone after 2 seconds and is then
            // disabled.
            _FGalpha = Mathf.MoveTowards(_FGalpha, 0, Time.deltaTime * 0.5f);
            _FG.color = new Color(1, 1, 1, _FGalpha);
            if (_FG.color.a == 0) { _FG.gameObject.SetActive(false); }
        }
        // Mouse deltas accumulate into offsets clamped to ±Xmax and ±Ymax, with horizontal
        // movement inverted.
        _MouseX -= Input.GetAxis("Mouse X");
        _MouseX = Mathf.Clamp(_MouseX, -Xmax, Xmax);
        _MouseY += Input.GetAxis("Mouse Y");
        _MouseY = Mathf.Clamp(_MouseY, -Ymax, Ymax);

        // Lerp with deltaTime*2 eases _Snow toward x = _MouseX at the fixed y 8 and z -8.
        _Snow.transform.position = Vector3.Lerp(_Snow.transform.position, new Vector3(_MouseX, 8, -8), Time.deltaTime * 2);
    }

    private Coroutine ButtonPlayCor;

    public void ButtonPlay()
    {
        // The handle is never cleared, so Play starts the coroutine only once per menu instance.
        if (ButtonPlayCor == null)
        {
            ButtonPlayCor = StartCoroutine(ButtonPlayE());
        }
    }

    public void ShowIL()
    {
        if (ILgo == null) { ILgo = Instantiate(_CanvasInfoList); }
    }

    IEnumerator ButtonPlayE()
    {
        //показать список активностей если первый запуск
        if (PlayerPrefs.GetInt("InfoList", 0) == 0)
        {
            // The local ILgo hides the field; the wait ends once the spawned list is destroyed,
            // because a destroyed Unity object compares equal to null.
            GameObject ILgo = Instantiate(_CanvasInfoList);
            yield return new WaitForEndOfFrame();
            yield return new WaitUntil(() => ILgo != null);
            yield return new WaitUntil(() => ILgo == null);
        }

        int pl = PlayerPrefs.GetInt("PreL", 0);

        // PreL cycles 0, 1, 2, 3, 0. A stored 1 gives "LVL 1", a 2 gives "LVL 2", and a 0 or 3
        // gives "LVL", so the order is LVL 1, LVL 2, LVL, LVL.
        if (pl < 3) { pl++; }
        else { pl = 0; }

        PlayerPrefs.SetInt("PreL", pl);

        switch (pl)
        {
            case 0:
                _LoadScreen.LoadSceneName = "LVL";
                break;
            case 1:
                _LoadScreen.LoadSceneName = "LVL 1";
                break;
            case 2:
                _LoadScreen.LoadSceneName = "LVL 2";
                break;
            default:
                _LoadScreen.LoadSceneName = "LVL";
                break;
        }

        _LoadScreen.gameObject.SetActive(true);
    }

    public void ButtonSettings()
    {

    }

    public void ButtonExit()
    {
        Application.Quit();
    }

    void OnApplicationQuit()
    {

    }
}
