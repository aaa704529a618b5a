/*
 * Writes three values to the config file, reads the file into a fresh IniUniFiles and checks the
 * values back as bool, int and float. It also checks that the default comes back for a key that
 * was never set.
 */
using System.IO;
using Xunit;

public class IniUniFilesTests : GameFolder
{
    [Fact]
    public void SavedValuesAreReadBackFromTheFile()
    {
        var ini = new IniUniFiles();
        ini.ReadFile(".\\SavedData\\config.uni");
        ini.SetString("Graphics", "AO", "False");
        ini.SetString("Screen", "Res", "2");
        ini.SetString("Screen", "Gamma", "1.5");
        ini.SaveFile(".\\SavedData\\config.uni");

        var again = new IniUniFiles();
        again.ReadFile(".\\SavedData\\config.uni");
        Assert.False(again.GetBool("Graphics", "AO", true));
        Assert.Equal(2, again.GetInt("Screen", "Res", 0));
        Assert.Equal(7, again.GetInt("Screen", "missing", 7));
        Assert.Equal(1.5f, again.GetFloat("Screen", "Gamma", 1));
    }
}
