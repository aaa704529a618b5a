using System.Collections.Generic;

/// <summary>
/// The EN texts by key, filled by ConfigController.LoadDictonary from loc_EN.lang.
/// </summary>
public class loc_EN
{
    public static Dictionary<string, string> D = new Dictionary<string, string>();
}
