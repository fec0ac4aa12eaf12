/*
 * Per-playback record that pairs a pooled AudioSource with its base volume percent and whether a
 * fade currently controls its volume.
 */
using UnityEngine;

public class SoundInfo
{
    public AudioSource audioSource;
    public bool isFadingVolume;
    public float volumePercent;

    public SoundInfo(AudioSource audioSource, bool isFadingVolume, float volumePercent)
    {
        this.audioSource = audioSource;
        this.isFadingVolume = isFadingVolume;
        this.volumePercent = volumePercent;
    }
}
