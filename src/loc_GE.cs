using System.Collections.Generic;

/// <summary>
/// The GE texts by key, filled by ConfigController.LoadDictonary from loc_GE.lang.
/// </summary>
public class loc_GE
{
    public static Dictionary<string, string> D = new Dictionary<string, string>();
}
