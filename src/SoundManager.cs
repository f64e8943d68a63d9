/*
 * Plays sound effects and music, and keeps both volumes in PlayerPrefs under music_volume and
 * sfx_volume, with 0.5 as the default. Awake stores this component in the static instance field
 * and loads the saved volumes. Each effect uses the first idle AudioSource in sfxObjects. Music
 * alternates between two sources: a clip is loaded from the music bundle, then coroutines
 * cross-fade from the current source to the other one, which then becomes current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class SoundManager : MonoBehaviour
{
    public static   SoundManager instance;

    public static readonly string UI_SFX_BUNDLE = "ui-downloadedsfx";

    public AudioSource              globalMusicSource1;
    public AudioSource              globalMusicSource2;

    private AudioSource             currentFocusSource;
    private AudioSource             nextFocusSource;

    private delegate void OnAudioClipLoadedCallback(AudioClip clip);

    public List<AudioSource>        sfxObjects = new List<AudioSource>();

    private float musicVolumeSetting            = 1.0f;
    private float sfxVolumeSetting              = 1.0f;

    void Awake()
    {
        instance = this;
        musicVolumeSetting = PlayerPrefs.GetFloat("music_volume", 0.5f);
        sfxVolumeSetting = PlayerPrefs.GetFloat("sfx_volume", 0.5f);
        globalMusicSource2.volume = globalMusicSource1.volume = musicVolumeSetting;
        currentFocusSource = globalMusicSource1;
    }

    public void PlaySFX(AudioClip clip)
    {
        // Find a empty AudioSource  
        foreach (AudioSource source in sfxObjects)
        {
            // If every source is busy or null, the effect is dropped; it is not queued and does
            // not cut off another sound.
            if (source != null && !source.isPlaying)
            {
                source.volume = sfxVolumeSetting;
                source.PlayOneShot(clip);
                return;
            }
        }
    }

    public void PlaySFX(string assetBundleName, string assetname)
    {
        foreach (AudioSource src in sfxObjects)
        {
            if (!src.isPlaying)
            {
                src.volume = sfxVolumeSetting;

                AssetBundleManager.RequestAssetFromBundle(assetBundleName, assetname, (success, secondsSinceRequest, asset, error) =>
                {
                    // A clip that arrives 0.1 seconds or more after the request is not played, so
                    // a slow load produces no sound.
                    if (success && secondsSinceRequest < 0.1f)
                    {
                        AudioClip clip = asset as AudioClip;

                        if (clip != null)
                        {
                            clip.LoadAudioData();
                            src.PlayOneShot(clip);
                        }
                        else
                            RxLog.Warning("Unable to play sfx with path: " + assetname);
                    }
                }, true);
                return;
            }
        }
    }

    public void PlaySFX(string path)
    {
        string assetname = path.Split('\\').SafeGetLastValue<string>();

        PlaySFX("sfx", assetname);
    }

    public float getMusicVolume()
    {
        // Reads the saved value, not the live field, so after changeMusicVolume(0.8f, false) this
        // still returns the previously saved volume.
        return PlayerPrefs.GetFloat("music_volume", 0.5f);
    }

    public float getSFXVolume()
    {
        return PlayerPrefs.GetFloat("sfx_volume", 0.5f);
    }

    public void changeMusicVolume(float vol, bool save = true)
    {
        musicVolumeSetting = vol;
        globalMusicSource2.volume = globalMusicSource1.volume = musicVolumeSetting;

        if (save)
            PlayerPrefs.SetFloat("music_volume", vol);
    }

    public void changeSFXVolume(float vol, bool save = true)
    {
        // The value is only stored here. It takes effect on the next PlaySFX, which sets each
        // source's volume as it plays.
        sfxVolumeSetting = vol;

        if (save)
            PlayerPrefs.SetFloat("sfx_volume", vol);
    }

    public void changeMusicTrack(string assetName)
    {
        // An empty name fades the current music to silence, with a time argument of 1.0, but does
        // not stop the source.
        if (assetName.Length == 0)
        {
            StartCoroutine(fadeSource(currentFocusSource, 1.0f, 0));
        }
        else
        {
            StartCoroutine(loadAndPlayMusic(
                assetName,
                (AudioClip loadedClip) =>
                {
                    crossFadeToNewMusicClip(loadedClip);
                }));
        }
    }

    private void crossFadeToNewMusicClip(AudioClip newClip)
    {
        if (currentFocusSource == globalMusicSource1)
            nextFocusSource = globalMusicSource2;
        else
            nextFocusSource = globalMusicSource1;

        nextFocusSource.clip = newClip;

        // Stops every coroutine on this component, including any fade or cross-fade in progress,
        // so no earlier fade keeps changing the volumes.
        StopAllCoroutines();
        StartCoroutine(startCrossFade(currentFocusSource, nextFocusSource, 2.0f, musicVolumeSetting));
    }

    IEnumerator loadAndPlayMusic(string assetName, OnAudioClipLoadedCallback callback)
    {
        AssetBundleLoadAssetOperation loadAsset = AssetBundleManager.LoadAssetAsync("music", assetName, typeof(AudioClip));
        yield return loadAsset;
        crossFadeToNewMusicClip(loadAsset.GetAsset<AudioClip>());
    }

    IEnumerator startCrossFade(AudioSource currentSource, AudioSource nextSource, float time, float endVol)
    {
        nextFocusSource.clip.LoadAudioData();

        // Polls every 0.1 seconds until the clip's audio data has loaded, then starts playback at
        // volume 0.
        while (nextFocusSource.clip.loadState != AudioDataLoadState.Loaded)
            yield return new WaitForSeconds(0.1f);

        nextSource.volume = 0;
        nextSource.Play();

        StartCoroutine(fadeSource(currentSource, time, 0));
        // The outgoing fade runs alongside the incoming one. Only the incoming fade is awaited
        // before the old source is stopped and its clip unloaded.
        yield return StartCoroutine(fadeSource(nextSource, time, endVol));

        currentFocusSource.Stop();
        if (currentFocusSource.clip.NonNull())
            currentFocusSource.clip.UnloadAudioData();

        currentFocusSource = nextFocusSource;
    }

    IEnumerator fadeSource(AudioSource source, float time, float endVol)
    {
        // Steps every 0.1 seconds through Utils.floatLerp, whose third argument is 0.1 × time,
        // which is 0.2 for the 2-second cross-fade. The loop ends only when the volume equals
        // endVol exactly.
        while (source.volume != endVol)
        {
            source.volume = Utils.floatLerp(source.volume, endVol, 0.1f * time, 0.01f);
            yield return new WaitForSeconds(0.1f);
        }
    }


}
