/*
 * Routes jackpot clips to lannelio.SoundManager, setting the effect or music volume before each
 * play, and exposes numbered channels for effects that must be stopped and restarted on their own.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Thin wrapper over lannelio.SoundManager. Every call except StopSound and StopMusic expects
/// that manager to exist.
/// </summary>
public class S4R_SoundMgr : MonoBehaviour
{
    /// <summary>
    /// Clips are assigned in the inspector; the controller indexes JP_BG by jackpot level and
    /// JP_WIN by win type.
    /// </summary>
    public AudioClip JP_TRANS;
    public List<AudioClip> JP_BG;
    public AudioClip JP_MINI;
    public List<AudioClip> JP_WIN;
    public AudioClip JP_PICK_1;
    public AudioClip JP_PICK_2;
    public AudioClip JP_COUNTING;
    public AudioClip JP_SCORE_1;
    public AudioClip JP_COUNTDOWN;
    public AudioClip JP_SCORE_2;
    public AudioClip JP_ARROR;

  // Use this for initialization
  void Start()
  {
    enabled = false;
  }

  public void Play(AudioClip clip, bool isBGM = false, float volume = 0.5f)
  {
    // A null clip is skipped, so an unassigned slot plays nothing.
    if (clip != null)
    {
      // Effects and music have separate volumes, and the chosen one is set before playing.
      if (!isBGM)
      {
        lannelio.SoundManager.Instance().SetSoundVolume(volume);
        lannelio.SoundManager.Instance().PlaySound(clip);
      }
      else
      {
        lannelio.SoundManager.Instance().SetMusicVolume(volume);
        lannelio.SoundManager.Instance().PlayMusic(clip);
      }
    }
  }

  public void StopSound()
  {
    if (lannelio.SoundManager.Instance() != null)
    {
      lannelio.SoundManager.Instance().StopSound(false);
    }
  }

  public void StopMusic()
  {
    if (lannelio.SoundManager.Instance() != null)
    {
      lannelio.SoundManager.Instance().RemoveMusic();
    }
  }

  /// <summary>
  /// Plays on the numbered channel nID; the controller uses channel 2 for the repeating pick sound.
  /// </summary>
  public void PlaySoundByOrder(int nID, AudioClip audioClip, float volume_offset, bool bLoop)
  {
    lannelio.SoundManager.Instance().PlaySoundByOrder(nID, audioClip, volume_offset, bLoop);
  }

  public void StopSoundbyOrder(int nID)
  {
    lannelio.SoundManager.Instance().StopSoundbyOrder(nID);
  }
}
