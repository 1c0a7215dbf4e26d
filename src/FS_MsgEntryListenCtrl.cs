/*
 * Shows the entry notice. ShowEntryListen hides both parts, then opens the frame vertically and
 * zooms the text in, both over 0.8 s. Hiding first lets a repeat call restart both tweens from
 * their start.
 */
using UnityEngine;

public class FS_MsgEntryListenCtrl : MonoBehaviour {
    public TweenScale twScaleForWord;
    public TweenScale twScaleForFrame;

	// Use this for initialization
	void Start () {
        HideEntryListen();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // 隱藏進入須知說明
    public void HideEntryListen()
    {
        twScaleForWord.gameObject.SetActive(false);
        twScaleForFrame.gameObject.SetActive(false);
    }

    // 顯示"請闔上法會並注意劇情之轉折"，與外框特效發生
    public void ShowEntryListen()
    {
        HideEntryListen();
        ShowFrame();
        ShowWord();
    }

    // 顯示外框
    public void ShowFrame()
    {
        // The frame's y scale goes from 0 to 1 while x and z stay at 1.
        Vector3 scale_value;
        scale_value.x = 1;
        scale_value.y = 0;
        scale_value.z = 1;

        twScaleForFrame.value = scale_value;
        twScaleForFrame.method = UITweener.Method.Linear;
        twScaleForFrame.style = UITweener.Style.Once;
        twScaleForFrame.duration = 0.8f;
        twScaleForFrame.from = scale_value;
        scale_value.x = 1;
        scale_value.y = 1;
        twScaleForFrame.ResetToBeginning();
        twScaleForFrame.to = scale_value;
        twScaleForFrame.gameObject.SetActive(true);
        twScaleForFrame.enabled = true;
    }

    // 顯示文字
    public void ShowWord()
    {
        Vector3 scale_value;
        // The text starts at eight times its size and shrinks linearly to normal size.
        scale_value.x = 8;
        scale_value.y = 8;
        scale_value.z = 1;

        twScaleForWord.value = scale_value;
        twScaleForWord.method = UITweener.Method.Linear;
        twScaleForWord.style = UITweener.Style.Once;
        twScaleForWord.duration = 0.8f;
        twScaleForWord.from = scale_value;
        scale_value.x = 1;
        scale_value.y = 1;
        twScaleForWord.ResetToBeginning();
        twScaleForWord.to = scale_value;
        twScaleForWord.gameObject.SetActive(true);
        twScaleForWord.enabled = true;
    }
}
