using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lannelio;

/// <summary>
/// 聲音管理
/// </summary>
public class BRILALIN_SoundMgr : MonoBehaviour
{
    /// <summary>
    /// 線上BGM，發獎10次內
    /// </summary>
    public List<AudioClip> BGM_NORMAL;
    /// <summary>
    /// 工房BGM
    /// </summary>
    public AudioClip BGM_SPIDER;
    /// <summary>
    /// 宮廷BGM
    /// </summary>
    public AudioClip BGM_PRINCESS;
    /// <summary>
    /// 洗髓BGM
    /// </summary>
    public AudioClip BGM_DRAGON;
    /// <summary>
    /// 太武BGM
    /// </summary>
    public AudioClip BGM_GOD;

    /// <summary>
    /// 下注音效
    /// </summary>
    public List<AudioClip> NOR_SE_BET;
    /// <summary>
    /// 下注確認音效
    /// </summary>
    public AudioClip NOR_SE_CONFIRM;
    /// <summary>
    /// 下注清除音效
    /// </summary>
    public AudioClip NOR_SE_CLEAR;
    /// <summary>
    /// 下注錯誤音效，不足或超出最大投注
    /// </summary>
    public AudioClip NOR_SE_ERR;
    /// <summary>
    /// 按鍵通用音效
    /// </summary>
    public AudioClip NOR_SE_BTN;
    /// <summary>
    /// 贏分音效
    /// </summary>
    public AudioClip NOR_SE_TAKE;
    /// <summary>
    /// 開獎燈號開始
    /// </summary>
    public AudioClip NOR_SE_LIGHT_START;
    /// <summary>
    /// 開獎燈號跑
    /// </summary>
    public AudioClip NOR_SE_LIGHT_RUN;
    /// <summary>
    /// 開獎燈號停止中
    /// </summary>
    public AudioClip NOR_SE_LIGHT_STOPING;
    /// <summary>
    /// 開獎燈號停止
    /// </summary>
    public AudioClip NOR_SE_LIGHT_STOP;
    /// <summary>
    /// 倒數321開始
    /// </summary>
    public AudioClip NOR_SE_CD321;
    /// <summary>
    /// 開獎輪轉
    /// </summary>
    public AudioClip NOR_SE_REEL;
    /// <summary>
    /// 進入battle
    /// </summary>
    public AudioClip NOR_SE_INTO_BATTLE;
    /// <summary>
    /// 超時警示音
    /// </summary>
    public AudioClip NOR_SE_TIMEOUT;
    /// <summary>
    /// 切換比值
    /// </summary>
    public AudioClip NOR_SE_CHG_RATE;
    /// <summary>
    /// 續押效果
    /// </summary>
    public AudioClip NOR_SE_REBET;

    /// <summary>
    /// 贏分單次跳分
    /// </summary>
    public AudioClip NOR_SE_WIN_RUN;
    /// <summary>
    /// 贏分單次跳分完
    /// </summary>
    public AudioClip NOR_SE_WIN_STOP;
    /// <summary>
    /// 贏分跳分音效結束 (尾音)
    /// </summary>
    public AudioClip NOR_SE_WIN_END;
    /// <summary>
    /// 贏分跳分音效結束，某些情況會跟runner ＝ stop
    /// </summary>
    public AudioClip NOR_SE_WIN_HIT;
    /// <summary>
    /// 贏分YELL1
    /// </summary>
    public AudioClip NOR_SE_SYMBOL_MONKEY;
    /// <summary>
    /// 贏分YELL2
    /// </summary>
    public AudioClip NOR_SE_SYMBOL_MONK;
    /// <summary>
    /// 贏分YELL3
    /// </summary>
    public AudioClip NOR_SE_SYMBOL_BOY;
    /// <summary>
    /// 贏分YELL4
    /// </summary>
    public AudioClip NOR_SE_SYMBOL_BULL;
    /// <summary>
    /// 結算框出現
    /// </summary>
    public AudioClip NOR_SE_RUSULT_FRAME;
    /// <summary>
    /// 贏分GOOD
    /// </summary>
    public AudioClip NOR_SE_AWARD_BIG;
    /// <summary>
    /// 結算出現VS
    /// </summary>
    public AudioClip NOR_SE_VS;
    /// <summary>
    /// 得獎gogo
    /// </summary>
    public AudioClip NOR_SE_BONUS_SHOW;
    /// <summary>
    /// 得獎gogo文字停止聲音
    /// </summary>
    public AudioClip NOR_SE_BONUS_STOP;


    #region 新版特選音效資料
    
