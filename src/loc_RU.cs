using System.Collections.Generic;

/// <summary>
/// The RU texts by key, filled by ConfigController.LoadDictonary from loc_RU.lang.
/// </summary>
public class loc_RU
{
    public static Dictionary<string, string> D = new Dictionary<string, string>();
}
