/*
 * Plays background music and sound effects through two AudioSources, with each volume set to full
 * or silent by the music and effect toggles in GameData. Awake publishes the component as the
 * static instance. Init subscribes to the GameData setting events and applies the current
 * settings, and Finished unsubscribes. Music changes go through PlayBGM, which fades with DOTween.
 * In-game effects fade the music out and schedule it to fade back after the clip ends.
 */
using UnityEngine;
using DG.Tweening;

public class AudioController : Controller
{
    public static AudioController instance;

    public AudioSource bgmAudio;
    public AudioSource sfxAudio;

    public AudioClip bgm_menu;
    public AudioClip bgm_ingame;
    
    public AudioClip sfx_success;
    public AudioClip sfx_fail;
    public AudioClip sfx_chapter;
    public AudioClip sfx_button;
    public AudioClip sfx_share;

    private void Awake()
    {
        instance = this;
    }

    protected override void Init()
    {
        GameData.onMusicSettingUpdated += OnSettingUpdated;
        GameData.onSFXSettingUpdated += OnSettingUpdated;

        OnSettingUpdated();
    }

    protected override void Finished()
    {
        GameData.onMusicSettingUpdated -= OnSettingUpdated;
        GameData.onSFXSettingUpdated -= OnSettingUpdated;
    }

    protected override void OnGameStateChangedBefore(GameState oldState, GameState newState)
    {
        
    }

    protected override void OnGameStateChangedAfter(GameState oldState, GameState newState)
    {
        // Only the return from InGame to LevelMenu switches music here; other transitions rely on
        // callers of PlayBGM.
        if(oldState == GameState.InGame && newState == GameState.LevelMenu)
        {
            PlayBGM(BGMType.Menu);
        }
    }

    public void PlayBGM(BGMType bgmType, float fadeTime = 0.3f)
    {
        if (!bgmAudio)
            return;
        
        // Killing running tweens first keeps an earlier fade, or its completion callback, from
        // overriding this one.
        bgmAudio.DOKill();

        var bgmClip = GetBGMClip(bgmType);
        if (!bgmAudio.isPlaying)
        {
            bgmAudio.loop = (bgmType != BGMType.Success);
            bgmAudio.clip = bgmClip;
            bgmAudio.DOFade(GameData.isBGM ? 1 : 0, fadeTime);
            bgmAudio.Play();
        }
        else
        {
            // When the same clip is already playing, only the volume is faded, which also brings
            // music back after PauseBGM left it playing at zero.
            if (bgmAudio.clip == bgmClip)
            {
                bgmAudio.DOFade(GameData.isBGM ? 1 : 0, fadeTime);
            }
            else if (bgmAudio.clip != bgmClip)
            {
                // For a different clip, the volume fades out linearly, then the clip is swapped
                // and restarted at the setting volume; the success clip is set not to loop.
                bgmAudio.DOFade(0, fadeTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    bgmAudio.loop = (bgmType != BGMType.Success);
                    bgmAudio.Stop();
                    bgmAudio.clip = bgmClip;
                    bgmAudio.volume = GameData.isBGM ? 1 : 0;
                    bgmAudio.Play();
                });
            }
        }
    }

    /// <summary>
    /// Pausing only fades the volume to zero over half a second; the source keeps playing, so
    /// isPlaying stays true.
    /// </summary>
    public void PauseBGM()
    {
        bgmAudio.DOKill();
        bgmAudio.DOFade(0, 0.5f).SetEase(Ease.Linear);
    }

    public void ResumeBGM()
    {
        bgmAudio.DOKill();
        bgmAudio.DOFade(GameData.isBGM ? 1 : 0, 0.5f).SetEase(Ease.Linear);
    }

    public void StopBGM(float fadeTime = 1f)
    {
        bgmAudio.DOKill();
        bgmAudio.DOFade(0, fadeTime).OnComplete(() =>
        {
            bgmAudio.Stop();
        });
    }

    public void PlayInGameSFX(SFXType_InGame sfxType)
    {
        // When effects are off, the music isn't ducked either.
        if (!GameData.isSFX)
            return;

        PauseBGM();

        var clip = GetSFXClip(sfxType);
        PlaySFX(clip);
        // The music fades back after the clip's length in seconds, so a 2 s fail clip resumes the
        // music at 2 s.
        Invoke("ResumeBGM", clip.length);
    }

    public void PlayMenuSFX(SFXType_Menu sfxType)
    {
        var clip = GetSFXClip(sfxType);
        PlaySFX(clip);
    }

    public void PlaySFX(AudioClip clip)
    {
        if (clip != null)
        {
            sfxAudio.PlayOneShot(clip);
        }
    }

    private AudioClip GetBGMClip(BGMType bgmType)
    {
        switch (bgmType)
        {
            case BGMType.Menu:
                return bgm_menu;
            case BGMType.InGame:
                return bgm_ingame;
            case BGMType.Success:
                return sfx_success;
        }
        // Unlisted values yield null, which PlaySFX skips.
        return null;
    }

    private AudioClip GetSFXClip(SFXType_InGame sfxType)
    {
        switch (sfxType)
        {
            case SFXType_InGame.Success:
                return sfx_success;
            case SFXType_InGame.Fail:
                return sfx_fail;
        }

        return null;
    }

    private AudioClip GetSFXClip(SFXType_Menu sfxType)
    {
        switch (sfxType)
        {
            case SFXType_Menu.Chapter:
                return sfx_chapter;
            case SFXType_Menu.Button:
                return sfx_button;
            case SFXType_Menu.Share:
                return sfx_share;
        }
        return null;
    }

    private void OnSettingUpdated()
    {
        bgmAudio.volume = (GameData.isBGM) ? 1 : 0;
        sfxAudio.volume = (GameData.isSFX) ? 1 : 0;
    }
}
