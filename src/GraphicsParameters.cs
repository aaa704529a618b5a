/*
 * Keeps the graphics options in static fields and moves them between the Graphics section of
 * ConfigController._ConfigFile, Unity's QualitySettings and the main camera's post-processing.
 * LoadGraph reads each value with its own default and then calls SetGraph. SetGraph applies every
 * value and ends with SaveGraph, which writes all of them back as strings and saves the file, so
 * any change made through SetGraph is stored at once. The field initialisers hold only until
 * LoadGraph runs; for a missing key, antiAliasing defaults to 1 and AO to false.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class GraphicsParameters : MonoBehaviour
{
    public static int _TextureReduxe = 0;
    public static int _AnisotropicFiltering = 1;
    public static int _antiAliasing = 2;
    public static int _shadowResolution = 3;
    public static int _shadowDistance = 150;
    public static bool _AO = true;
    public static bool _MotionBlur = true;
    public static int _LodQuality = 1;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public static void LoadGraph()
    {
        _TextureReduxe = ConfigController._ConfigFile.GetInt("Graphics", "textureReduxe", 0);
        _AnisotropicFiltering = ConfigController._ConfigFile.GetInt("Graphics","anisotropicFiltering",1);
        _antiAliasing = ConfigController._ConfigFile.GetInt("Graphics","antiAliasing", 1);
        _shadowResolution = ConfigController._ConfigFile.GetInt("Graphics","shadowResolution", 3);
        _shadowDistance = ConfigController._ConfigFile.GetInt("Graphics", "shadowDistance",150);
        _AO = ConfigController._ConfigFile.GetBool("Graphics", "AO", false);
        _MotionBlur = ConfigController._ConfigFile.GetBool("Graphics","motionBlur", true);
        _LodQuality = ConfigController._ConfigFile.GetInt("Graphics","lodQuality", 1);
        SetGraph();
    }

    public static void SaveGraph()
    {
        ConfigController._ConfigFile.SetString("Graphics", "textureReduxe", _TextureReduxe.ToString());
        ConfigController._ConfigFile.SetString("Graphics", "anisotropicFiltering", _AnisotropicFiltering.ToString());
        ConfigController._ConfigFile.SetString("Graphics", "antiAliasing", _antiAliasing.ToString());
        ConfigController._ConfigFile.SetString("Graphics", "shadowResolution",_shadowResolution.ToString());
        ConfigController._ConfigFile.SetString("Graphics","shadowDistance", _shadowDistance.ToString());
        ConfigController._ConfigFile.SetString("Graphics", "AO",_AO.ToString());
        ConfigController._ConfigFile.SetString("Graphics", "motionBlur",_MotionBlur.ToString());
        ConfigController._ConfigFile.SetString("Graphics","lodQuality", _LodQuality.ToString());
        ConfigController._ConfigFile.SaveFile();
    }

    public static void SetGraph()
    {
        // 0 keeps full-size textures and each step up halves their resolution, so 2 gives
        // quarter-size textures.
        QualitySettings.masterTextureLimit = _TextureReduxe;
        // Only 1 enables anisotropic filtering; every other value disables it.
        if (_AnisotropicFiltering == 1)
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
        else
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        // Maps the index to MSAA samples: 0 gives 0, 1 gives 2, 2 gives 4, and 3 or more gives 8.
        if (_antiAliasing < 3)
            QualitySettings.antiAliasing = (_antiAliasing * 2);
        else
            QualitySettings.antiAliasing = 8;

        // Values 0 to 3 pick Low to VeryHigh; any other value leaves the current shadow resolution
        // unchanged.
        if (_shadowResolution == 0)
            QualitySettings.shadowResolution = ShadowResolution.Low;
        if(_shadowResolution == 1)
            QualitySettings.shadowResolution = ShadowResolution.Medium;
        if (_shadowResolution == 2)
            QualitySettings.shadowResolution = ShadowResolution.High;
        if (_shadowResolution == 3)
            QualitySettings.shadowResolution = ShadowResolution.VeryHigh;


        QualitySettings.shadowDistance = _shadowDistance;
        QualitySettings.particleRaycastBudget = 4096;

        // Ambient occlusion and motion blur are applied only when the main camera has a
        // PostProcessingBehaviour; without one the two flags are still saved.
        if (Camera.main.GetComponent<PostProcessingBehaviour>())
        {
            Camera.main.GetComponent<PostProcessingBehaviour>().profile.ambientOcclusion.enabled = _AO;
            Camera.main.GetComponent<PostProcessingBehaviour>().profile.motionBlur.enabled = _MotionBlur;
        }

        // 0, 1 and 2 give an LOD bias of 0.5, 1.0 and 1.5; any other value falls back to 1.0.
        switch (_LodQuality)
        {
            case 0:
                QualitySettings.lodBias = 0.5f;
                break;
            case 1:
                QualitySettings.lodBias = 1.0f;
                break;
            case 2:
                QualitySettings.lodBias = 1.5f;
                break;
            default:
                QualitySettings.lodBias = 1.0f;
                break;
        }

        // Every handler that changes a value goes through SetGraph, so saving here stores each
        // change.
        SaveGraph();
    }
}
