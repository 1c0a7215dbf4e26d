/*
 * Controls a set of spin strips, one per element, plus a shared mask. setListenSpinEntry hides all
 * strips and slides the chosen one in from the screen edge. RunListenGameSpin and
 * getListenGameSpinIsStop hand the spin and its stop check to the FS_SingleListenSpinCtrl at the
 * same index. m_SingleListenSpinCtrl, m_TweenPos_ListenSpin and the start-position table are
 * indexed together.
 */
using UnityEngine;
using System.Collections.Generic;

public class FS_ListenSpinGroupCtrl : MonoBehaviour {

    public GameObject m_goMask;
    public FS_SingleListenSpinCtrl [] m_SingleListenSpinCtrl;
    public TweenPosition [] m_TweenPos_ListenSpin;
    /// <summary>
    /// Indices 0 to 2 enter from the left and 3 and 4 from the right, so only five strips have a
    /// start position.
    /// </summary>
    float [] tween_move_from_x_position = new float[] { _fMoveStartLeft, _fMoveStartLeft, _fMoveStartLeft, _fMoveStartRight, _fMoveStartRight };

    #region 位置定義
    const float _fMoveStartLeft = -970.0f;
    const float _fMoveStartRight = 970.0f;
    #endregion  
    
   

    // Use this for initialization
    void Awake() {

	}
	
	void Start () {
        Clear();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    // 清除
    public void Clear() {
        setListenMask(false);
        HideAllListenSpin();
    }

    // 設置遮罩
    public void setListenMask(bool bFlag) {
        m_goMask.SetActive(bFlag);
    }

    // 設置進場特效
    public void setListenSpinEntry(int nListenElementID) {
        // Every strip is hidden before the chosen one is set up, so only one is visible at a time.
        HideAllListenSpin();
        Vector3 scale_value;
        // The vector holds a local position, not a scale. For index 3 the strip moves from x = 970
        // to x = 0 over 0.6 s.
        scale_value.x = tween_move_from_x_position[nListenElementID];
        scale_value.y = 0;
        scale_value.z = 0;

        m_TweenPos_ListenSpin[nListenElementID].value = scale_value;
        m_TweenPos_ListenSpin[nListenElementID].method = UITweener.Method.Linear;
        m_TweenPos_ListenSpin[nListenElementID].style = UITweener.Style.Once;
        m_TweenPos_ListenSpin[nListenElementID].duration = 0.6f;
        m_TweenPos_ListenSpin[nListenElementID].from = scale_value;
        scale_value.x = 0;
        scale_value.y = 0;
        m_TweenPos_ListenSpin[nListenElementID].ResetToBeginning();
        m_TweenPos_ListenSpin[nListenElementID].to = scale_value;
        // The strip is activated and its spin reset before the tween is enabled, so the slide
        // starts from the rewound start position.
        m_SingleListenSpinCtrl[nListenElementID].gameObject.SetActive(true);
        m_SingleListenSpinCtrl[nListenElementID].initStartSpin();
        m_TweenPos_ListenSpin[nListenElementID].enabled = true;
    }

    // 隱藏某行
    public void HideListenSpin(int nListenElementID) {
        m_SingleListenSpinCtrl[nListenElementID].gameObject.SetActive(false);
        // Disabling the tween stops a slide that may still be running.
        m_TweenPos_ListenSpin[nListenElementID].enabled = false;
    }

    // 隱藏整組開線
    public void HideAllListenSpin() {
        for (int i = 0; i < m_SingleListenSpinCtrl.Length; i++) {
            HideListenSpin(i);
        }
    }

    // 跑開線效果
    public void RunListenGameSpin(int nElementID, List<int> result_source, List<int> result_change, int winIndex, int winValue) {
        m_SingleListenSpinCtrl[nElementID].startListenFakeSpin(result_source, result_change, winIndex, winValue);
    }

    //讀取開線是否停止
    public bool getListenGameSpinIsStop(int nElementID) {
        return m_SingleListenSpinCtrl[nElementID].getListenSpinIsStop();
    }
}