    /// <summary>
    /// 開始及總獎分跳動
    /// </summary>
    public AudioClip FT_SE_HIT;
    /// <summary>
    /// 怪物移動及出棒
    /// </summary>
    public AudioClip FT_SE_NORMAL;
    /// <summary>
    /// 出棒或DEBUFF
    /// </summary>
    public AudioClip FT_SE_LOSE;
    /// <summary>
    /// 贏分贏分音效用，打中怪物
    /// </summary>
    public AudioClip FT_SE_MONKEY_WIN;
    /// <summary>
    /// 金箍棒播放時
    /// </summary>
    public AudioClip FT_SE_STICK;
    /// <summary>
    /// 火攻播放時
    /// </summary>
    public AudioClip FT_SE_FIRE;
    /// <summary>
    /// 冰凍播放時
    /// </summary>
    public AudioClip FT_SE_ICE;
    /// <summary>
    /// 旋風播放時
    /// </summary>
    public AudioClip FT_SE_WIND;
    /// <summary>
    /// 迷幻播放時
    /// </summary>
    public AudioClip FT_SE_POISON;
    /// <summary>
    /// SE屬性，分數快結束時Jackpot
    /// </summary>
    public AudioClip FT_SE_BIG_WIN;

    #endregion

    #region 聲優資料

    /// <summary>
    /// 台詞_請下注
    /// </summary>
    public AudioClip NOR_VOICE_PLEASE_BET;
    /// <summary>
    /// 台詞_下注截止
    /// </summary>
    public AudioClip NOR_VOICE_STOP_BET;

    /// <summary>
    /// 台詞_莊
    /// </summary>
    public AudioClip NOR_VOICE_BAKER;
    /// <summary>
    /// 台詞_和
    /// </summary>
    public AudioClip NOR_VOICE_TIE;
    /// <summary>
    /// 台詞_閑
    /// </summary>
    public AudioClip NOR_VOICE_PLEAYER;

    /// <summary>
    /// 台詞_花果山_紅
    /// </summary>
    public AudioClip NOR_VOICE_MONKEY_R;
    /// <summary>
    /// 台詞_花果山_綠
    /// </summary>
    public AudioClip NOR_VOICE_MONKEY_G;
    /// <summary>
    /// 台詞_花果山_黃
    /// </summary>
    public AudioClip NOR_VOICE_MONKEY_Y;

    /// <summary>
    /// 台詞_牧童_紅
    /// </summary>
    public AudioClip NOR_VOICE_BOY_R;
    /// <summary>
    /// 台詞_牧童_綠
    /// </summary>
    public AudioClip NOR_VOICE_BOY_G;
    /// <summary>
    /// 台詞_牧童_黃
    /// </summary>
    public AudioClip NOR_VOICE_BOY_Y;

    /// <summary>
    /// 台詞_唐僧_紅
    /// </summary>
    public AudioClip NOR_VOICE_MONK_R;
    /// <summary>
    /// 台詞_唐僧_綠
    /// </summary>
    public AudioClip NOR_VOICE_MONK_G;
    /// <summary>
    /// 台詞_唐僧_黃
    /// </summary>
    public AudioClip NOR_VOICE_MONK_Y;

    /// <summary>
    /// 台詞_牛魔王_紅
    /// </summary>
    public AudioClip NOR_VOICE_BULL_R;
    /// <summary>
    /// 台詞_牛魔王_綠
    /// </summary>
    public AudioClip NOR_VOICE_BULL_G;
    /// <summary>
    /// 台詞_牛魔王_黃
    /// </summary>
    public AudioClip NOR_VOICE_BULL_Y;

    /// <summary>
    /// 台詞_高倍率
    /// </summary>
    public AudioClip NOR_VOICE_HIGH_ODDS;
    /// <summary>
    /// 台詞_留下最後贏家
    /// </summary>
    public AudioClip NOR_VOICE_LAST_1;
    /// <summary>
    /// 台詞_決一勝負
    /// </summary>
    public AudioClip NOR_VOICE_LAST_2;
    /// <summary>
    /// 台詞_終極對決
    /// </summary>
    public AudioClip NOR_VOICE_LAST_3;
    /// <summary>
    /// 台詞_隨機亂下
    /// </summary>
    public AudioClip NOR_VOICE_RANDOM;
    /// <summary>
    /// 台詞_同方向
    /// </summary>
    public AudioClip NOR_VOICE_SAME_PEOPLE;
    /// <summary>
    /// 台詞_四面夾攻
    /// </summary>
    public AudioClip NOR_VOICE_FOUR_SIDE;
    /// <summary>
    /// 台詞_眾志成城
    /// </summary>
    public AudioClip NOR_VOICE_FOUR_PEOPLE;
    /// <summary>
    /// 台詞_全壓花果山
    /// </summary>
    public AudioClip NOR_VOICE_ALL_MONKEY;
    /// <summary>
    /// 台詞_全壓牧童
    /// </summary>
    public AudioClip NOR_VOICE_ALL_BOY;
    /// <summary>
    /// 台詞_全壓唐僧
    /// </summary>
    public AudioClip NOR_VOICE_ALL_MONK;
    /// <summary>
    /// 台詞_全壓牛魔王
    /// </summary>
    public AudioClip NOR_VOICE_ALL_BULL;
    /// <summary>
    /// 台詞_全壓紅獅獸
    /// </summary>
    public AudioClip NOR_VOICE_ALL_RED;
    /// <summary>
    /// 台詞_全壓黃鹿王
    /// </summary>
    public AudioClip NOR_VOICE_ALL_YELLOW;
    /// <summary>
    /// 台詞_全壓綠蛇仙
    /// </summary>
    public AudioClip NOR_VOICE_ALL_GREEN;
    /// <summary>
    /// 台詞_全壓燈光獸
    /// </summary>
    public AudioClip NOR_VOICE_ALL_LIGHT;
    /// <summary>
    /// 台詞_恭喜獲得獎金
    /// </summary>
    public AudioClip NOR_VOICE_BONUS;

