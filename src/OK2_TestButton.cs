/*
 * Holds debug button handlers that drive other subsystems directly: clearing pooled fish and
 * bullets, scheduling and starting fish paths, showing a sample win score, and fading fish out.
 * Start disables the component, so the empty Update never runs.
 */
using UnityEngine;
using lannelio;

public class OK2_TestButton : MonoBehaviour
{
    public UILabel m_txt0;
    public UILabel m_txt1;
    public UILabel m_txt3;

    int m_iFish0;
    int m_iFish1;
    int m_iFish3;
	// Use this for initialization
	void Start () {
        this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void ClearFish()
    {
        OK2_PoolMgr.Instance.m_PoolFish.DespawnAll();
        // The counters are zeroed before the labels are rebuilt, so after a clear the labels read
        // 00:0, 01:0 and 03:0.
        m_iFish0 = 0;
        m_iFish1 = 0;
        m_iFish3 = 0;

        m_txt0.text = "00:" + m_iFish0;
        m_txt1.text = "01:" + m_iFish1;
        m_txt3.text = "03:" + m_iFish3;
    }

    public void ClearBullet()
    {
        OK2_PoolMgr.Instance.m_PoolBullet.DespawnAll();
    }

    public void SetSchedule()
    {
        OK2_GlobalResource.Instance.PathMgr.SetSchedule(2);
    }

    public void SetPlay()
    {
        OK2_GlobalResource.Instance.PathMgr.SetPlay(0, 0f);
        // The start flag is set on PathMgr directly, after SetPlay has been called.
        OK2_GlobalResource.Instance.PathMgr.m_bStart = true;
    }

    public void ShowWinScore()
    {
        OK2_GlobalResource.Instance.WinShowCtrl.showScore(new Vector3(200, 100, 0), 50, 5, 0, Vector3.zero, true, false);
    }

    public void ChgStage()
    {
        OK2_GlobalResource.Instance.AllFishMgr.fishFadeOut();
    }
}
