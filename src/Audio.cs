/*
 * Plays music and sound effects through child AudioSources made in Awake: two looping music
 * sources and one effect source. PlayMusic starts each new clip on the idle music source and fades
 * between the two over two seconds. Update starts the next song once the active one is within two
 * seconds of its end, so songs chain one into the next. Volume levels arrive as whole steps, are
 * squared into source volumes and written back to player data. EventManager subscriptions made in
 * Awake drive playback and are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class Audio : MonoBehaviour 
{
    private AudioSource[] musicSources;
    private AudioSource sfxSource;

    /// <summary>
    /// Index 0 or 1 of the music source now playing; the other one (1 - index) is fading out or
    /// silent.
    /// </summary>
    private int activeMusicSourceIndex;
    /// <summary>
    /// While true, the crossfade coroutine owns both music volumes and SetMusicVolume leaves them
    /// alone.
    /// </summary>
    private bool musicCrossfadeActive;

    private bool PlaylistStarted;

    public float MusicVolume { get; private set; }
    public float SFXVolume { get; private set; }
   
////Functions////
    private void Awake()
    {
        //Events
        EventManager.OnStartMusic  += StartPlaylist;
        EventManager.OnPlaySFX     += PlaySound;
        EventManager.OnStopSounds  += StopAllSounds;
        EventManager.OnSetMusicVolume += SetMusicVolume;
        EventManager.OnSetSFXVolume += SetSFXVolume;

        //Audio Children
        musicSources = new AudioSource[2];
        for (int i = 0; i < musicSources.Length; i ++)
        {
            GameObject newMusicSource = new GameObject("MusicSource" + (i + 1));
            musicSources[i] = newMusicSource.AddComponent<AudioSource>();
            musicSources[i].loop = true;
            newMusicSource.transform.parent = transform;
        }

        GameObject newSFXSource = new GameObject("SFXSource");
        sfxSource = newSFXSource.AddComponent<AudioSource>();
        newSFXSource.transform.parent = transform;

        //Set Volume
        musicCrossfadeActive = false;
        SetMusicVolume(GameManager.PlayerData.Data.MusicVol);
        SetSFXVolume(GameManager.PlayerData.Data.SFXVol);
    }

    private void Update()
    {
        // Only the active source is checked. After PlayMusic flips the index, the new clip's time
        // starts near zero, so this does not fire again until that clip nears its end.
        if(musicSources[activeMusicSourceIndex].isPlaying && musicSources[activeMusicSourceIndex].time > musicSources[activeMusicSourceIndex].clip.length - 2f)
            PlayMusic(MusicManager.GetNextSong());
    }
    
    private void OnDestroy()
    {
        EventManager.OnStartMusic -= StartPlaylist;
        EventManager.OnPlaySFX -= PlaySound;
        EventManager.OnStopSounds -= StopAllSounds;
        EventManager.OnSetMusicVolume -= SetMusicVolume;
        EventManager.OnSetSFXVolume -= SetSFXVolume;
    }

    public void StopAllSounds()
    {
        sfxSource.Stop();
    }

    public void SetMusicVolume(int _i)
    {
        // Squares the step fraction: step 3 gives 0.6 * 0.6 = 0.36, and step 5 gives 1.
        MusicVolume = (_i / 5f) * (_i / 5f);

        // During a crossfade the coroutine reads MusicVolume on every step, so the new level still
        // takes effect.
        if(!musicCrossfadeActive)
        {
            musicSources[activeMusicSourceIndex    ].volume = MusicVolume;
            musicSources[1 - activeMusicSourceIndex].volume = 0f;
        }
        
        GameManager.PlayerData.Data.MusicVol = _i;
    }

    public void SetSFXVolume(int _i)
    {
        SFXVolume = (_i / 5f) * (_i / 5f);

        GameManager.PlayerData.Data.SFXVol = _i;
    }
    
    public void StartPlaylist()
    {
        // Guard so that repeated start events don't restart the playlist.
        if(!PlaylistStarted)
        {
            PlayMusic(MusicManager.GetFirstSong());
            PlaylistStarted = true;
        }
    }

    public void PlayMusic(AudioClip _clip)
    {
        // Flips to the idle source so the outgoing clip keeps playing while it fades out.
        activeMusicSourceIndex = 1 - activeMusicSourceIndex;
        musicSources[activeMusicSourceIndex].clip = _clip;
        musicSources[activeMusicSourceIndex].Play();

        // The crossfade takes the 2 seconds that Update leaves before a song ends.
        StartCoroutine(AnimateMusicCrossfade(2f));
    }
    
    public AudioClip CurrentSong()
    {
        return musicSources[activeMusicSourceIndex].clip;
    }

    public void PlaySound(AudioClip _clip)
    {
        sfxSource.PlayOneShot(_clip, SFXVolume);
    }

    private IEnumerator AnimateMusicCrossfade(float _duration)
    {
        musicCrossfadeActive = true;

        float Percent = 0f;

        while(Percent < 1f)
        {
            // Percent grows by Time.deltaTime / _duration per step. Its last value can pass 1,
            // which Mathf.Lerp clamps to the end volume.
            Percent += Time.deltaTime / _duration;
            musicSources[activeMusicSourceIndex    ].volume = Mathf.Lerp(0f, MusicVolume, Percent);
            musicSources[1 - activeMusicSourceIndex].volume = Mathf.Lerp(MusicVolume, 0f, Percent);
            yield return new WaitForFixedUpdate();
        }

        musicCrossfadeActive = false;
    }
}