    /// <summary>
    /// 特選額外台詞_太武-你們通通該死啦_施法
    /// </summary>
    public List<AudioClip> FT_VOICE_MONKEY;
    /// <summary>
    /// 特選額外台詞_工房-我想吃TA_施法
    /// </summary>
    public AudioClip FT_VOICE_SPIDER;
    /// <summary>
    /// 特選額外台詞_宮廷-我想要TA的頭殼_施法
    /// </summary>
    public AudioClip FT_VOICE_PRINCESS;
    /// <summary>
    /// 特選額外台詞_洗髓-數TA第3根鬚_施法
    /// </summary>
    public AudioClip FT_VOICE_DRAGON;
    /// <summary>
    /// 特選額外台詞_頂尖-留下最後贏家_施法
    /// </summary>
    public AudioClip FT_VOICE_GOD;
    /// <summary>
    /// 特選額外台詞_開始特選前的台詞
    /// </summary>
    public AudioClip FT_VOICE_MONKEY_YELL;
    /// <summary>
    /// 特選額外台詞_CD完後場地瞬間開始售貨員瘋狂採購 且播放此台詞
    /// </summary>
    public AudioClip FT_VOICE_MAD_START;

    #endregion

    public readonly float DEF_BGM_VOLUME = 1f;
    public readonly float DEF_SOUND_VOLUME = 0.5f;

    /// <summary>
    /// 播放給iGaming Manager或Java Manager用的變數, inspector不顯示
    /// </summary>
    [HideInInspector]
    public AudioClip m_clipBgm;
    /// <summary>
    /// iGaming manager
    /// </summary>
    private SoundManager m_SndMgr;
    /// <summary>
    /// 播放延遲用，中斷時須停止
    /// </summary>
    private IEnumerator m_delay;
    /// <summary>
    /// 等待播放參考初始值
    /// </summary>
    private long m_lSetWaitTime;
    /// <summary>
    /// 等待播放時間
    /// </summary>
    private float m_fWaitTime;

