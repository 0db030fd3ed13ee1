/*
 * Acts as the game's audio entry point, published by Awake as the static instance. Background
 * music plays on the single c_music source, and short effects go to the SoundPlay pool at
 * musicVolume. playSound and playMusic map enum values to clip fields assigned in the inspector,
 * so a new enum member needs both a matching field and a matching case. The enum sound call checks
 * GameBean.isSoundOn and the music start and resume calls check GameBean.isMusicOn, while pause,
 * stop and pitch changes act on c_music without checking either flag.
 */
using UnityEngine;

public class MusicControl : MonoBehaviour {

    /// <summary>
    /// These values are matched only by the switch in playMusic and are not used as indexes; a
    /// member with no case stops the current music and starts nothing.
    /// </summary>
    public enum musicName
    {
        bg_lobby = 0,
        bg_shop1 = 1,
        bg_shop2 = 2,
        bg_shop3 = 3,
        bg_shop4 = 4,
        bg_shop5 = 5,
        bg_shop6 = 6,
    }
    public enum soundName
    {
        ui_click = 0,
        ui_clickClose=1,
        sfx_cooking_over=2,
        ui_gold_add=3,
        ui_gem_add=4,
        ui_buy=5,
        ui_getreward=6,
        ui_lastCutTime=7,
        lev_win=8,
        lev_win2=9,
        lev_fail=10,
        lev_gold_down=11,
        lev_gold_up=12,
        lev_ribbon=13,
        lev_sell=14,
        lev_star=15,
        lev_target=16,
        lev_time_up=17,
        star_1=18,
        star_2=19,
        star_3=20,
    }

    public static MusicControl instance;
    /// <summary>
    /// Every effect started through SoundPlay gets this value as its volume; c_music's own volume
    /// is not set here.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float musicVolume;

    public AudioSource c_music;

    public AudioClip bg_lobby;
    public AudioClip bg_shop1;
    public AudioClip bg_shop2;
    public AudioClip bg_shop3;
    public AudioClip bg_shop4;
    public AudioClip bg_shop5;
    public AudioClip bg_shop6;


    public SoundPlay sPlay;


    public AudioClip ui_click;
    public AudioClip ui_clickClose;
    public AudioClip sfx_cooking_over;
    public AudioClip ui_gold_add;
    public AudioClip ui_gem_add;
    public AudioClip ui_buy;
    public AudioClip ui_getreward;
    public AudioClip ui_lastCutTime;
    public AudioClip lev_win;
    public AudioClip lev_win2;
    public AudioClip lev_fail;
    public AudioClip lev_gold_down;
    public AudioClip lev_gold_up;
    public AudioClip lev_ribbon;
    public AudioClip lev_sell;
    public AudioClip lev_star;
    public AudioClip lev_target;
    public AudioClip lev_time_up;
    public AudioClip star_1;
    public AudioClip star_2;
    public AudioClip star_3;


    void Awake()
    {
        instance = this;
    }

    public void playSound(soundName name)
    {
        // When sound is off no pooled source is touched; SoundPlay checks the same flag again
        // before playing.
        if (GameBean.isSoundOn == 1)
        {
            switch (name)
            {
                case soundName.ui_click:
                    sPlay.playSound(ui_click, musicVolume);
                    break;
                case soundName.ui_clickClose:
                    sPlay.playSound(ui_clickClose, musicVolume);
                    break;
                case soundName.sfx_cooking_over:
                    sPlay.playSound(sfx_cooking_over, musicVolume);
                    break;
                case soundName.ui_gold_add:
                    sPlay.playSound(ui_gold_add, musicVolume);
                    break;
                case soundName.ui_gem_add:
                    sPlay.playSound(ui_gem_add, musicVolume);
                    break;
                case soundName.ui_buy:
                    sPlay.playSound(ui_buy, musicVolume);
                    break;
                case soundName.ui_getreward:
                    sPlay.playSound(ui_getreward, musicVolume);
                    break;
                case soundName.ui_lastCutTime:
                    sPlay.playSound(ui_lastCutTime, musicVolume);
                    break;
                case soundName.lev_win:
                    sPlay.playSound(lev_win, musicVolume);
                    break;
                case soundName.lev_win2:
                    sPlay.playSound(lev_win2, musicVolume);
                    break;
                case soundName.lev_fail:
                    sPlay.playSound(lev_fail, musicVolume);
                    break;
                case soundName.lev_gold_down:
                    sPlay.playSound(lev_gold_down, musicVolume);
                    break;
                case soundName.lev_gold_up:
                    sPlay.playSound(lev_gold_up, musicVolume);
                    break;
                case soundName.lev_ribbon:
                    sPlay.playSound(lev_ribbon, musicVolume);
                    break;
                case soundName.lev_sell:
                    sPlay.playSound(lev_sell, musicVolume);
                    break;
                case soundName.lev_star:
                    sPlay.playSound(lev_star, musicVolume);
                    break;
                case soundName.lev_target:
                    sPlay.playSound(lev_target, musicVolume);
                    break;
                case soundName.lev_time_up:
                    sPlay.playSound(lev_time_up, musicVolume);
                    break;
                case soundName.star_1:
                    sPlay.playSound(star_1, musicVolume);
                    break;
                case soundName.star_2:
                    sPlay.playSound(star_2, musicVolume);
                    break;
                case soundName.star_3:
                    sPlay.playSound(star_3, musicVolume);
                    break;
            }
        }

    }

