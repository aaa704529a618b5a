/*
 * Connects the graphics settings controls to GraphicsParameters. Start loads the saved values,
 * sets each control from them and only then adds that control's listener, so the initial
 * assignments call no handler. Each handler writes one GraphicsParameters field and calls
 * SetGraph, which applies all values and saves them to the config file.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsSettings : MonoBehaviour
{
    public Dropdown _DropdownTextureReduxe;
    public Dropdown _DropdownShadowResolution;
    public Dropdown _DropdownAntiAliasing;
    public Dropdown _DropdownAnisotropicFiltering;
    public Dropdown _DropdownLodQuality;
    public Toggle _PostEffects;
    public Toggle _MotionBlur;
    // Use this for initialization
    void Start () {
        GraphicsParameters.LoadGraph();

        _DropdownShadowResolution.value = GraphicsParameters._shadowResolution;
        _DropdownShadowResolution.onValueChanged.AddListener(ChangeShadowQuality);

        _DropdownAntiAliasing.value = GraphicsParameters._antiAliasing;
        _DropdownAntiAliasing.onValueChanged.AddListener(ChangeAntiAliasing);

        _DropdownAnisotropicFiltering.value = GraphicsParameters._AnisotropicFiltering;
        _DropdownAnisotropicFiltering.onValueChanged.AddListener(ChangeAnisotropicFiltering);

        int value = GraphicsParameters._TextureReduxe;

        int dd = 0;

        // The texture dropdown runs opposite to the stored value: a stored 3 shows index 0, and a
        // stored 0, full size, shows index 3. Any other stored value shows index 0.
        if (value == 3)
            dd = 0;
        if (value == 2)
            dd = 1;
        if (value == 1)
            dd = 2;
        if (value == 0)
            dd = 3;

        _DropdownTextureReduxe.value = dd;
        _DropdownTextureReduxe.onValueChanged.AddListener(ChangeTextureQuality);

        // This toggle drives only the ambient occlusion flag.
        _PostEffects.isOn = GraphicsParameters._AO;
        _PostEffects.onValueChanged.AddListener(ChangePostEffects);

        _MotionBlur.isOn = GraphicsParameters._MotionBlur;
        _MotionBlur.onValueChanged.AddListener(ChangeMotionBlur);


        _DropdownLodQuality.value = GraphicsParameters._LodQuality;
        _DropdownLodQuality.onValueChanged.AddListener(ChangeLodQuality);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void LowPreset()
    {

    }

    public void NormalPreset()
    {

    }

    public void UltraPreset()
    {

    }

    public void ChangeTextureQuality(int value)
    {
        int _value = 0;
        // Reverses the dropdown index: index 0 stores 3, index 1 stores 2, and index 3 stores 0,
        // full size.
        if (value == 0)
            _value = 3;
        if (value == 1)
            _value = 2;
        if (value == 2)
            _value = 1;
        if (value == 3)
            _value = 0;
        GraphicsParameters._TextureReduxe = _value;
        GraphicsParameters.SetGraph();
    }

    public void ChangeShadowQuality(int value)
    {
        GraphicsParameters._shadowResolution = value;
        // Shadow distance follows the quality index at 50 per step, so index 3 gives 150 and index
        // 0 gives 0.
        GraphicsParameters._shadowDistance = 50 * value;
        GraphicsParameters.SetGraph();
    }

    public void ChangeAntiAliasing(int value)
    {
        GraphicsParameters._antiAliasing = value;
        GraphicsParameters.SetGraph();
    }

    public void ChangeAnisotropicFiltering(int value)
    {
        GraphicsParameters._AnisotropicFiltering = value;
        GraphicsParameters.SetGraph();
    }

    public void ChangePostEffects(bool b)
    {
        GraphicsParameters._AO = b;
        GraphicsParameters.SetGraph();
    }

    public void ChangeMotionBlur(bool b)
    {
        GraphicsParameters._MotionBlur = b;
        GraphicsParameters.SetGraph();
    }

    public void ChangeLodQuality(int value)
    {
        GraphicsParameters._LodQuality = value;
        GraphicsParameters.SetGraph();
    }
}
