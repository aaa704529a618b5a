/*
 * Runs a day/night clock and a weather cycle, and pushes both into the scene's sun light, render
 * settings, sky and star objects, snow particles, fog mesh and wind audio. Start finds the sky,
 * star and player objects, copies the fog material, applies the starting weather and arms the
 * storm timer. Each frame, Update advances the clock and eases lights, colours, wind, star alpha
 * and fog toward targets. It then lets WeatherUpd switch presets. SetWeather is the single entry
 * point that copies one of four preset groups into those targets; the per-frame easing then moves
 * toward them.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class WorldController : MonoBehaviour
{
    public GameObject _Sun;
    public Material _SkyMat;
    private float prevtime;
    public bool StormOn = true;
    /// <summary>
    /// Temperature bands, one per weather in enum order; the chosen preset draws its target from
    /// its own pair.
    /// </summary>
    [Serializable]
    public class Temps
    {
        public float _Set1MaxTemp = -20f;
        public float _Set1MinTemp = -25f;
        public float _Set2MaxTemp = -20f;
        public float _Set2MinTemp = -25f;
        public float _Set3MaxTemp = -25f;
        public float _Set3MinTemp = -30f;
        public float _Set4MaxTemp = -40f;
        public float _Set4MinTemp = -50f;
    }
    public Temps _Temps;
    public float _Temp = -20f;
    float _TempTarget = -20f;

    /// <summary>
    /// Wind vector rebuilt each frame from _WindAngle in degrees and _WindForce, with y negated so
    /// angle 90 gives (0, -force).
    /// </summary>
    public Vector2 _Wind;
    public float _WindAngle;
    public float _WindForce;
    private float _TargetWindForce;
    private AudioSource _WindSound;
    private StarrySky _Stars;
    private MoveSky _Cloud;
    private AtmosphereSky _PizdecCloud;
    public GameObject _SnowPS;
    public GameObject _SnowPSshit;
    public GameObject _SnowBuran;
    public GameObject _Tuman;
    public Material _TumanMat;
    bool TumanOn;
    SkinnedMeshRenderer _TumanRenderer;
    public float TumanShape;
    float TumanShapeTarget;

    public int Hour;
    int HourTick;
    public int Min;
    /// <summary>
    /// Clock in in-game minutes: each real second adds one, so a full day of 1440 passes in 24 real
    /// minutes; Hour and Min are derived from it.
    /// </summary>
    public float MinTick;

    bool _Snow;

    /// <summary>
    /// Enum order matters: SetWeather stores its integer in DSws, and Update treats values below 2
    /// as daytime colours.
    /// </summary>
    public enum Weather
    {
        Super,
        Norm,
        Govno,
        Pizdec,
        NotSet
    }
    public Weather _Weather;

    public int WeatherSet = -1;
    public int DSws;
    /// <summary>
    /// Indexed by Hour (0..23), so each colour list needs at least 24 entries.
    /// </summary>
    public List<Color> _ColorOfDay;
    public List<Color> _ColorOfPizdec;
    public List<Color> _ColorOfDayCloud;
    public List<Color> _ColorOfPizdecCloud;
    PlayerStats _PlayerStats;
    float WeatherTime;
    int WeatherTimeOffset;
    float windvolume = 1;
    public float MuteSound = 1;
    float TumanA = 0.5f;
    float TumanMaxA = 0.5f;
    public float YTuman = -1.5f;
    public float MinYTuman = -8.3f;
    public float MaxYTuman = -1.5f;
    public Color _MultiplayShitColor = Color.gray;

    public AudioSource _TreskAS;
    public AudioClip[] TRESK;
    float TreskTick;
    public float _TimeTick = 1f;
    int TickSpeed = 1;
    public float _ReflectionDay = 1;
    public float _ReflectionNight = 0.1f;
    Vector3 _SunRotation = Vector3.zero;
    Weather _PrevW = Weather.NotSet;

    float lightint = 0.58f;
    float shadowint = 1;

    /// <summary>
    /// Base seconds between calm weather changes; WeatherUpd adds a random 0..39 offset.
    /// </summary>
    public int ChangeWeatherSpeedInMin = 120;

    [Serializable]
    public class storm
    {
        public bool Active;
        public bool PreActive;
        public float _MinLengthM = 180;
        public float _MaxLengthM = 360;
        public float _MinLatencyM = 720;
        public float _MaxLatencyM = 1080;
        public float _SwitchToStormDelay = 60;
        public float _StormTick;
        public float _DelayToStartTick;
        public float _SwitchToStormDelayTick;
    }
    public storm _Storm;

    public GameObject _WaterObj;
    float BackUpReflection;
    Color BackUpAmbient = Color.white;


    /// <summary>
    /// Preset values copied by the matching Weather_ method into the easing targets used by Update.
    /// </summary>
    [Serializable]
    public class WeatherGoodClass
    {
        public float _CloudAlpha = 1;
        public float _PizdecCloudAlpha;
        public float _LightIntensity = 0.58f;
        public float _ShadowIntensity = 0.8f;
        public float _WindForce = 0.1f;
        public float _WindVolume = 0.1f;
        public bool _TumanOn = true;
        public float _TumanAlpha = 0.3f;
        public float _TumanShapeTarget = 10;
    }
    [Serializable]
    public class WeatherNormalClass
    {
        public float _CloudAlpha = 1;
        public float _PizdecCloudAlpha;
        public float _LightIntensity = 0.58f;
        public float _ShadowIntensity = 0.8f;
        public float _WindForce = 0.1f;
        public float _WindVolume = 0.2f;
        public bool _TumanOn;
        public float _TumanAlpha;
        public float _TumanShapeTarget;
    }
    [Serializable]
    public class WeatherShitClass
    {
        public float _CloudAlpha = 1;
        public float _PizdecCloudAlpha =1;
        public float _LightIntensity = 0.2f;
        public float _ShadowIntensity = 0.3f;
        public float _WindForce = 0.4f;
        public float _WindVolume = 0.6f;
        public bool _TumanOn = true;
        public float _TumanAlpha = 0.4f;
        public float _TumanShapeTarget = 50;
    }
    [Serializable]
    public class WeatherPizdecClass
    {
        public float _CloudAlpha = 1;
        public float _PizdecCloudAlpha = 1;
        public float _LightIntensity = 0.1f;
        public float _ShadowIntensity = 0.05f;
        public float _WindForce = 1f;
        public float _WindVolume = 1;
        public bool _TumanOn = true;
        public float _TumanAlpha = 0.5f;
        public float _TumanShapeTarget = 100;
    }

    public WeatherGoodClass _WeatherGood;
    public WeatherNormalClass _WeatherNormal;
    public WeatherShitClass _WeatherShit;
    public WeatherPizdecClass _WeatherPizdec;
    /// <summary>
    /// Must run after the sky, star and player objects exist, since later code dereferences them
    /// without null checks.
    /// </summary>
    void Start()
    {
        _Stars = FindObjectOfType<StarrySky>();
        _Cloud = FindObjectOfType<MoveSky>();
        _PizdecCloud = FindObjectOfType<AtmosphereSky>();
        _PlayerStats = FindObjectOfType<PlayerStats>();

        // Fog alpha is written every frame, so the material is cloned to keep those writes off the
        // shared asset.
        Material mat = new Material(_TumanMat);
        _TumanMat = mat;
        _TumanRenderer = _Tuman.GetComponent<SkinnedMeshRenderer>();
        _TumanRenderer.material = _TumanMat;
        _TumanRenderer.SetBlendShapeWeight(0, 0);
        // _PrevW starts as NotSet, so this first SetWeather always applies the Super preset.
        _Weather = Weather.Super;
        SetWeather();
        // First storm waits 720..1080 seconds by default before its pre-storm phase.
        _Storm._DelayToStartTick = UnityEngine.Random.Range(_Storm._MinLatencyM, _Storm._MaxLatencyM);
        _Storm._SwitchToStormDelayTick = _Storm._SwitchToStormDelay;

        // Snaps ambient colour to the current hour instead of easing, so the first frame starts
        // correct.
        RenderSettings.ambientSkyColor = _ColorOfDay[Mathf.FloorToInt(MinTick / 60)];
        _WindSound = GetComponent<AudioSource>();
        // Sun pitch is MinTick/4 - 90: minute 0 gives -90, minute 360 (06:00) gives 0 and minute
        // 720 (noon) gives 90.
        _SunRotation.x = MinTick * 0.25f - 90;
        _Sun.transform.localRotation = Quaternion.Euler(_SunRotation);
        
        _WaterObj = GameObject.FindGameObjectWithTag("Water");
    }
    /// <summary>
    /// Saves reflection intensity and ambient colour so ReloadLight can put them back later;
    /// ReloadLight before any backup writes 0 and white.
    /// </summary>
    public void BackUpLight()
    {
        BackUpReflection = RenderSettings.reflectionIntensity;
        BackUpAmbient = RenderSettings.ambientSkyColor;
    }
    public void ReloadLight()
    {
        RenderSettings.reflectionIntensity = BackUpReflection;
        RenderSettings.ambientSkyColor = BackUpAmbient;
    }
    /// <summary>
    /// Order matters: the clock and wind are updated before WeatherUpd, and the easing that follows
    /// reads the targets WeatherUpd may have just changed.
    /// </summary>
    void Update()
    {
        MinTick += Time.deltaTime;
        if (Mathf.FloorToInt(MinTick) >= 60 * 24)
            MinTick = 0;
        Hour = Mathf.FloorToInt(MinTick / 60);
        Min = Mathf.FloorToInt(MinTick) - Hour * 60;
        _SunRotation.x = MinTick * 0.25f - 90;
        if (_SunRotation.x > 360)
            _SunRotation.x -= 360;
        _Sun.transform.localRotation = Quaternion.Euler(_SunRotation);
        
        // Dividing by 57.2958 converts degrees to radians. The vector uses last frame's force,
        // since the force is eased afterwards.
        _Wind.x = Mathf.Cos(_WindAngle / 57.2958f) * _WindForce;
        _Wind.y = -Mathf.Sin(_WindAngle / 57.2958f) * _WindForce;

        // Wind force and volume change at most 0.1 per second, so a jump from 0.1 to 1 takes 9
        // seconds.
        _WindForce = Mathf.MoveTowards(_WindForce, _TargetWindForce, Time.deltaTime * 0.1f);
        // MuteSound divides the target volume; a value of 2 halves it.
        _WindSound.volume = Mathf.MoveTowards(_WindSound.volume, windvolume / MuteSound, Time.deltaTime * 0.1f);
        WeatherUpd();

        if (Hour >= 18 || Hour < 6)
            RenderSettings.reflectionIntensity = Mathf.MoveTowards(RenderSettings.reflectionIntensity, _ReflectionNight, Time.deltaTime * 0.02f);
        else
            RenderSettings.reflectionIntensity = Mathf.MoveTowards(RenderSettings.reflectionIntensity, _ReflectionDay, Time.deltaTime * 0.02f);

        // From 17:00 to 05:59 shadows fade to zero. Intensity fades only from 18:00 to 23:59 and
        // is left as is from 00:00 to 05:59 and at 17:00. Daytime eases both back toward the
        // preset values at 0.02 per second.
        if (Hour >= 17 || Hour < 6)
        {
            if(Hour >= 18)
            _Sun.GetComponent<Light>().intensity = Mathf.MoveTowards(_Sun.GetComponent<Light>().intensity, 0, Time.deltaTime * 0.02f);
            _Sun.GetComponent<Light>().shadowStrength = Mathf.MoveTowards(_Sun.GetComponent<Light>().shadowStrength, 0, Time.deltaTime * 0.02f);
        }
        else
        {
            _Sun.GetComponent<Light>().intensity = Mathf.MoveTowards(_Sun.GetComponent<Light>().intensity, lightint, Time.deltaTime * 0.02f);
            _Sun.GetComponent<Light>().shadowStrength = Mathf.MoveTowards(_Sun.GetComponent<Light>().shadowStrength, shadowint, Time.deltaTime * 0.02f);
        }
        
        // Super and Norm (0, 1) use the day colours; Govno and Pizdec use the storm colours. The
        // colour moves 3% of the way per second of frame time.
        if (DSws < 2)
            RenderSettings.ambientSkyColor = Color.Lerp(RenderSettings.ambientSkyColor, _ColorOfDay[Hour], Time.deltaTime * 0.03f);
        else
            RenderSettings.ambientSkyColor = Color.Lerp(RenderSettings.ambientSkyColor, _ColorOfPizdec[Hour], Time.deltaTime * 0.03f);

        _Snow = _SnowPS.activeSelf;

        // The heavy-snow particles take a dimmed tint from the ambient colour, and they and the
        // parent of the blizzard object turn to face the wind angle.
        if (_SnowPSshit.activeSelf)
        {
            _SnowPSshit.GetComponent<Renderer>().material.SetColor("_TintColor", RenderSettings.ambientSkyColor * new Color(0.9f, 0.9f, 0.9f, 0.1f));
            _SnowPSshit.transform.rotation = Quaternion.Euler(0, _WindAngle, 0);
            _SnowBuran.transform.parent.rotation = Quaternion.Euler(0, _WindAngle, 0);
        }
        
        // Stars fade in to 0.5 between 18:00 and 03:59, taking 200 seconds from 0, and fade out
        // faster otherwise.
        if (Hour > 17 || Hour < 4)
        {
            _Stars._Alpha = Mathf.MoveTowards(_Stars._Alpha, 0.5f, Time.deltaTime * 0.0025f);
            _Stars.SetAlpha();
        }
        else
        {
            _Stars._Alpha = Mathf.MoveTowards(_Stars._Alpha, 0f, Time.deltaTime * 0.004f);
            _Stars.SetAlpha();
        }

        // Fog alpha eases at 0.2 per second toward the preset maximum or to zero.
        if (TumanOn)
            TumanA = Mathf.MoveTowards(TumanA, TumanMaxA, Time.deltaTime * 0.2f);
        else
            TumanA = Mathf.MoveTowards(TumanA, 0, Time.deltaTime * 0.2f);
        _TumanMat.SetFloat("_AlphaP", TumanA);
        if (_TumanRenderer != null)
        {
            // Blend-shape weight eases at 10 per second, so 0 to 100 takes 10 seconds.
            TumanShape = Mathf.MoveTowards(TumanShape, TumanShapeTarget, Time.deltaTime * 10);
            _TumanRenderer.SetBlendShapeWeight(0, TumanShape);
        }
        // Every 10 seconds a random clip plays 50 units left or right of the main camera. Each
        // side is an even chance, and the sound is then shifted 50 units forward or back along the
        // source's own axes. TRESK must hold at least one clip.
        TreskTick += Time.deltaTime;
        if (TreskTick > 10)
        {
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                _TreskAS.transform.position = Camera.main.transform.position + _TreskAS.transform.right * 50f;
                if (UnityEngine.Random.Range(0, 100) < 50)
                    _TreskAS.transform.position += _TreskAS.transform.forward * 50f;
                else
                    _TreskAS.transform.position -= _TreskAS.transform.forward * 50f;
            }
            else
            {
                _TreskAS.transform.position = Camera.main.transform.position + _TreskAS.transform.right * -50f;
                if (UnityEngine.Random.Range(0, 100) < 50)
                    _TreskAS.transform.position += _TreskAS.transform.forward * 50f;
                else
                    _TreskAS.transform.position -= _TreskAS.transform.forward * 50f;
            }
            _TreskAS.PlayOneShot(TRESK[UnityEngine.Random.Range(0, TRESK.Length)]);
            TreskTick = 0;
        }
    }
    /// <summary>
    /// Drives both the calm weather rotation and the storm state machine, then eases temperature.
    /// </summary>
    void WeatherUpd()
    {
        if (!_Storm.Active && !_Storm.PreActive)
        {
            WeatherTime += Time.deltaTime;
            // Calm weather changes only outside storms, every 120..159 seconds by default. The
            // test is an equality on the whole-second value, so it fires on the frame that reaches
            // that second.
            if (Mathf.FloorToInt(WeatherTime) == ChangeWeatherSpeedInMin + WeatherTimeOffset)
            {
                ChangeWeather();
                WeatherTime = 0;
                WeatherTimeOffset = UnityEngine.Random.Range(0, 40);
            }
        }
        // Storm phases in order: count down the latency, then hold Govno as a pre-storm, then
        // start Pizdec for a random length, then reset. With StormOn false the timers stop
        // wherever they are.
        if (StormOn)
        {

            if(_Storm._DelayToStartTick > 0)
                _Storm._DelayToStartTick -= Time.deltaTime;
            else if (_Storm._SwitchToStormDelayTick > 0)
            {
                // SetWeather runs every frame here, but returns early after the first call because
                // _PrevW already equals Govno. Resetting WeatherTime keeps the calm cycle from
                // counting during the pre-storm.
                _Storm._SwitchToStormDelayTick -= Time.deltaTime;
                _Weather = Weather.Govno;
                SetWeather();
                _Storm.PreActive = true;
                WeatherTime = 0;
            }
            else if (!_Storm.Active)
            {
                _Storm.Active = true;
                _Weather = Weather.Pizdec;
                SetWeather();
                // Storm length is 180..360 seconds by default.
                _Storm._StormTick = UnityEngine.Random.Range(_Storm._MinLengthM, _Storm._MaxLengthM);
            }
            else if (_Storm._StormTick > 0)
                _Storm._StormTick -= Time.deltaTime;
            else
            {
                // Clearing both flags lets the calm rotation resume, and the latency is redrawn
                // for the next storm.
                _Storm.Active = false;
                _Storm.PreActive = false;
                _Storm._DelayToStartTick = UnityEngine.Random.Range(_Storm._MinLatencyM, _Storm._MaxLatencyM);
                _Storm._SwitchToStormDelayTick = _Storm._SwitchToStormDelay;
                _Weather = Weather.Govno;
                SetWeather();
            }
        }
        // Temperature steps at most 1 degree per frame, so the rate depends on frame rate rather
        // than time.
        _Temp = Mathf.MoveTowards(_Temp, _TempTarget, 1);

    }

        void ChangeWeather()
    {
        // Integer Random.Range excludes its upper bound, so only Super or Norm is picked here.
        int wd = UnityEngine.Random.Range(0, 2);
        if (wd == 0)
            _Weather = Weather.Super;
        if (wd == 1)
            _Weather = Weather.Norm;
        SetWeather();
    }


    /// <summary>
    /// Public so other code can set _Weather and apply it. A repeat of the current weather is
    /// ignored, which makes per-frame calls cheap.
    /// </summary>
    public void SetWeather()
    {
        if (_PrevW == _Weather)
            return;
        _PrevW = _Weather;
        // DSws and WeatherSet mirror the enum integer; Update reads DSws to pick the colour list.
        DSws = (int)_Weather;
        WeatherSet = (int)_Weather;
        if (_Weather == Weather.Super)
            Weather_Good();
        if (_Weather == Weather.Norm)
            Weather_Normal();
        if (_Weather == Weather.Govno)
            Weather_Shit();
        if (_Weather == Weather.Pizdec)
            Weather_Pizdec();
    }

    /// <summary>
    /// Clear weather stops all three snow systems.
    /// </summary>
    void Weather_Good()
    {
        _Cloud._Alpha = _WeatherGood._CloudAlpha;
        _PizdecCloud._Alpha = _WeatherGood._PizdecCloudAlpha;
        _SnowPS.GetComponent<ParticleSystem>().Stop();
        _SnowPSshit.GetComponent<ParticleSystem>().Stop();
        _SnowBuran.GetComponent<ParticleSystem>().Stop();
        lightint = _WeatherGood._LightIntensity;
        shadowint = _WeatherGood._ShadowIntensity;
        _TargetWindForce = _WeatherGood._WindForce;
        windvolume = _WeatherGood._WindVolume;
        TumanOn = _WeatherGood._TumanOn;
        TumanMaxA = _WeatherGood._TumanAlpha;
        TumanShapeTarget = _WeatherGood._TumanShapeTarget;
        // Float Random.Range includes both ends, so the defaults give a target between -25 and
        // -19.
        _TempTarget = UnityEngine.Random.Range(_Temps._Set1MinTemp, _Temps._Set1MaxTemp + 1);
    }
    void Weather_Normal()
    {
        _Cloud._Alpha = _WeatherNormal._CloudAlpha;
        _PizdecCloud._Alpha = _WeatherNormal._PizdecCloudAlpha;
        // Normal weather keeps only the light snow running.
        _SnowPS.GetComponent<ParticleSystem>().Play();
        _SnowPSshit.GetComponent<ParticleSystem>().Stop();
        _SnowBuran.GetComponent<ParticleSystem>().Stop();
        lightint = _WeatherNormal._LightIntensity;
        shadowint = _WeatherNormal._ShadowIntensity;
        _TargetWindForce = _WeatherNormal._WindForce;
        windvolume = _WeatherNormal._WindVolume;
        TumanOn = _WeatherNormal._TumanOn;
        TumanMaxA = _WeatherNormal._TumanAlpha;
        TumanShapeTarget = _WeatherNormal._TumanShapeTarget;
        _TempTarget = UnityEngine.Random.Range(_Temps._Set2MinTemp, _Temps._Set2MaxTemp + 1);
    }
    void Weather_Shit()
    {
        _Cloud._Alpha = _WeatherShit._CloudAlpha;
        _PizdecCloud._Alpha = _WeatherShit._PizdecCloudAlpha;
        _SnowPS.GetComponent<ParticleSystem>().Stop();
        _SnowPSshit.GetComponent<ParticleSystem>().Stop();
        // Pre-storm weather runs only the blizzard system.
        _SnowBuran.GetComponent<ParticleSystem>().Play();
        lightint = _WeatherShit._LightIntensity;
        shadowint = _WeatherShit._ShadowIntensity;
        _TargetWindForce = _WeatherShit._WindForce;
        windvolume = _WeatherShit._WindVolume;
        TumanOn = _WeatherShit._TumanOn;
        TumanMaxA = _WeatherShit._TumanAlpha;
        TumanShapeTarget = _WeatherShit._TumanShapeTarget;
        _TempTarget = UnityEngine.Random.Range(_Temps._Set3MinTemp, _Temps._Set3MaxTemp + 1);
    }
    void Weather_Pizdec()
    {
        _Cloud._Alpha = _WeatherPizdec._CloudAlpha;
        _PizdecCloud._Alpha = _WeatherPizdec._PizdecCloudAlpha;
        _SnowPS.GetComponent<ParticleSystem>().Stop();
        // Full storm runs both the heavy snow and the blizzard, giving the most wind, the darkest
        // light and the thickest fog by default.
        _SnowPSshit.GetComponent<ParticleSystem>().Play();
        _SnowBuran.GetComponent<ParticleSystem>().Play();
        lightint = _WeatherPizdec._LightIntensity;
        shadowint = _WeatherPizdec._ShadowIntensity;
        _TargetWindForce = _WeatherPizdec._WindForce;
        windvolume = _WeatherPizdec._WindVolume;
        TumanOn = _WeatherPizdec._TumanOn;
        TumanMaxA = _WeatherPizdec._TumanAlpha;
        TumanShapeTarget = _WeatherPizdec._TumanShapeTarget;
        _TempTarget = UnityEngine.Random.Range(_Temps._Set4MinTemp, _Temps._Set4MaxTemp + 1);
    }
}
