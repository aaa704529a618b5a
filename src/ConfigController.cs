/*
 * Loads game settings and text on Awake. It reads the config file into the shared static
 * _ConfigFile and applies a "-win" launch argument. It then loads resolution, graphics and control
 * settings, and fills the four language dictionaries from the Localization folder. The config is
 * saved again when the application quits.
 */
using UnityEngine;

public class ConfigController : MonoBehaviour
{
    public static IniUniFiles _ConfigFile;
    string _ConfigFilePath = ".\\SavedData\\config.uni";
    string _LocalizationFolderPath = ".\\Localization\\";

    void Awake()
    {
        SetConfigFile();
        string[] args = System.Environment.GetCommandLineArgs();
        // args[0] is the program path, so only the first real argument is checked. Any argument,
        // even an unknown one, still causes a save.
        if (args.Length > 1)
        {
            switch (args[1])
            {
                case "-win":
                    _ConfigFile.SetString("Screen", "windowMode", "true");
                    break;
                default:
                    break;
            }
            _ConfigFile.SaveFile(_ConfigFilePath);
        }



        ResolutionSettings.LoadResolution();
        GraphicsParameters.LoadGraph();
        ControllSettings.LoadControll();
        // Each call is matched by exact file name inside LoadDictonary, so these names must match
        // the checks there.
        LoadDictonary("loc_RU.lang");
        LoadDictonary("loc_EN.lang");
        LoadDictonary("loc_GE.lang");
        LoadDictonary("loc_PL.lang");
    }

    public void LoadDictonary(string file)
    {
        IniUniFiles _DicFile = new IniUniFiles();
        _DicFile.ReadFile(_LocalizationFolderPath + file);
        foreach (IniUniFiles.Section sec in _DicFile._SectionList)
        {
            foreach (IniUniFiles.Parameter param in sec._Parameter)
            {
                // The file name picks the target dictionary. Indexer assignment overwrites, so a
                // key repeated across sections keeps its last value. A file with no matching name
                // is read but its keys are stored nowhere.
                if (file.CompareTo("loc_RU.lang") == 0)
                {
                    loc_RU.D[param.Key] = param.Param;
                }

                if (file.CompareTo("loc_EN.lang") == 0)
                {
                    loc_EN.D[param.Key] = param.Param;
                }
                if (file.CompareTo("loc_GE.lang") == 0)
                {
                    loc_GE.D[param.Key] = param.Param;
                }
                if (file.CompareTo("loc_PL.lang") == 0)
                {
                    loc_PL.D[param.Key] = param.Param;
                }
            }
        }

    }

    public void updatetexts()
    {
        // FindObjectsOfType returns only active objects, so inactive loc_settext components are
        // not refreshed.
        loc_settext[] _ls = GameObject.FindObjectsOfType<loc_settext>();
        for (int i = 0; i < _ls.Length; i++)
        {
            _ls[i].UpdateText();
        }
    }

    void SetConfigFile()
    {
        // Needs an IniUniFiles component on this object. The field is static, so the last
        // ConfigController to run Awake decides which file everyone uses.
        _ConfigFile = GetComponent<IniUniFiles>();
        _ConfigFile.ReadFile(_ConfigFilePath);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnApplicationQuit()
    {
        _ConfigFile.SaveFile(_ConfigFilePath);
    }
}
