/*
 * Tests AudioController's music fades and the ducking under a fail sound. Each test runs engine
 * frames and then reads the music AudioSource's clip, playing state, loop flag and volume.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Music switching and the ducking of the music under a fail sound.</summary>
public class AudioTests : IDisposable
{
    readonly EngineScope scope = new EngineScope();
    readonly AudioController audio;
    readonly AudioSource music;

    public AudioTests()
    {
        audio = scope.Add<AudioController>();
        music = audio.bgmAudio = audio.gameObject.AddComponent<AudioSource>();
        audio.sfxAudio = audio.gameObject.AddComponent<AudioSource>();
        // At 44100 samples a second, each music clip lasts 60 seconds and the fail clip lasts 1
        // second. That second is the length the ducking test waits out.
        audio.bgm_menu = AudioClip.Create("menu", 44100 * 60, 1, 44100, false);
        audio.bgm_ingame = AudioClip.Create("ingame", 44100 * 60, 1, 44100, false);
        audio.sfx_fail = AudioClip.Create("fail", 44100, 1, 44100, false);
        EngineScope.Frames(1);
    }

    public void Dispose()
    {
        scope.Dispose();
    }

    static void Seconds(float seconds)
    {
        // Counts 30 frames a second, rounded: 0.1 s is 3 frames, 0.5 s is 15 and 0.7 s is 21.
        EngineScope.Frames((int)Math.Round(seconds * 30));
    }

    [Fact]
    public void ADifferentClipFadesOutThenSwaps_TheSameClipOnlyFadesBackIn()
    {
        audio.PlayBGM(BGMType.Menu);
        Seconds(0.5f);
        Assert.Equal((audio.bgm_menu, true, true, 1f), (music.clip, music.isPlaying, music.loop, music.volume));

        audio.PlayBGM(BGMType.InGame);
        Seconds(0.1f);
        Assert.Same(audio.bgm_menu, music.clip);
        Assert.InRange(music.volume, 0.6f, 0.7f);
        Seconds(0.3f);
        Assert.Equal((audio.bgm_ingame, true, 1f), (music.clip, music.isPlaying, music.volume));

        // Lowered by hand so that replaying the same clip can be seen fading back up to 1 without
        // a swap.
        music.volume = 0.2f;
        audio.PlayBGM(BGMType.InGame);
        Seconds(0.1f);
        Assert.Same(audio.bgm_ingame, music.clip);
        Assert.InRange(music.volume, 0.4f, 0.9f);
        Seconds(0.3f);
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void AFailSoundDucksTheMusic_ItComesBackAfterTheClipsLength()
    {
        audio.PlayBGM(BGMType.InGame);
        Seconds(0.5f);

        audio.PlayInGameSFX(SFXType_InGame.Fail);
        Seconds(0.5f);
        // The music stays silent at 0.5 s and 0.9 s into the 1 second fail clip, and is back at
        // full volume and still playing by 1.6 s.
        Assert.Equal(0f, music.volume, 3);
        Seconds(0.4f);
        Assert.Equal(0f, music.volume, 3);
        Seconds(0.7f);
        Assert.Equal(1f, music.volume, 3);
        Assert.True(music.isPlaying);
    }
}
