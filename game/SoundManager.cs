/*
 * Plays interface sounds through one shared AudioSource. Play indexes clips by the enum's integer
 * value, so the list must follow the enum's order, and it does nothing while SoundsEnabled is
 * false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeltelixEnum { }

public enum PaperSoundsEnum
{
    interface_openmenu,
    interface_closemenu,
    interface_selectskin
}

/// <summary>
/// Plays the interface sounds, one clip for each PaperSoundsEnum value.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource source;
    public List<AudioClip> clips = new List<AudioClip>();

    public bool SoundsEnabled = true;

    void Awake()
    {
        Instance = this;
    }

    public void Play(PaperSoundsEnum sound, object unused = null)
    {
        if (SoundsEnabled)
        {
            // A clip list shorter than the enum makes this index throw.
            source.clip = clips[(int)sound];
            source.Play();
        }
    }
}
