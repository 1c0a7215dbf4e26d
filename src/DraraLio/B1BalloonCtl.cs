/*
 * Drives one bonus-round balloon. It idles with a random drift, pulses before popping, and then
 * either pops empty or reveals a prize gift that flies onto its odds symbol. m_balloonPosTw moves
 * the whole balloon while m_tw runs every other effect. Each phase therefore resets m_tw, and the
 * drift carries on until a pop stops it. Clicks reach the callback with this balloon's index only
 * while enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

namespace DraraLio
{
  class B1BalloonCtl : MonoBehaviour
  {
    private const float SHOOT_SPEED_PER_DISTANCE = 0.9f;

    /// <summary>
    /// Captures the home position that PlayReady restores, so PlayReady must not run before Start.
    /// </summary>
    void Start ()
    {
      m_originalPos = new float[] { m_src.x, m_src.y };
      UIEventListener.Get (m_normal.gameObject).onClick = _OnBtnClick;

      m_boomAnima.Init (); m_boomAnima.framesPerSecond = 18;
    }

    [SerializeField]
    private GoAdaptorEx m_src;

    [SerializeField]
    private GoAdaptorEx m_normal;
    [SerializeField]
    private GoAdaptorEx m_light;
    [SerializeField]
    private MGSpriteAnimationEx m_boomAnima;
    [SerializeField]
    private GoAdaptorEx m_giftContainer;
    [SerializeField]
    private GoAdaptorEx[] m_gifts;
    [SerializeField]
    private GoAdaptorEx[] m_oddsSymbols;
    [SerializeField]
    private GoAdaptorEx m_winNumberGo;
    [SerializeField]
    private UILabel m_winNumber;

    private TweenLine m_tw = new TweenLine ( true);
    private TweenLine m_balloonPosTw = new TweenLine(true);

    private float[] m_originalPos;

    private int m_clickIndex;
    private Action<int> m_clickCb;

    private bool m_beBtnEnable;

    public void SetBtnEnable (bool enable)
    {
      m_beBtnEnable = enable;
    }

    /// <summary>
    /// The stored index is passed back on each accepted click, so one callback can serve several
    /// balloons.
    /// </summary>
    public void SetBtnClickCb (int index, Action<int> clickCb)
    {
      m_clickIndex = index;
      m_clickCb = clickCb;
    }

    private void _OnBtnClick (GameObject go)
    {
      if (!m_beBtnEnable) {
        return;
      }
      if (null != m_clickCb) {
        m_clickCb (m_clickIndex);
      }
    }

    public void Reset ()
    {
      
    }

    /// <summary>
    /// The drift restarts only when it isn't already running, so repeated calls don't snap a moving
    /// balloon back home.
    /// </summary>
    public void PlayReady ()
    {
      m_tw.Reset();
      m_normal.scale = 1;
      m_normal.gameObject.SetActive(true);
      m_light.gameObject.SetActive(false);
      m_boomAnima.gameObject.SetActive(false);

      m_giftContainer.gameObject.SetActive(false);

      if (!m_balloonPosTw.isPlaying)
      {
        m_normal.scale = 1;
        m_src.x = m_originalPos[0];
        m_src.y = m_originalPos[1];
        int xFlyTime = UnityEngine.Random.Range(1000, 1500);
        int yFlyTime = UnityEngine.Random.Range(1000, 1500);
        float yRange = UnityEngine.Random.Range(8.5f, 4.5f);
        float xRange = UnityEngine.Random.Range(4.5f, 2.5f);
        m_balloonPosTw.Reset();
        // Each axis gets three back-to-back segments: out to +range, across to -range, then back
        // home. With xFlyTime 1200 and xRange 3, x reaches +3 at 1200, -3 at 3600 and home at
        // 4800, so the swing ends where it began.
        m_balloonPosTw.PushTween(0, m_src, "x", m_src.x, m_src.x + xRange, 0, xFlyTime);
        m_balloonPosTw.PushTween(0, m_src, "x", m_src.x + xRange, m_src.x - xRange, xFlyTime, xFlyTime * 3);
        m_balloonPosTw.PushTween(0, m_src, "x", m_src.x - xRange, m_src.x, xFlyTime * 3, xFlyTime * 4);

        m_balloonPosTw.PushTween(0, m_src, "y", m_src.y, m_src.y + yRange, 0, yFlyTime);
        m_balloonPosTw.PushTween(0, m_src, "y", m_src.y + yRange, m_src.y - yRange, yFlyTime, yFlyTime * 3);
        m_balloonPosTw.PushTween(0, m_src, "y", m_src.y - yRange, m_src.y, yFlyTime * 3, yFlyTime * 4);

        m_balloonPosTw.PushEnd();
        m_balloonPosTw.Start(null);
      }
    }

    /// <summary>
    /// The glow and a swell to 1.15 each rise and fall over 400, so one pass lasts 800. counts and
    /// finishCb go straight to Start, and the drift line is left alone.
    /// </summary>
    public void PlayReadyBoom (int counts, Action finishCb)
    {
      const int DURATION = 400;
      m_tw.Reset ();
      m_tw.PushTween (0, m_light, "alpha", 0, 0.5f, 0, DURATION);
      m_tw.PushTween (0, m_light, "alpha", 0.5f, 0, DURATION, DURATION * 2);

      m_tw.PushTween (0, m_normal, "scale", 1, 1.15f, 0, DURATION);
      m_tw.PushTween (0, m_normal, "scale", 1.15f, 1, DURATION, DURATION * 2);
      m_tw.PushEnd ();
      m_tw.Start (finishCb, counts);

      m_normal.gameObject.SetActive (true);
      m_light.gameObject.SetActive (true);
      m_boomAnima.gameObject.SetActive (false);

      m_giftContainer.gameObject.SetActive (false);
    }

    /// <summary>
    /// Stops the drift, plays the boom once with its sound, and yields each frame until the
    /// animation stops. It then hides the animation.
    /// </summary>
    IEnumerator _PlayBoom ()
    {
      m_tw.Reset ();
      m_balloonPosTw.Stop();

      m_boomAnima.SetBeginIndex (1);
      m_boomAnima.Play (1);
      m_boomAnima.gameObject.SetActive (true);

      SoundPlayer.Play (Sound.instance.SD_38balloon_01);

      while (m_boomAnima.isPlaying) {
        yield return 0;
      }

      m_boomAnima.gameObject.SetActive (false);
    }

    public IEnumerator PlayBoomAndGetNothing ()
    {
      m_tw.Reset ();
      m_balloonPosTw.Stop();
      m_tw.Reset ();
      m_normal.gameObject.SetActive (false);
      
      yield return _PlayBoom ();

      Call.instance.AddTimeUpdate ((ICallItem it) => {        
        SoundPlayer.Play (Sound.instance.SD_29Lose_01);
      }, 1, 400);
    }

    /// <summary>
    /// prizeId indexes m_gifts, m_oddsSymbols and m_bonus1Odds, so all three must cover it. Each
    /// step waits on m_tw: the gift pops in, the win number bounces up, and the odds flash for
    /// 2000. The gift then flies to its symbol, and every moved object is put back.
    /// </summary>
    public IEnumerator PlayBoomAndShowGift (int prizeId)
    {
      m_tw.Reset();
      m_balloonPosTw.Stop();
      m_tw.Reset();
      m_normal.gameObject.SetActive(false);

      MG_GameApp.instance.bonus1Stage.oddsTable.ReadyState();
      // The boom is handed to psJob instead of being yielded, so the gift reveal below starts
      // without waiting for the boom.
      psJob.AddJob(_PlayBoom());

      m_giftContainer.gameObject.SetActive(true);

      foreach (var g in m_gifts) {
        g.gameObject.SetActive (false);
      }
      m_winNumber.gameObject.SetActive(false);
      // The win is the prize's odds times the total bet, so odds 5 with a total bet of 100 shows
      // 500.
      m_winNumber.text = (MG_GameApp.instance.m_cmdOddsListAck.m_bonus1Odds[prizeId] * MG_GameApp.instance.mainGameStage.totalBet).ToString();
 
      var gift = (m_gifts[prizeId]);
      gift.scale = 0.6f;
      gift.rotation = 0;

      SoundPlayer.Play (Sound.instance.SD_40Win_01);
      
      m_tw.Reset ();
      m_tw.PushTween (0, gift, "scale", gift.scale, 1f, 0, 500, null, new double[][]{
        new double[]{0.5, 0.7f},
        new double[]{0.7f, 0.1f},
        new double[]{0.85f, 0.2f},
        new double[]{0.95f, 0f}
      });
      m_tw.PushEnd ();
      m_tw.Start (null, 1);

      gift.gameObject.SetActive (true);

      while (m_tw.isPlaying) {
        yield return 0;
      }

      // win number bounce line
      m_tw.Reset();
      m_tw.PushTween(0, m_winNumberGo, "y", m_winNumberGo.y - 40, m_winNumberGo.y, 0, 250, null, new double[][] { new double[] { 0.65, 0.6 }, new double[] { 0.8, 0.1 }, new double[] { 0.9, 0.15 } });
      m_tw.PushTween(0, m_winNumberGo, "alpha", 0.2, 1f, 0, 250);
      m_tw.PushEnd();
      m_tw.Start(null, 1);
      m_winNumberGo.gameObject.SetActive(true);

      while (m_tw.isPlaying)
      {
        yield return 0;
      }

      // The label is reparented under the gift so it flies and scales with the gift. The old
      // parent is restored after the flight.
      var winNumberOriginalParent = m_winNumber.gameObject.transform.parent;
      m_winNumber.gameObject.transform.parent = gift.transform;

      MG_GameApp.instance.bonus1Stage.oddsTable.FlashOdds ((int)MG_GameApp.instance.m_cmdBonus1SpinAck.m_type);

      yield return new waitTime (2000);

      MG_GameApp.instance.bonus1Stage.oddsTable.ReadyState();

      float ox = gift.x;
      float oy = gift.y;

      var target = this.m_oddsSymbols[prizeId];

      // The target position is shifted into the gift container's space. A gap of (300, 400) gives
      // distance 500 and, through SHOOT_SPEED_PER_DISTANCE, a flight time of 450.
      var distance = Math.Sqrt (
        Math.Pow (Math.Abs (gift.x - (target.x - m_giftContainer.x)), 2) + 
        Math.Pow (Math.Abs (gift.y - (target.y - m_giftContainer.y)), 2)
      );
      int flyTime = (int)(SHOOT_SPEED_PER_DISTANCE * distance);
      
      Utility.Log (string.Format("[SHOOT] gift rotation: {0:0.000} -> {1:0.000}",gift.rotation, target.rotation));
      m_tw.Reset ();      
      m_tw.PushTween (0, gift, "x", gift.x, target.x - m_giftContainer.x, 0, flyTime, null, new double[0][]);
      m_tw.PushTween (0, gift, "y", gift.y, target.y - m_giftContainer.y, 0, flyTime, null, new double[0][]);

      // scale.
      m_tw.PushTween (0, gift, "scaleX", 1, target.GetComponent<UIWidget>().width / (double)gift.GetComponent<UIWidget>().width, 0, flyTime);
      // Together with scaleX above, this makes the gift end at the target's size. A 60-wide target
      // over a 120-wide gift scales x from 1 to 0.5.
      m_tw.PushTween (0, gift, "scaleY", 1, target.GetComponent<UIWidget>().height / (double)gift.GetComponent<UIWidget>().height, 0, flyTime);

      // rotation
      m_tw.PushTween(0, gift, "rotation", gift.rotation, target.rotation, 0, flyTime);

      m_tw.PushEnd();
      m_tw.Start(null, 1);

      while (m_tw.isPlaying)
      {
        yield return 0;
      }

      m_giftContainer.gameObject.SetActive (false);
      gift.x = ox;
      gift.y = oy;
      gift.rotation = 1;
      gift.scaleX = 1;
      gift.scaleY = 1;

      m_winNumber.gameObject.transform.parent = winNumberOriginalParent;
      m_winNumberGo.scale = 1;
      m_winNumberGo.rotation = 1;

      yield return 0;
    }
  }
}
