using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the game's sound effects, indexed by CustomSoundEntry, and keeps the sound setting.
/// The setting is saved under the PlayerPrefs key "sound" (1 on, 0 off).
/// </summary>
public class CustomSoundManager : MonoBehaviour
{
    public List<AudioClip> clips = new List<AudioClip>();
    public AudioSource source;
    public Graphic toggleGraphic;
    public Color enabledColor = Color.white;

    bool soundOn = true;

    void Awake()
    {
        GetSource();
    }

    AudioSource GetSource()
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
        return source;
    }

    public void PlaySound(CustomSoundEntry entry, float pitch = 1f)
    {
        if (!soundOn)
        {
            return;
        }
        AudioSource audioSource = GetSource();
        int index = (int)entry;
        if (audioSource == null || clips == null || index < 0 || index >= clips.Count || clips[index] == null)
        {
            return;
        }
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(clips[index]);
    }

    public void SetSound(bool on)
    {
        soundOn = on;
        AudioSource audioSource = GetSource();
        if (audioSource != null)
        {
            audioSource.mute = !on;
        }
        PlayerPrefs.SetInt("sound", on ? 1 : 0);
        RefreshToggle();
    }

    void Update()
    {
        // The theme changes enabledColor after SetSound, so the toggle follows it every frame.
        RefreshToggle();
    }

    void RefreshToggle()
    {
        if (toggleGraphic == null)
        {
            return;
        }
        Color color = enabledColor;
        if (!soundOn)
        {
            color.a = 0.3f;
        }
        toggleGraphic.color = color;
    }
}
