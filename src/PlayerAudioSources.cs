/*
 * Holds the player's audio sources and mixer snapshots for other code to use; on Start the mixer
 * moves to the normal snapshot over 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PlayerAudioSources : MonoBehaviour {

    public AudioSource _Dihanie;
    public AudioSource _HeadAS;
    public AudioSource _LeftHandAS;
    public AudioSource _RightHandAS;
    public AudioSource _LeftLegAS;
    public AudioSource _RightLegAS;
    public AudioSource _WindAS;

    public AudioMixer _AudioMixer;
    public AudioMixerSnapshot _AMSnapNormal;
    public AudioMixerSnapshot _AMSnapHood;
    public AudioMixerSnapshot _AMSnapUndwater;

    void Start()
    {
        _AMSnapNormal.TransitionTo(0.1f);
    }
}
