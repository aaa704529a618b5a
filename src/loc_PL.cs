using System.Collections.Generic;

/// <summary>
/// The PL texts by key, filled by ConfigController.LoadDictonary from loc_PL.lang.
/// </summary>
public class loc_PL
{
    public static Dictionary<string, string> D = new Dictionary<string, string>();
}
