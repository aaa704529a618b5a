/*
 * Applies the player's screen effects each frame: a UI blur behind the menu or inventory,
 * underwater blur, bubbles and a rising vignette, and a vignette raised by head trauma and health
 * unless an analgesic is active. It also runs a black fade for glasses and writes an eye-closing
 * value to a HUD material. Start caches the camera components and sets the base vignette of both
 * profiles, and OnGlasses and OffGlasses swap the active profile. Other code sets _UndWater, the
 * vignette terms and the eye and fade requests, and Update turns them into values.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Rendering;

public class PlayerEffectsController : MonoBehaviour {

    public PostProcessingProfile ppp;
    public PostProcessingProfile pppGlasses;
    private PostProcessingBehaviour ppBehaviour;
    /// <summary>
    /// Working copies of the vignette settings. A change reaches a profile only when it is assigned
    /// back through vignette.settings, which is why each edit below is followed by that assignment.
    /// </summary>
    private VignetteModel.Settings vms;
    private VignetteModel.Settings vmsGlasses;

    private float OnGlassesFadeValue;
    private float OnGlassesFadeTarget;
    /// <summary>
    /// Starts at 1, but the first call to OnGlassesFade sets it to 4 and nothing sets it back.
    /// </summary>
    private float OnGlassesFadeSpeed = 1f;

    private UnityStandardAssets.ImageEffects.BlurOptimized _BlurMenu;
    public bool _BlurMenuIsOn;

    private HeadLook _HeadLook;
    private Player _Player;

    public bool _Glasses;
    public bool _UndWater;
    private UnityStandardAssets.ImageEffects.Blur _UndWaterBlur;
    private undwater _UndwaterS;
    public GameObject _Boobles;

    public UnityStandardAssets.ImageEffects.BlurOptimized _UIBlur;

    private Material _UIEyeMat;
    private float _EyeTarget;
    private float _EyeValue;
    private bool _EyeFade;
    private float _EyeVzyhTime = 0.5f;

    public UnityStandardAssets.ImageEffects.Fisheye _FishEye;

    /// <summary>
    /// Added on top of the base vignette intensities when the player is not underwater and no
    /// analgesic is active.
    /// </summary>
    public float _vignetteHeadTrauma;
    public float _vignetteHealth;

    public float GetEyeValue()
    {
        return _EyeValue;
    }
    void Start () {
        _HeadLook = this.GetComponent<HeadLook>();
        _BlurMenu = _HeadLook._Cam.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
        _Player = this.GetComponent<Player>();
        _UndWaterBlur = _HeadLook._Cam.GetComponent<UnityStandardAssets.ImageEffects.Blur>();
        _UndwaterS = _HeadLook._Cam.GetComponent<undwater>();

        ppBehaviour = GameObject.FindObjectOfType<PostProcessingBehaviour>();

        vms = ppp.vignette.settings;
        // 0.386 and 0.447 are the base intensities. The underwater exit branch, the normal branch
        // and UndWaterOff restore the same numbers, so all of them must change together.
        vms.intensity = 0.386f;
        ppp.vignette.settings = vms;

        vmsGlasses = pppGlasses.vignette.settings;
        vmsGlasses.intensity = 0.447f;
        pppGlasses.vignette.settings = vmsGlasses;

        // A copy of the HUD eye material, so the _A value written each frame affects only this
        // image and not the shared material asset.
        _UIEyeMat = new Material(_Player._HUD._Eye.material);
        _Player._HUD._Eye.material = _UIEyeMat;
    }

    void Update () {
        // UI blur in inventory and menu
        if(ControllSettings._Cursor)
        {
            // The UI is blurred only while the cursor setting is on and the in-game menu or
            // inventory is open.
            if (_Player._InGameMenu._IsOpen || _Player._Inventory._PlayerInventoryOpen)
            {
                OnBlurMenu();
            }
            else
            {
                OffBlurMenu();
            }
        }
        else
        {
            OffBlurMenu();
        }

        // undwater post fx
        if (_UndWater)
        {
            // Fog is turned off each frame while underwater; the branch below turns it back on
            // and the bubbles off.
            GameObject.FindObjectOfType<WorldController>()._Tuman.SetActive(false);
            _UndwaterS.enabled = true;
            _UndWaterBlur.enabled = true;
            // Blur spread climbs at 1 per second, from 0.5 to 1 in half a second. The vignettes
            // climb at 0.1 per second, so going from 0.386 to 1 takes about six seconds.
            _UndWaterBlur.blurSpread = Mathf.MoveTowards(_UndWaterBlur.blurSpread, 1f, Time.deltaTime);
            vms.intensity = Mathf.MoveTowards(vms.intensity, 1f, Time.deltaTime * 0.1f);
            ppp.vignette.settings = vms;
            vmsGlasses.intensity = Mathf.MoveTowards(vmsGlasses.intensity, 1f, Time.deltaTime * 0.1f);
            pppGlasses.vignette.settings = vmsGlasses;
            _Boobles.SetActive(true);
        }
        else if(_UndwaterS.enabled)
        {
            // Runs once, on the first frame out of water, because _UndwaterS is still enabled from
            // the underwater frames. It disables _UndwaterS, so later frames take the normal
            // branch.
            _UndwaterS.enabled = false;
            _UndWaterBlur.enabled = false;
            _UndWaterBlur.blurSpread = 0.5f;
            vms.intensity = 0.386f;
            ppp.vignette.settings = vms;
            vmsGlasses.intensity = 0.447f;
            pppGlasses.vignette.settings = vmsGlasses;
            _Boobles.SetActive(false);
            GameObject.FindObjectOfType<WorldController>()._Tuman.SetActive(true);
        }
        else
        {
            if (!_Player._PlayerStats.GetAnalgesic())
            {
                // For example, trauma 0.2 and health 0.1 give 0.386 + 0.3 = 0.686; with an
                // analgesic both terms are ignored.
                vms.intensity = 0.386f + _vignetteHeadTrauma + _vignetteHealth;
            }
            else
            {
                vms.intensity = 0.386f;
            }
            
            ppp.vignette.settings = vms;

            if (!_Player._PlayerStats.GetAnalgesic())
            {
                vmsGlasses.intensity = 0.447f + _vignetteHeadTrauma + _vignetteHealth;
            }
            else
            {
                vmsGlasses.intensity = 0.447f;
            }
            
            pppGlasses.vignette.settings = vmsGlasses;
        }

        // OnGlassesFade
        if (OnGlassesFadeValue != OnGlassesFadeTarget)
        {
            // At speed 4, a full fade between 0 and 1 takes 0.25 seconds. The fade image is shown
            // while the value is above 0 and hidden once it lands exactly on 0.
            OnGlassesFadeValue = Mathf.MoveTowards(OnGlassesFadeValue, OnGlassesFadeTarget, Time.deltaTime * OnGlassesFadeSpeed);
            _Player._HUD._Fade.color = new Color(0, 0, 0, OnGlassesFadeValue);
            if (OnGlassesFadeValue != 0f)
            {
                if (!_Player._HUD._Fade.gameObject.activeSelf)
                {
                    _Player._HUD._Fade.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_Player._HUD._Fade.gameObject.activeSelf)
                {
                    _Player._HUD._Fade.gameObject.SetActive(false);
                }
            }
        }

        EyeControl();
    }
    
    public void OnGlassesFade(bool on)
    {
        OnGlassesFadeSpeed = 4f;
        if (on)
        {
            OnGlassesFadeTarget = 1f;
        }
        else
        {
            OnGlassesFadeTarget = 0f;
        }
    }
    

    public void OnGlasses ()
    {
        _Glasses = true;
        // Swapping the profile and then reapplying the ambient occlusion and motion blur flags
        // from GraphicsParameters keeps those settings whichever profile is active.
        ppBehaviour.profile = pppGlasses;
        ppBehaviour.profile.ambientOcclusion.enabled = GraphicsParameters._AO;
        ppBehaviour.profile.motionBlur.enabled = GraphicsParameters._MotionBlur;
    }

    public void OffGlasses()
    {
        _Glasses = false;
        ppBehaviour.profile = ppp;
        ppBehaviour.profile.ambientOcclusion.enabled = GraphicsParameters._AO;
        ppBehaviour.profile.motionBlur.enabled = GraphicsParameters._MotionBlur;
    }

    void OnBlurMenu()
    {
        if (!_UIBlur.isActiveAndEnabled)
        {
            _UIBlur.enabled = true;
        }
    }

    void OffBlurMenu()
    {
        if (_UIBlur.isActiveAndEnabled)
        {
            _UIBlur.enabled = false;
        }
    }

    public void UndWaterOff()
    {
        // Clears _UndWater and resets the same values as the exit branch in Update, apart from the
        // fog object. OnDestroy calls it so the shared profiles keep their base vignette.
        _UndWater = false;
        _UndwaterS.enabled = false;
        _UndWaterBlur.enabled = false;
        _UndWaterBlur.blurSpread = 0.5f;
        vms.intensity = 0.386f;
        ppp.vignette.settings = vms;
        vmsGlasses.intensity = 0.447f;
        pppGlasses.vignette.settings = vmsGlasses;
        _Boobles.SetActive(false);
    }

    void OnDestroy()
    {
        UndWaterOff();
    }

    void EyeControl()
    {
        // When the player is not _InPalatka and no eye fade is requested, fainting and weather
        // pick the target. Otherwise the target is 1 while asleep or while _EyeFade is set, and 0
        // in every other case.
        if (!_Player._InPalatka && !_EyeFade)
        {
            if (!_Player._IsFaint)
            {
                switch (_Player._WorldControler.WeatherSet)
                {
                    // WeatherSet 0 and any value without its own case give 0. Value 2 gives 0.2
                    // bare-eyed, 0.1 under the hood and 0 with glasses. Value 3 without glasses
                    // hands over to EyeVzyh.
                    case 0:

                        _EyeTarget = 0f;

                        break;
                    default:

                        _EyeTarget = 0f;

                        break;
                    case 2:
                        if (!_Glasses && !_Player._Hood)
                        {
                            _EyeTarget = 0.2f;
                        }
                        else if (!_Glasses && _Player._Hood)
                        {
                            _EyeTarget = 0.1f;
                        }
                        else
                        {
                            _EyeTarget = 0f;
                        }

                        break;
                    case 3:
                        if (!_Glasses)
                        {
                            EyeVzyh();
                        }
                        else
                        {
                            _EyeTarget = 0f;
                        }
                        break;
                }
            }
            else
            {
                _EyeTarget = 1f;
            }
        }
        else
        {
            if (_Player._IsSleep)
            {
                _EyeTarget = 1f;
            }
            else
            {
                _EyeTarget = 0f;
            }
            if(_EyeFade)
            {
                _EyeTarget = 1f;
            }
        }
        // The value moves 0.5 per second toward the target, so going from 0 to 1 takes two
        // seconds, and the 1.5 set by CloseEye takes three seconds to fall back to 0.
        _EyeValue = Mathf.MoveTowards(_EyeValue, _EyeTarget, Time.deltaTime * 0.5f);
        _UIEyeMat.SetFloat("_A", _EyeValue);
    }
    float Wangle;
    void EyeVzyh()
    {
        // Wind angle relative to the camera's facing, wrapped once into 0 to 360. Wind 270 with
        // yaw 90 gives 180, inside the 80 to 280 window; wind 30 with yaw 350 gives -320 + 360 =
        // 40, outside it.
        Wangle = _Player._WorldControler._WindAngle - _Player._Cam.transform.eulerAngles.y;
        if (Wangle > 360f)
        {
            Wangle -= 360f;
        }
        if (Wangle < 0f)
        {
            Wangle += 360f;
        }

        if (Wangle > 80f && Wangle < 280f)
        {
            _EyeTarget = 0.5f;
            // When the countdown passes zero, the value jumps to 1 for a blink and then eases back
            // to 0.5 over about a second. The next blink comes after a random 1 to 4 seconds.
            _EyeVzyhTime -= Time.deltaTime;
            if (_EyeVzyhTime < 0f)
            {
                _EyeValue = 1f;
                _EyeVzyhTime = Random.Range(1f, 4f);
            }
        }
        else
        {
            _EyeTarget = 0.2f;
        }
    }

    public void CloseEye()
    {
        // Sets the value directly without touching the target, so EyeControl eases it back over
        // the following frames.
        _EyeValue = 1.5f;
    }
    public void CloseEye(float value)
    {
        _EyeValue = value;
    }

    public void EyeFade(bool val)
    {
        // While true, EyeControl holds the target at 1 regardless of anything else.
        _EyeFade = val;
    }
}
