/*
 * Plays music through one AudioSource and controls levels through an AudioMixer. Start waits nine
 * real seconds, plays track 1 and starts AmbientMusicLoops, which starts a new clip every 40 real
 * seconds if none is playing. The DJ methods set the exposed MusicVol or SFXVol parameters
 * directly. FadeVolume and SetChannelVolume switch between mixer snapshots with 2-second
 * transitions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundController : MonoBehaviour {

    public AudioMixerSnapshot NormalSound;
    public AudioMixerSnapshot NoSFX;
    public AudioMixerSnapshot NoMusic;
    public AudioMixerSnapshot Menus;  

    public AudioMixer dj;

    public AudioSource theSource;

    public List<AudioClip> musicColection;
    private int ambientRecord = 1;


    IEnumerator Start()
    {
        yield return new WaitForSecondsRealtime(9f);
        ChangeMusicTrack(1);
        StartCoroutine(AmbientMusicLoops());

    }

    /// <summary>
    /// Channels other than 1 and 2 do nothing, here as in DJPlayHigh and DJSilenceChannel.
    /// </summary>
    public void DJPlayLow(int channel) // CHANNEL: 1 - MUSIC / 2 - SFX
    {
        switch(channel)
        {
            case 1:
                dj.SetFloat("MusicVol", 2);
                break;
            case 2:
                dj.SetFloat("SFXVol", 2);
                break;
        }
    }

    public void DJPlayHigh(int channel) // CHANNEL: 1 - MUSIC / 2 - SFX
    {
        switch (channel)
        {
            case 1:
                dj.SetFloat("MusicVol", 6);
                break;
            case 2:
                dj.SetFloat("SFXVol", 6);
                break;
        }
    }

    public void DJSilenceChannel(int channel) // CHANNEL: 1 - MUSIC / 2 - SFX
    {
        switch (channel)
        {
            case 1:
                dj.SetFloat("MusicVol", -10);
                break;
            case 2:
                dj.SetFloat("SFXVol", -10);
                break;
        }
    }

    public void ChangeMusicTrack(int i)
    {
        // i must be a valid index into musicColection.
        theSource.clip = musicColection[i];
        theSource.Play();
    }

    public void FadeVolume(bool fade, int channel) // true = sound off // false = normal sound // channel 1 = music // 2 = SFX
    {
        if (fade)
        {
            SetChannelVolume(-80, channel);
        }
        else
        {
            SetChannelVolume(0, channel);
        }
    }

    public void SetChannelVolume(float Volume, int channel) // 1 = music // 2 = SFX
    {
        // Only the sign of Volume matters. Any value of 0 or above returns all channels to
        // NormalSound, and a negative value picks NoMusic or NoSFX by channel. E.g.
        // FadeVolume(true, 2) passes -80 and selects NoSFX.
        if (Volume >= 0)
        {
            NormalSound.TransitionTo(2f);
        }
        else
        {
            switch (channel)
            {
                case 1:
                    NoMusic.TransitionTo(2f);
                    break;
                case 2:
                    NoSFX.TransitionTo(2f);
                    break;

            }
        }


    }

    IEnumerator AmbientMusicLoops()
    {
        // The loop ends once the AudioSource is destroyed, since a destroyed Unity object tests
        // false.
        while(theSource)
        {
            if(!theSource.isPlaying)
            {
                // When the camera container is above height 50 it gets clip 0; below that it gets
                // the rotating ambient clips, starting at index 2.
                if(GameController.Instance.CameraContainer.transform.position.y > 50)
                {
                    theSource.clip = musicColection[0]; // TOWN  Music
                }
                else
                {
                    theSource.clip = musicColection[ambientRecord + 1]; // AMBIENT  Music
                }
                    
                theSource.Play();
                // The counter advances even when clip 0 plays. With five clips it plays indices 2,
                // 3 and 4, then wraps to 1, so index 2 comes next. The ambient branch needs at
                // least three clips.
                ambientRecord++;

                if(ambientRecord + 1 >= musicColection.Count)
                {
                    ambientRecord = 1;
                }
            }

            yield return new WaitForSecondsRealtime(40f);
        }
    }

    
    public void DJStop()
    {
        // If the ambient loop is still running, it starts another clip on its next check after
        // this stop.
        theSource.Stop();
    }

}