    void Start()
    {
        // If no shared sound manager exists, one is built with a music and a sound AudioSource
        // child, plus an AudioListener on the first camera found when none exists.
        m_SndMgr = SoundManager.Instance();
        if (m_SndMgr == null)
        {
            AudioListener audioListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (audioListener == null)
            {
                Camera c = FindObjectOfType(typeof(Camera)) as Camera;
                if (c != null) audioListener = c.gameObject.AddComponent<AudioListener>();
            }

            if (audioListener != null)
            {
                GameObject go = new GameObject();

                GameObject musicAudioSource = new GameObject();
                musicAudioSource.transform.parent = go.transform;
                musicAudioSource.name = "musicAudioSource";
                musicAudioSource.AddComponent<AudioSource>();

                GameObject soundAudioSource = new GameObject();
                soundAudioSource.transform.parent = go.transform;
                soundAudioSource.name = "soundAudioSource";
                soundAudioSource.AddComponent<AudioSource>();

                go.name = "SoundManager";

                m_SndMgr = go.AddComponent<SoundManager>();
            }
        }
        // If neither a listener nor a camera is found, m_SndMgr stays null and these calls throw.
        m_SndMgr.SetMusicVolume(DEF_BGM_VOLUME);
        m_SndMgr.SetSoundVolume(DEF_SOUND_VOLUME);
        // The component is disabled since it has no per-frame work; its methods can still be
        // called.
        enabled = false;
    }
    void OnDestroy()
    {
        if (m_delay != null)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }
    }
    public void Play(AudioClip clip, bool isBGM = false, float volume = -1, int channel = -1, float volume_offset = 0, bool bLoop = false)
    {
        if (clip != null && m_SndMgr != null)
        {
            // A channel other than -1 plays through the ordered player and ignores isBGM and
            // volume; -1 uses the plain player, and volume is applied only when 0 or higher.
            if (channel != -1)
            {
                m_SndMgr.PlaySoundByOrder(channel, clip, volume_offset, bLoop);
            }
            else
            {
                if (!isBGM) { m_SndMgr.PlaySound(clip); }
                else { m_SndMgr.PlayMusic(clip); }
                if (volume >= 0.0f) { setVolume(volume, isBGM); }
            }
        }
    }
    /// <summary>
    /// 延遲播放
    /// </summary>
    /// <param name="clip">播放聲音檔</param>
    /// <param name="delayTime">延遲秒時 (sec)</param>
    /// <param name="isBGM">是否為BGM</param>
    /// <param name="volume">音量大小 -1:不改變</param>
    /// <param name="channel">-1:用GMD player 0~6:用MJ player</param>
    /// <param name="volume_offset">增加音量負數:變小 正數:變大</param>
    /// <param name="bLoop">是否loop</param>
    public void DelayPlay(AudioClip clip, float delayTime, bool isBGM = false, float volume = -1, int channel = -1, float volume_offset = 0, bool bLoop = false)
    {
        if (clip != null)
        {
            // Only the latest delayed clip is kept in m_delay, so StopSound cancels only that one
            // and earlier pending clips still play.
            m_delay = _waitToPlay(clip, delayTime, isBGM, volume, channel, volume_offset, bLoop);
            StartCoroutine(m_delay); 
        }
    }
    /// <summary>
    /// 延遲播放內容
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="delayTime"></param>
    /// <param name="isBGM"></param>
    /// <param name="volume"></param>
    /// <param name="channel"></param>
    /// <param name="volume_offset"></param>
    /// <param name="bLoop"></param>
    /// <returns></returns>
    IEnumerator _waitToPlay(AudioClip clip, float delayTime, bool isBGM, float volume, int channel = -1, float volume_offset = 0, bool bLoop = false)
    {
        yield return new WaitForSeconds(delayTime);
        Play(clip, isBGM, volume, channel, volume_offset, bLoop);
        StopCoroutine(_waitToPlay(clip, delayTime, isBGM, volume, channel, volume_offset, bLoop));
    }
    /// <summary>
    /// 設定等待時間
    /// </summary>
    /// <param name="waitTime">時間</param>
    public void setWaitPlayTime(float waitTime)
    {
        // Keeps whichever wait ends later: the new time replaces the old only when less than
        // waitTime remains. Ticks are 100 ns, so a factor of 0.0000001 turns them into seconds.
        long llNow = DateTime.Now.Ticks;
        // With 3 s set 1 s ago, 2 s remain; a request for 2.5 s replaces it and a request for 1.5
        // s is dropped.
        if (m_lSetWaitTime == 0 ||
            m_fWaitTime - (llNow - m_lSetWaitTime) * 0.0000001 < waitTime)
        {
            m_fWaitTime = waitTime;
            m_lSetWaitTime = llNow;
        }
    }
    /// <summary>
    /// 等待聲音播放
    /// </summary>
    /// <param name="clip">播放聲音檔</param>
    /// <param name="volume">音量大小</param>
    /// <returns>等待時間</returns>
    public float WaitPlay(AudioClip clip, float volume = -1f)
    {
        long llNow = DateTime.Now.Ticks;
        // Remaining time of the stored wait; it is negative if the wait has already passed, which
        // WaitForSeconds treats as no delay.
        float fResult = (float)(m_fWaitTime - ((llNow - m_lSetWaitTime) * 0.0000001));
        DelayPlay(clip, fResult, false, volume);
        // Both values are cleared so the next setWaitPlayTime starts fresh.
        m_fWaitTime = 0;
        m_lSetWaitTime = 0;
        return fResult;
    }
    public void StopSoundByOrder(int order)
    {
        m_SndMgr.StopSoundbyOrder(order);
    }
    public void StopSound()
    {
        if (m_SndMgr != null)
        {
            m_SndMgr.StopSound(false);
        }

        if (m_delay != null)
        {
            StopCoroutine(m_delay);
        }
    }
    public void StopMusic()
    {
        if (m_SndMgr != null)
        {
            m_SndMgr.RemoveMusic();
        }
    }
    public void PlayBGM(int index)
    {
        // The index must lie within BGM_NORMAL; it is not checked here.
        m_clipBgm = BGM_NORMAL[index];
        Play(m_clipBgm, true, DEF_BGM_VOLUME);
    }
    public void setVolume(float value, bool isBGM)
    {
        if (isBGM) { m_SndMgr.SetMusicVolume(value); }
        else { m_SndMgr.SetSoundVolume(value); }
    }
}
