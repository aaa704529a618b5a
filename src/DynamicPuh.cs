using UnityEngine;

/// <summary>
/// The snow fluff blown around the player. Player turns it off in the tent and on outside.
/// </summary>
public class DynamicPuh : MonoBehaviour
{
    /// <summary>
    /// Whether the particle systems on this object and its children emit.
    /// </summary>
    public bool _On = true;

    void Update()
    {
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
        {
            ParticleSystem.EmissionModule em = ps.emission;
            em.enabled = _On;
        }
    }
}
