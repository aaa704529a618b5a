using UnityEngine;

/// <summary>
/// The snow heaped over a crate. Each stroke of the digging hands (Player.KopatLeftHand and
/// KopatRightHand send "UseSnow" to what they aim at) takes a layer off; when the last layer is
/// gone so is the snow, and the rays that Player.UseBox casts down onto the lid reach the crate.
/// </summary>
public class SnowDrift : MonoBehaviour
{
    /// <summary>
    /// Strokes left until the snow is dug away.
    /// </summary>
    public int _Strokes = 10;

    void UseSnow(Vector3 point)
    {
        if (--_Strokes <= 0)
            Destroy(gameObject);
    }
}
