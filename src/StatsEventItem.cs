using UnityEngine;

/// <summary>
/// A status icon of the HUD (dizziness, nausea, limping, head trauma, weakness, antipyretic,
/// analgesic). PlayerStats shows it by activating its object and hides it by deactivating it.
/// </summary>
public class StatsEventItem : MonoBehaviour
{
}
