/*
 * Shared base for the pirate bonus scenes. It holds the target count, scene ID and selection flag
 * that subclasses set and read, the button-selection and scene-finish callbacks, and helpers that
 * configure a sprite animation, swap a sprite's trailing index, and reveal per-button results
 * before reporting the outcome through m_cbSceneFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public abstract class Pirate_BounsSceneBase : MonoBehaviour
{
   public delegate void cbFunc(int sceneID, bool isWin);
   public delegate void cbFuncSel(int selIndex);

   /// <summary>
   /// Set by each subclass; the loops in _showScore cover this many buttons.
   /// </summary>
   protected int NUM_TARGET;
   protected int m_iSceneID;
   protected bool m_bIsSelected;
   protected int m_iGetScore = 0;

   public cbFuncSel m_cbBtnSel = null;
   public cbFunc m_cbSceneFinish = null;

   private void Awake()
   {
      m_iSceneID = -1;
      m_bIsSelected = false;
   }

   
   private void Start()
   {
      // The component starts disabled, so Update does nothing until a subclass enables it.
      enabled = false;
   }

   protected virtual void Update()
   {
   }
   public abstract void Init();

   public abstract void Clear();

   /// <summary>
   /// An empty prefix keeps the current frame names and a null cb keeps any earlier
   /// callWhenFinished; the animation is rewound before enabled is applied.
   /// </summary>
   protected virtual void _setAnim(iG_UISpriteAnimation anim, bool isActive, bool isEnable,
       int startIndex = 0, int endIndex = 0, string prefix = "", iG_UISpriteAnimation.cbFunc cb = null)
   {
      if (prefix != string.Empty) {
         anim.namePrefix = prefix;
      }

      anim.gameObject.SetActive (isActive);

      anim.m_iStartIndex = startIndex;
      anim.m_iEndIndex = endIndex;

      anim.ResetToBeginning (false);

      if (cb != null) {
         anim.callWhenFinished = cb;
      }

      anim.enabled = isEnable;
   }
   /// <summary>
   /// Replaces only the last character of the sprite name, so a name ending in 1 with chgIndex 3
   /// ends in 3; this suits single-digit indices.
   /// </summary>
   protected virtual void _setSpriteName(GameObject go, int chgIndex)
   {
      UISprite us = go.GetComponent<UISprite> ();
      if (us != null) {
         string spriteName = us.spriteName.Substring (0, us.spriteName.Length-1);
         us.spriteName = spriteName + chgIndex;
      } else {
         Debug.LogError (go.name + "hasn't component UISprite");
      }
   }

   // true显示分数 false 显示game over
   protected virtual IEnumerator _showScore(bool isWin, UILabel[] vecScore, GameObject[] vecGameOver, int selIndex, List<int> vecFailPos = null)
   {
      // showAtkStateIcon 约38frame --> 1.3s
      yield return new WaitForSeconds(1.5f);
      // On a win the chosen score is enlarged to 1.2 and each other button shows a grey game-over
      // if listed in vecFailPos, otherwise a grey score; on a loss the chosen game-over is
      // enlarged.
      if (isWin == true) {
         for (int i=0; i<NUM_TARGET; i++) {
            if (i == selIndex) {
               vecScore [i].gameObject.SetActive (true);
               vecScore [i].transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
            } else {
               bool isFail = false;

               if (vecFailPos != null) {
                  for (int j = 0, len = vecFailPos.Count; j < len; j++){
                     if (i == vecFailPos [j]) {
                        isFail = true;
                        break;
                     }
                  }
               }
               if (isFail == true) {
                  vecGameOver [i].SetActive (true);
                  vecGameOver [i].GetComponent<UISprite> ().color = Color.gray;
               } else {
                  vecScore [i].gameObject.SetActive (true);
                  vecScore [i].color = Color.gray;
               }
            }
         }
      } else {
         for (int i=0; i<NUM_TARGET; i++) {
            if (i == selIndex) {
               vecGameOver [i].SetActive (true);
               vecGameOver [i].transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
            } else {
               vecScore [i].gameObject.SetActive (true);
               vecScore [i].color = Color.gray;
            }
         }
      }

      // s曾经要offset 1.3 - 0.3 = 1.0s
      yield return new WaitForSeconds(1.0f);
      StopCoroutine("_showScore");

      // Reports only once a scene ID has been assigned, so a scene left at -1 never calls back.
      if (m_cbSceneFinish != null && m_iSceneID != -1) {
         m_cbSceneFinish (m_iSceneID, isWin);
      }
   }
}
