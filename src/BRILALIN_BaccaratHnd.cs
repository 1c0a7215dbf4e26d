/*
 * Cycles one sprite through three images, in the order bank, tie, player, each time runUpdate is
 * called, and stopUpdate then fixes it on one chosen image. Awake builds that name list and adds a
 * fade-in TweenAlpha to the sprite. init rewinds to the first image, hides the sprite and resets
 * the tween. The next runUpdate shows the sprite again and replays the fade.
 */
using UnityEngine;
using System.Collections.Generic;

public class BRILALIN_BaccaratHnd : MonoBehaviour {

        public UISprite m_spt;
        public string m_szBank;
        public string m_szTie;
        public string m_szPlayer;

        int m_iIndex;
        List<string> m_vecName;
        GameObject m_go;
        TweenAlpha m_twAlpha;

        public float DEF_SHOW_TIME = 0.3f;

	void Awake() {
            if(m_spt == null)
                Debug.LogError("請先把負責顯示[庄和閑]的圖片元件拖進來");
            if(m_szBank == string.Empty)
                Debug.LogError("請先設定[庄]的圖片名");
            if(m_szTie == string.Empty)
                Debug.LogError("請先設定[和]的圖片名");
            if(m_szPlayer == string.Empty)
                Debug.LogError("請先設定[閑]的圖片名");

            m_go = m_spt.gameObject;
            m_vecName = new List<string>();
            // List positions 0, 1 and 2 are what runUpdate cycles through and what stopUpdate's
            // index selects, so this insertion order is their meaning.
            m_vecName.Add(m_szBank);
            m_vecName.Add(m_szTie);
            m_vecName.Add(m_szPlayer);

            m_twAlpha = m_spt.gameObject.AddComponent<TweenAlpha>();
            m_twAlpha.enabled = false;
            m_twAlpha.from = 0;
            m_twAlpha.to = 1;
            m_twAlpha.duration = DEF_SHOW_TIME;
            m_twAlpha.style = UITweener.Style.Once;
        }
	
	void Start() {
            this.enabled = false;	
        }

        public void init() {
            m_iIndex = 0;
            m_spt.spriteName = m_vecName[0];

            if(m_go != null)
                m_go.SetActive(false);

            m_twAlpha.ResetToBeginning();
        }

        public void clear() {
            init();
        }

        public void runUpdate() {
            // The sprite is activated and the fade enabled only when it is hidden, so the fade
            // plays once per init rather than on every call.
            if(m_go.activeInHierarchy == false) {
                m_twAlpha.enabled = true;
                m_go.SetActive(true);
            }
            
            m_spt.spriteName = m_vecName[m_iIndex];
            // The index wraps modulo 3: after image 2 is shown it goes back to 0.
            m_iIndex = (m_iIndex+1) % 3;
        }

        /// <summary>
        /// index must be 0, 1 or 2, or the list lookup throws; m_iIndex is left unchanged.
        /// </summary>
        public void stopUpdate(int index) {
            m_spt.spriteName = m_vecName[index];
        }
}