    /// <summary>
    /// 播放点击等音效.
    /// </summary>
    /// <returns>The sound.</returns>
    /// <param name="clip">Clip.</param>
    public AudioSource playSound(AudioClip clip)
    {
       // This overload does not check isSoundOn itself, so SoundPlay still sets up a pooled source
       // and plays it only if sound is on. It returns null when every pooled source is busy.
       return sPlay.playSound(clip, musicVolume);
    }

    /// <summary>
    /// 播放点击等音效.
    /// </summary>
    /// <returns>The sound.</returns>
    /// <param name="clip">Clip.</param>
    public AudioSource playSoundLoop(AudioClip clip)
    {
        // A looping source keeps playing until the caller stops it, so the caller needs to keep
        // the returned source; null comes back when the pool is exhausted.
        return sPlay.playSoundLoop(clip, musicVolume);
    }

    /// <summary>
    /// 获取音效.
    /// </summary>
    /// <returns>The sound.</returns>
    /// <param name="clip">Clip.</param>
    public AudioSource getAudioSourceLoop(AudioClip clip)
    {
        // Configures a looping source without starting it. Because a source that is not playing
        // still counts as idle, a later request can take the same source before the caller plays
        // it.
        return sPlay.getAudioSourceLoop(clip, musicVolume);
    }


    /// <summary>
    /// 播放背景音乐.
    /// </summary>
    /// <param name="name">Name.</param>
    public void playMusic(musicName name)
    {
        // With music off the request is ignored and the current clip is left as it is.
        if (GameBean.isMusicOn == 1)
        {
            if (c_music)
            {
                // Because playback stops before the switch, a name without a case leaves the music
                // silent.
                c_music.Stop();
            }

            switch (name)
            {
                case musicName.bg_lobby:
                    setMusicClip(bg_lobby);
                    break;
                case musicName.bg_shop1:
                    setMusicClip(bg_shop1);
                    break;
                case musicName.bg_shop2:
                    setMusicClip(bg_shop2);
                    break;
                case musicName.bg_shop3:
                    setMusicClip(bg_shop3);
                    break;
                case musicName.bg_shop4:
                    setMusicClip(bg_shop4);
                    break;
                case musicName.bg_shop5:
                    setMusicClip(bg_shop5);
                    break;
                case musicName.bg_shop6:
                    setMusicClip(bg_shop6);
                    break;
            }
        }
    }

    /// <summary>
    /// 暂停音乐.
    /// </summary>
    public void pauseMusic()
    {
        // Pause keeps the playback position, so resamePlayMusic continues from there; stopMusic
        // resets the position instead.
        if (c_music)
        {
            c_music.Pause();
        }
    }

    /// <summary>
    /// 继续播放音乐.
    /// </summary>
    public void resamePlayMusic()
    {
        // Resuming respects the music flag, so music that was paused and then switched off stays
        // silent.
        if (GameBean.isMusicOn == 1)
        {
            if (c_music)
            {
                c_music.Play();
            }
        }
    }

    /// <summary>
    /// 关闭音乐.
    /// </summary>
    public void stopMusic()
    {
        if (c_music)
        {
            c_music.Stop();
        }
    }

    /// <summary>
    /// Tying pitch to the time scale changes speed and tone together; a value of 1.5 plays the
    /// music faster and higher.
    /// </summary>
    public void setMusicSpeed(float timeScale)
    {
        if (c_music)
        {
            c_music.pitch = timeScale;
        }
    }

    /// <summary>
    /// 设置音乐片段，并且播放.
    /// </summary>
    /// <param name="clip">Clip.</param>
    private void setMusicClip(AudioClip clip)
    {
        // Stopping before swapping the clip makes the new clip start from its beginning.
        if (c_music)
        {
            c_music.Stop();
            c_music.clip = clip;
            c_music.Play();
        }
    }
}
