/*
 * Animates the bonus-round magician with two sprite animations and a still sprite, keeping only
 * the relevant one visible. ReadyState parks the first animation on frame 0. PlayShowTime plays it
 * once, firing the caller's pop callback and later revealing the still sprite by frame name.
 * PlaySad swaps to the second animation.
 */
using UnityEngine;
using System.Collections;

namespace DraraLio
{
  class B1MagicanCtl : MonoBehaviour
  {
    [SerializeField]
    private MGSpriteAnimationEx m_magicanAct1;
    [SerializeField]
    private UISprite m_magicanTemp;
    [SerializeField]
    private MGSpriteAnimationEx m_magicanAct2;

    void Start ()
    {
      m_magicanAct1.framesPerSecond = 12;
      m_magicanAct2.framesPerSecond = 10;
    }

    public void ReadyState ()
    {
      m_magicanAct1.SetBeginIndex (0);
      m_magicanAct1.Pause ();
      m_magicanAct2.Pause ();
      
      m_magicanAct2.gameObject.SetActive (false);
      m_magicanTemp.gameObject.SetActive (false);
      m_magicanAct1.gameObject.SetActive (true);
    }

    public IEnumerator PlayShowTime (System.Action onTrigerBallonBoom)
    {      
      m_magicanAct1.Pause ();
      m_magicanAct2.Pause ();

      m_magicanAct1.SetBeginIndex (0);
      m_magicanAct2.gameObject.SetActive (false);
      m_magicanTemp.gameObject.SetActive (false);
      m_magicanAct1.gameObject.SetActive (true);      
      
      // These are one-shot guards. If the frame callback runs again while the same frame is
      // current, the pop callback and the sprite reveal still happen at most once per run.
      bool beFrameTrigerBalloonBoom = false;
      beFrameTrigerBalloonBoom = true;

      bool beMagicanAction = false;
      beMagicanAction = true;

      m_magicanAct1.Play (1, null, () => {
        if (beFrameTrigerBalloonBoom && m_magicanAct1.curFrameName == "m_045")
        {
          beFrameTrigerBalloonBoom = false;
          if (null != onTrigerBallonBoom)
          {
            onTrigerBallonBoom();
          }
        }
        else if (beMagicanAction && m_magicanAct1.curFrameName == "m_051")
        {
          beMagicanAction = false;
          m_magicanTemp.gameObject.SetActive(true);
        }
      });

      while (m_magicanAct1.isPlaying) {
        yield return 0;
      }

      // Rewinds and hides the still sprite, so the next run starts from ReadyState's look.
      m_magicanAct1.Pause ();
      m_magicanAct1.SetBeginIndex (0);
      m_magicanTemp.gameObject.SetActive (false);
    }

    public IEnumerator PlaySad ()
    {
      m_magicanAct1.Pause ();
      
      m_magicanAct2.SetBeginIndex (0);
      m_magicanAct2.Play (1);

      m_magicanAct1.gameObject.SetActive (false);
      m_magicanTemp.gameObject.SetActive (false);
      m_magicanAct2.gameObject.SetActive (true);

      while (m_magicanAct2.isPlaying) {
        yield return 0;
      }
    }
  }
}
