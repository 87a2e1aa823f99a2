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
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
    }

    public void PlaySound(CustomSoundEntry entry, float pitch = 1f)
    {
        if (soundOn)
        {
            source.pitch = pitch;
            source.PlayOneShot(clips[(int)entry]);
        }
    }

    public void SetSound(bool on)
    {
        soundOn = on;
        source.mute = !on;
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
