using UnityEngine;

/// <summary>
/// Shows a notice made of a frame and four text parts that zoom in one after another.
/// ShowListenAgain hides everything, opens the frame and starts the first word. When each word's
/// tween finishes, it calls the next show method by name through eventReceiver and
/// callWhenFinished, so the four words play in sequence. speed_frame and speed_word are set in the
/// inspector.
/// </summary>
public class FS_MsgListenAgainCtrl : MonoBehaviour
{
    public TweenScale twScaleForWord01;
    public TweenScale twScaleForWord02;
    public TweenScale twScaleForWord03;
    public TweenScale twScaleForWord04;
    public TweenScale twScaleForFrame;

    /// <summary>
    /// Each word starts only when the previous one finishes. With speed_word at 0.5, for example,
    /// the four words take about 2 s in total.
    /// </summary>
    public float speed_frame;
    public float speed_word;

    // Use this for initialization
    void Start () {
        HideListenAgain();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    // 進入須知關閉後，需要重置為這個樣子
    public void ShowListenAgain()
    {
        // Hiding first resets all four words, so a repeated call replays the whole sequence
        // instead of showing leftover words.
        HideListenAgain();
        ShowFrame();
        ShowWord_01();
    }

    // 進入須知需要回復第一次進入的狀態。
    public void HideListenAgain()
    {
        twScaleForWord01.gameObject.SetActive(false);
        twScaleForWord02.gameObject.SetActive(false);
        twScaleForWord03.gameObject.SetActive(false);
        twScaleForWord04.gameObject.SetActive(false);
        twScaleForFrame.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the frame vertically from y scale 0 to 1 over speed_frame seconds.
    /// </summary>
    public void ShowFrame()
    {
        Vector3 scale_value;
        scale_value.x = 1;
        scale_value.y = 0;
        scale_value.z = 1;

        twScaleForFrame.value = scale_value;
        twScaleForFrame.method = UITweener.Method.Linear;
        twScaleForFrame.style = UITweener.Style.Once;
        twScaleForFrame.duration = speed_frame;
        twScaleForFrame.from = scale_value;
        scale_value.x = 1;
        scale_value.y = 1;
        twScaleForFrame.ResetToBeginning();
        twScaleForFrame.to = scale_value;
        twScaleForFrame.gameObject.SetActive(true);
        twScaleForFrame.enabled = true;
    }

    public void ShowWord_01()
    {
        // Each word starts at eight times normal size and shrinks linearly to 1 over speed_word
        // seconds.
        Vector3 scale_value;
        scale_value.x = 8;
        scale_value.y = 8;
        scale_value.z = 1;

        twScaleForWord01.value = scale_value;
        twScaleForWord01.method = UITweener.Method.Linear;
        twScaleForWord01.style = UITweener.Style.Once;
        twScaleForWord01.duration = speed_word;
        twScaleForWord01.from = scale_value;
        scale_value.x = 1;
        scale_value.y = 1;
        twScaleForWord01.ResetToBeginning();
        twScaleForWord01.to = scale_value;
        twScaleForWord01.gameObject.SetActive(true);
        twScaleForWord01.enabled = true;

        // When this tween ends, it sends ShowWord_02 to this object by name, which starts the
        // second word. Renaming that method would break the chain without any compile error.
        twScaleForWord01.eventReceiver = gameObject;
        twScaleForWord01.callWhenFinished = "ShowWord_02";
    }

    public void ShowWord_02()
    {
        Vector3 scale_value;
        scale_value.x = 8;
        scale_value.y = 8;
        scale_value.z = 1;

        twScaleForWord02.value = scale_value;
        twScaleForWord02.method = UITweener.Method.Linear;
        twScaleForWord02.style = UITweener.Style.Once;
        twScaleForWord02.duration = speed_word;
        twScaleForWord02.from = scale_value;
        scale_value.x = 1;
        scale_value.y = 1;
        twScaleForWord02.ResetToBeginning();
        twScaleForWord02.to = scale_value;
        twScaleForWord02.gameObject.SetActive(true);
        twScaleForWord02.enabled = true;

        twScaleForWord02.eventReceiver = gameObject;
        // Same hand-off: the end of the second word starts the third.
        twScaleForWord02.callWhenFinished = "ShowWord_03";
    }

    public void ShowWord_03()
    {
        Vector3 scale_value;
        scale_value.x = 8;
        scale_value.y = 8;
        scale_value.z = 1;

        twScaleForWord03.value = scale_value;
        twScaleForWord03.method = UITweener.Method.Linear;
        twScaleForWord03.style = UITweener.Style.Once;
        twScaleForWord03.duration = speed_word;
        twScaleForWord03.from = scale_value;
        scale_value.x = 1;
        scale_value.y = 1;
        twScaleForWord03.ResetToBeginning();
        twScaleForWord03.to = scale_value;
        twScaleForWord03.gameObject.SetActive(true);
        twScaleForWord03.enabled = true;

        twScaleForWord03.eventReceiver = gameObject;
        // The end of the third word starts the fourth.
        twScaleForWord03.callWhenFinished = "ShowWord_04";
    }

    /// <summary>
    /// The last word sets no finish callback, so the sequence ends here.
    /// </summary>
    public void ShowWord_04()
    {
        Vector3 scale_value;
        scale_value.x = 8;
        scale_value.y = 8;
        scale_value.z = 1;

        twScaleForWord04.value = scale_value;
        twScaleForWord04.method = UITweener.Method.Linear;
        twScaleForWord04.style = UITweener.Style.Once;
        twScaleForWord04.duration = speed_word;
        twScaleForWord04.from = scale_value;
        scale_value.x = 1;
        scale_value.y = 1;
        twScaleForWord04.ResetToBeginning();
        twScaleForWord04.to = scale_value;
        twScaleForWord04.gameObject.SetActive(true);
        twScaleForWord04.enabled = true;
    }

    
}
