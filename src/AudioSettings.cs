/// <summary>
/// The sound settings. No setting stores a volume, so the master volume is full.
/// </summary>
public class AudioSettings
{
    public static float GetVolume()
    {
        return 1f;
    }
}
