/*
 * Owns two AudioSources, one for background music and one for short effects, reached through the
 * static instance set in Awake. PlaySound and PlayMusic pick a clip and a fixed volume for each
 * enum value and then start the source. StopSound with a type stops effects only if that type was
 * the last one played. Disabling music or sounds mutes the source instead of stopping it, so
 * playback calls still work while it is silent.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    [SerializeField] private AudioSource MusicAudio;
    [SerializeField] private AudioSource Audio;

    bool soundIsDisable = false;
    bool musicIsDisable = false;

    [Space(10)]
    [SerializeField] private AudioClip AntistressMusic;
    [SerializeField] private AudioClip PhysicMusic;
    [SerializeField] private AudioClip SlimesMusic;

    [Space(10)]
    [SerializeField] private AudioClip Click;
    [SerializeField] private AudioClip Slime;

    /// <summary>
    /// The last type passed to PlaySound, compared by StopSound(ChooseSound).
    /// </summary>
    ChooseSound currentSoundType;

    public enum ChooseMusic { Antistress, PhysicMusic, SlimesMusic }
    public enum ChooseSound { Click, Slime }

    private void Awake()
    {
        instance = this;
    }

    public void PlaySound(ChooseSound SoundType)
    {
        // Both cases share one source, so a new sound cuts off the previous one.
        switch (SoundType)
        {
            case ChooseSound.Click:
                Audio.clip = Click;
                Audio.volume = 0.3f;
                Audio.Play();
                break;
            case ChooseSound.Slime:
                Audio.clip = Slime;
                Audio.volume = 1f;
                Audio.Play();
                break;
        }

        // Recorded even for a value outside both cases, where nothing is played.
        currentSoundType = SoundType;
    }

    public void PlayMusic(ChooseMusic ChooseMusic)
    {
        switch (ChooseMusic)
        {
            case ChooseMusic.Antistress:
                MusicAudio.clip = AntistressMusic;
                MusicAudio.volume = 0.03f;
                break;
            case ChooseMusic.PhysicMusic:
                MusicAudio.clip = PhysicMusic;
                MusicAudio.volume = 0.1f;
                break;
            case ChooseMusic.SlimesMusic:
                MusicAudio.clip = SlimesMusic;
                MusicAudio.volume = 0.03f;
                break;
        }

        // Muting already silences it while music is disabled, so the clip starts either way.
        MusicAudio.Play();
    }

    public void StopSound()
    {
        Audio.Stop();
    }

    public void StopSound(ChooseSound SoundType)
    {
        // After PlaySound(Slime), StopSound(Click) does nothing, while StopSound(Slime) stops
        // playback.
        if (SoundType == this.currentSoundType)
        {
            StopSound();
        }
    }

    public bool IsPlaying()
    {
        return Audio.isPlaying;
    }

    public void DisableSounds(bool value)
    {
        if (value) Audio.mute = true;
        else Audio.mute = false;

        soundIsDisable = value;
    }

    public void DisableMusic(bool value)
    {
        if (value) MusicAudio.mute = true;
        else MusicAudio.mute = false;

        musicIsDisable = value;
    }
}
