/*
 * Gives its own persistent GameObject two AudioSources: one looping source for background music
 * and one for sound effects. PlayBGM fades the current music out with FadeOutBGM, whose callback
 * starts FadeInBGM on the same source, so the two coroutines run in sequence. LateUpdate then sets
 * the volume of every AudioSource in the scene to 0.25 each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] bgmClips; // BGM音效数组
    public AudioClip[] sfxClips; // 音效音效数组
    private AudioSource bgmSource; // BGM音效源
    private AudioSource sfxSource; // 音效音效源
    public float fadeDuration = 2f; // 渐变持续时间


    private void Awake()
    {
        // Kept across scene loads, so the two sources added below survive a scene reload.
        DontDestroyOnLoad(this.gameObject);
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        bgmSource.playOnAwake = false;

        // 初始化音效音效源
        sfxSource = gameObject.AddComponent<AudioSource>();
        sfxSource.playOnAwake = false;
    }


    void Start()
    {
        StartCoroutine(FadeInBGM(0));
    }

    void LateUpdate()
    {
        // Coroutines resume before LateUpdate, so every source, these two included, ends each
        // frame at 0.25 whatever the fades wrote.
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource t in allAudioSources)
        {
            t.volume = 0.25f;
        }
    }
    /// <summary>
    /// Plays background music (BGM).
    /// </summary>
    /// <param name="index">Index of the BGM clip in the bgmClips array.</param>
    public void PlayBGM(int index)
    {
        if (index >= 0 && index < bgmClips.Length && bgmClips[index] != null && bgmSource != null)
        {
            // Asking for the clip already assigned does nothing, so the music is not restarted.
            if (bgmSource.clip == bgmClips[index])
            {
                return;
            }
            StartCoroutine(FadeOutBGM(() =>
            {
                bgmSource.clip = bgmClips[index];
                bgmSource.Play();
                StartCoroutine(FadeInBGM(index));
            }));
        }
        else
        {
            Debug.LogWarning("Invalid BGM index or clip is null.");
        }
        
    }

    /// <summary>
    /// Plays sound effect (SFX).
    /// </summary>
    /// <param name="index">Index of the SFX clip in the sfxClips array.</param>
    public void PlaySFX(int index)
    {
        if (index >= 0 && index < sfxClips.Length && sfxClips[index] != null && sfxSource != null)
        {
            // One shared source, so a new effect replaces any effect still playing.
            sfxSource.clip = sfxClips[index];
            sfxSource.Play();
        }
        else
        {
            Debug.LogWarning("Invalid SFX index or clip is null.");
        }
    }

    public void PlayDeathBGM()
    {
        // Needs bgmClips to hold at least two entries; unlike PlayBGM there is no index check and
        // no fade.
        bgmSource.clip = bgmClips[1];
        bgmSource.Play();
    }
    

    /// <summary>
    /// Stops the background music (BGM).
    /// </summary>
    public void StopBGM()
    {
        bgmSource.Stop();
    }

    public void OnGameStartButtonClick()
    {
        PlayBGM(0);
    }

    private IEnumerator FadeInBGM(int index)
    {
        // 设置音量为0
        bgmSource.volume = 0f;
        bgmSource.clip = bgmClips[index];
        bgmSource.Play();

        // 计算渐变的增量
        float startTime = Time.time;

        // 渐变增景
        while (Time.time < startTime + fadeDuration)
        {
            // Fraction of fadeDuration elapsed: with 2 seconds, 1 second in gives volume 0.5. A
            // fadeDuration of 0 skips the loop and jumps straight to 1.
            float t = (Time.time - startTime) / fadeDuration;
            bgmSource.volume = Mathf.Lerp(0f, 1f, t);
            yield return null;
        }

        // 确保音量为1
        bgmSource.volume = 1f;
    }

    // 音量由1渐变到0的协程
    private IEnumerator FadeOutBGM(System.Action onFadeOutComplete = null)
    {
        float startTime = Time.time;
        float startVolume = bgmSource.volume;

        // 渐变音量
        while (Time.time < startTime + fadeDuration)
        {
            float t = (Time.time - startTime) / fadeDuration;
            // Fades from the current volume, not from 1, so an interrupted fade-in fades out from
            // where it was.
            bgmSource.volume = Mathf.Lerp(startVolume, 0f, t);
            yield return null;
        }
        // 确保音量为等于或者低于0
        bgmSource.volume = 0f;
        // Stopped before the callback runs, so PlayBGM's callback can assign and start the next
        // clip.
        bgmSource.Stop();

        // 渐变完成后回调函数
        onFadeOutComplete?.Invoke();
    }
}
