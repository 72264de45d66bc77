/*
 * Plays background music and sound effects for gameplay and menus through two shared AudioSources,
 * so two effects can overlap. The source sound carries most effects, and sound2 carries looping or
 * delayed ones. InitGameAudio and InitUIAudio load clips lazily from Resources but do nothing on
 * low quality, which leaves those clips null and their effects silent. Start reads the music and
 * sound switches from saved settings, and most in-match effects are skipped while a replay is
 * running.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 音效管理器。
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    #region Member field

    public AudioClip buttonClick;

    public GameObject music;

    public AudioSource sound;
    public AudioSource sound2;

    public AudioSource musicSource;

    /// <summary>
    /// Music tracks, chosen by index in PlayBGM.
    /// </summary>
    public AudioClip[] bgm;

    private AudioClip closeDoor;
    private AudioClip electric;
    private AudioClip ice;
    private AudioClip launch;
    private AudioClip wave;
    private AudioClip stop;
    private AudioClip fuel;
    private AudioClip steel;
    private AudioClip spike;
    private AudioClip mine;
    private AudioClip ballExplosion;
    private AudioClip carCollision;
    private AudioClip carExplosion;
    private AudioClip ballHit;
    private AudioClip countDown;

    private AudioClip gameOver;
    private AudioClip winOver;
    private AudioClip score;
    private AudioClip cheer;

    private AudioClip boost;

    private AudioClip[] stars;
    private AudioClip uiWin;
    private AudioClip uiLose;

    private AudioClip uiGarage;
    private AudioClip uiTab;
    private AudioClip uiEquip;
    private AudioClip uiReward;
    private AudioClip uiLuckyBuy;
    private AudioClip uiLuckyCoin;
    private AudioClip uiLuckyTurn;
    private AudioClip uiLuckySuper;
    private AudioClip uiScrews;
    private AudioClip uiGems;
    private AudioClip uiUnlock;

    /// <summary>
    /// Read from saved settings in Start; SetMusic keeps isMusicOn in step with the music object.
    /// </summary>
    internal bool isMusicOn = true;
    internal bool isSoundOn = true;
    #endregion

    #region Unity event functions

    private void Start()
    {
        isMusicOn = GameDataManager.Instance.gameSetting.isMusicOn;
        isSoundOn = GameDataManager.Instance.gameSetting.isSoundOn;
        SetMusic(isMusicOn);
    }
    #endregion

    #region Methods

    public void PlayBGM(int idx)
    {
        // A null array, an index past the end or an empty slot is ignored.
        if (bgm == null || bgm.Length <= idx || bgm[idx] == null) return;

        // The clip is assigned even when music is off, so a later SetMusic(true) plays the chosen
        // track.
        musicSource.clip = bgm[idx];
        if (!isMusicOn) return;
        
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void ButtonClick()
    {
        PlaySfx(buttonClick, 0.4f);
    }

    public void SetMusic(bool on)
    {
        if (on)
        {
            // Music plays only when the music object is assigned, but isMusicOn records the switch
            // either way.
            if (music)
            {
                music.SetActiveRecursively(true);
                musicSource.Play();
            }
        }
        else
        {
            if (music)
                music.SetActiveRecursively(false);
        }
        isMusicOn = on;
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    void PlaySfx(AudioClip audioClip, float volume = 0.6f)
    {
        // All effects here share one source, so starting a clip cuts off whatever that source was
        // playing.
        if (!isSoundOn || audioClip == null) return;
        // A repeat of the clip that is already playing is dropped until that clip is 20% through.
        // For a 44100-sample clip, requests before sample 8820 are ignored.
        if (sound.clip == audioClip && sound.isPlaying && audioClip.samples * 0.2f > sound.timeSamples) return;
        sound.volume = volume;
        sound.clip = audioClip;
        sound.Play();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    void PlaySfx2(AudioClip audioClip, float volume = 0.6f, bool isLoop = false)
    {
        if (!isSoundOn || audioClip == null) return;
        if (sound2.clip == audioClip && sound2.isPlaying && audioClip.samples * 0.2f > sound2.timeSamples) return;
        // loop is set on every call, so a one-shot played after a looping clip does not keep
        // looping.
        sound2.loop = isLoop;
        sound2.volume = volume;
        sound2.clip = audioClip;
        sound2.Play();
    }

    void StopSfx2(AudioClip clip)
    {
        // Stops only when the given clip is the current one, so stopping boost leaves a different
        // clip on sound2 playing.
        if (sound2.clip == clip && sound2.isPlaying)
            sound2.Stop();
    }

    /// <summary>
    /// 加载音效
    /// </summary>
    public AudioClip LoadSfx(string name)
    {
        // On low quality nothing loads and callers get null, which PlaySfx treats as silence. The
        // name is a path relative to a Resources folder.
        if (QualityManager.CurrentQuality == Quality.Low) return null;
        return Resources.Load(name) as AudioClip;
    }

    public void HitBall(float volumn = 0.6f)
    {
        // In-match effects return early during a replay.
        if (Replay.Instance.isReplay) return;
        PlaySfx(ballHit, volumn);
    }

    public void PlayCountDown()
    {
        if (Replay.Instance.isReplay) return;
        PlaySfx(countDown, 0.6f);
    }

    public void GetWeapon()
    {
        // Picking up a weapon reuses the fuel pickup sound at volume 0.3.
        PlayPropSfx(PropType.SpeedBallSmall);
    }

    public void PlayPropSfx(PropType prop)
    {
        if (Replay.Instance.isReplay) return;
        // Prop types without a case play nothing.
        switch (prop)
        {
            case PropType.Shield:
                PlaySfx(steel, 0.6f);
                break;
            case PropType.SpeedBallSmall:
            case PropType.SpeedBallBig:
                PlaySfx(fuel, 0.3f);
                break;
            case PropType.TimeStop:
                PlaySfx(stop, 0.6f);
                break;
            case PropType.Wave:
                PlaySfx(wave, 0.6f);
                break;
            case PropType.Ice:
                PlaySfx(ice, 0.6f);
                break;
            case PropType.Missile:
            case PropType.Claw:
            case PropType.SeekMissile:
                PlaySfx(launch, 0.6f);
                break;
            case PropType.SolidDoor:
                PlaySfx(closeDoor, 0.6f);
                break;
        }
    }

    public void BallExplosion()
    {
        if (Replay.Instance.isReplay) return;
        PlaySfx(ballExplosion, 0.6f);
        // The score hooter goes to sound2 0.2 s later, so it does not cut off the explosion on the
        // main source. It is skipped when the explosion clip was not loaded.
        if (ballExplosion) StartCoroutine(PlayDelay(0.2f, score));
    }

    /// <summary>
    /// 开场
    /// </summary>
    public void GameStart_Go()
    {
        if (Replay.Instance.isReplay) return;
        PlaySfx(score, 0.8f);
    }

    IEnumerator PlayDelay(float time, AudioClip clip)
    {
        yield return Yielder.GetWaitForSeconds(time);
        PlaySfx2(clip, 0.6f, false);
    }

    /// <summary>
    /// 碰撞
    /// </summary>
    public void CarCollision()
    {
        if (Replay.Instance.isReplay) return;
        PlaySfx(carCollision, 0.6f);
    }

    /// <summary>
    /// 撞击爆炸
    /// </summary>
    public void CarExplosion()
    {
        if (Replay.Instance.isReplay) return;
        PlaySfx(carExplosion, 0.6f);
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver()
    {
        // Unlike the in-match effects, this one is not skipped during a replay.
        PlaySfx(gameOver, 0.6f);
    }
    /// <summary>
    /// 加速音
    /// </summary>
    public void Boost()
    {
        // Loops on sound2 until StopBoost stops it.
        PlaySfx2(boost, 0.6f, true);
    }
    public void StopBoost()
    {
        StopSfx2(boost);
    }
    #endregion

    #region InGame
    public void InitGameAudio()
    {
        if (QualityManager.CurrentQuality == Quality.Low) return;
        // Each clip is loaded only while its field is null, so repeated calls reuse loaded clips
        // and retry any that failed.
        if (closeDoor == null) closeDoor = LoadSfx("Audio/gameplay_closedoor");
        if (electric == null) electric = LoadSfx("Audio/gameplay_electric");
        if (ice == null) ice = LoadSfx("Audio/gameplay_icewave");
        if (launch == null) launch = LoadSfx("Audio/gameplay_launch");
        if (wave == null) wave = LoadSfx("Audio/gameplay_shockwave");
        if (stop == null) stop = LoadSfx("Audio/gameplay_stopwatch");
        if (fuel == null) fuel = LoadSfx("Audio/gameplay_collectfuel");
        if (steel == null) steel = LoadSfx("Audio/gameplay_steel");
        if (spike == null) spike = LoadSfx("Audio/gameplay_sting");
        if (mine == null) mine = LoadSfx("Audio/gameplay_trap");
        if (ballExplosion == null) ballExplosion = LoadSfx("Audio/gameplay_ballcrash_2");
        if (carCollision == null) carCollision = LoadSfx("Audio/gameplay_collision");
        if (carExplosion == null) carExplosion = LoadSfx("Audio/gameplay_carcrash");
        if (countDown == null) countDown = LoadSfx("Audio/gameplay_countdown");
        if (ballHit == null) ballHit = LoadSfx("Audio/gameplay_hitball_2");
        if (gameOver == null) gameOver = LoadSfx("Audio/gameplay_overhooter");
        if (score == null) score = LoadSfx("Audio/gameplay_scorehooter");
        if (cheer == null) cheer = LoadSfx("Audio/gameplay_cheer");
        if (boost == null) boost = LoadSfx("Audio/gameplay_speedup");
        // The star array is built only once; a star clip that failed to load stays null and plays
        // nothing.
        if (stars == null)
        {
            stars = new AudioClip[3];
            stars[0] = LoadSfx("Audio/Star1");
            stars[1] = LoadSfx("Audio/Star2");
            stars[2] = LoadSfx("Audio/Star3");
        }
        if (uiWin == null) uiWin = LoadSfx("Audio/UI_success");
        if (uiLose == null) uiLose = LoadSfx("Audio/UI_lose");
    }

    public void PlayUnlock()
    {
        PlaySfx(uiUnlock, 0.6f);
    }

    public void PlayWinOrLose(bool win)
    {
        if (win)
            PlaySfx(uiWin, 0.5f);
        else
            PlaySfx(uiLose, 0.5f);
    }

    public void PlayGetStar(int idx)
    {
        // Indexes past the end of the array are ignored.
        if (stars != null && stars.Length > idx)
        {
            PlaySfx(stars[idx], 0.6f);
        }
    }
    #endregion

    #region UI
    public void InitUIAudio()
    {
        // UI clips load the same way. uiUnlock is loaded only here, so PlayUnlock stays silent
        // until this method has run.
        if (QualityManager.CurrentQuality == Quality.Low) return;
        if (uiGarage == null) uiGarage = LoadSfx("Audio/UI_switch");
        if (uiTab == null) uiTab = LoadSfx("Audio/UI_tag");
        if (uiEquip == null) uiEquip = LoadSfx("Audio/UI_equip");
        if (uiReward == null) uiReward = LoadSfx("Audio/UI_reward");
        if (uiLuckyBuy == null) uiLuckyBuy = LoadSfx("Audio/UI_luckybuy");
        if (uiLuckyCoin == null) uiLuckyCoin = LoadSfx("Audio/UI_luckycoin");
        if (uiLuckyTurn == null) uiLuckyTurn = LoadSfx("Audio/UI_luckyturn");
        if (uiLuckySuper == null) uiLuckySuper = LoadSfx("Audio/UI_luckysuper");
        if (uiGems == null) uiGems = LoadSfx("Audio/UI_getgems");
        if (uiScrews == null) uiScrews = LoadSfx("Audio/UI_getscrews");
        if (uiUnlock == null) uiUnlock = LoadSfx("Audio/UI_fire");
    }

    public void UI_ChangeToGarage()
    {
        PlaySfx(uiGarage, 0.6f);
    }

    public void UI_Tab()
    {
        PlaySfx(uiTab, 0.6f);
    }

    public void Equip()
    {
        PlaySfx(uiEquip, 0.6f);
    }

    public void Reward()
    {
        PlaySfx(uiReward, 0.6f);
    }

    public void LuckyBuy()
    {
        PlaySfx(uiLuckyBuy, 0.6f);
    }

    public void LuckySpin()
    {
        PlaySfx(uiLuckyCoin, 0.6f);
    }

    public void LuckyTurn()
    {
        // A looping spin sound on sound2, ended by StopTurn.
        PlaySfx2(uiLuckyTurn, 0.6f, true);
    }

    public void StopTurn()
    {
        StopSfx2(uiLuckyTurn);
    }

    public void LuckySuper()
    {
        PlaySfx(uiLuckySuper, 0.6f);
    }

    public void GetScrew()
    {
        PlaySfx(uiScrews, 0.6f);
    }

    public void GetGem()
    {
        PlaySfx(uiGems, 0.6f);
    }
    #endregion
}
