using UnityEngine;

/// <summary>
/// The frame player of AmazonStar's symbols: ChangePlayInfo loads a clip (an atlas and the frames
/// prefix + min .. prefix + max), and Update steps one frame each 1/m_FPS second. A clip plays
/// once (the end callback fires) or loops, waiting loopTime frames between passes; reaching the
/// special frame calls the special-frame callback on each pass.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class AmazonStar_UISpriteAnimation : MonoBehaviour {

	public delegate void cbFunc();

	public int m_FPS = 30;
	public bool m_Snap = true;

	private UISprite mSprite;
	private bool m_bLoop;
	private int m_iLoopTime;
	private string m_sPrefix = "";
	private int m_iMinFrame;
	private int m_iMaxFrame;
	private int m_iSpFrame = -1;
	private int m_iSkipFrame;
	private cbFunc m_cbSpFrame;
	private cbFunc m_cbEnd;

	private int m_iFrame;
	private int m_iWait;
	private bool m_bActive;
	private float m_fDelta;

	public UISprite sprite { get { if (mSprite == null) mSprite = GetComponent<UISprite>(); return mSprite; } }
	public int CurrentFrame { get { return m_iFrame; } }
	public bool isPlaying { get { return m_bActive; } }

	/// <summary>
	/// Loads a clip and shows its startFrame (0 means the first frame); it keeps the play state
	/// the clip had, so the caller plays it with ResetToBeginning or JustPlay. skipFrame frames are
	/// stepped over on each advance.
	/// </summary>
	public void ChangePlayInfo(bool isLoop, int loopTime, UIAtlas atlas, string prefix, int minFrame, int maxFrame,
	                           int spFrame, int startFrame, int skipFrame, cbFunc spFrameCB, cbFunc endCB = null)
	{
		m_bLoop = isLoop;
		m_iLoopTime = loopTime;
		m_sPrefix = prefix;
		m_iMinFrame = minFrame;
		m_iMaxFrame = maxFrame;
		m_iSpFrame = spFrame;
		m_iSkipFrame = skipFrame;
		m_cbSpFrame = spFrameCB;
		m_cbEnd = endCB;
		m_iWait = 0;
		m_fDelta = 0f;
		if (atlas != null)
		{
			sprite.atlas = atlas;
		}
		ChangeSprite(startFrame == 0 ? minFrame : startFrame);
	}

	/// <summary>Rewinds to the first frame; play starts it there, otherwise it stays paused.</summary>
	public void ResetToBeginning(bool clearCallBack, bool play)
	{
		if (clearCallBack)
		{
			m_cbSpFrame = null;
			m_cbEnd = null;
		}
		m_iWait = 0;
		m_fDelta = 0f;
		ChangeSprite(m_iMinFrame);
		m_bActive = play;
		if (play)
		{
			enabled = true;
		}
	}

	/// <summary>Goes on from the frame shown.</summary>
	public void JustPlay()
	{
		m_bActive = true;
		enabled = true;
	}

	public void Pause()
	{
		m_bActive = false;
	}

	/// <summary>Shows the frame prefix + index, held within the clip's frames.</summary>
	public void ChangeSprite(int index)
	{
		m_iFrame = System.Math.Min(System.Math.Max(index, m_iMinFrame), m_iMaxFrame);
		sprite.spriteName = m_sPrefix + m_iFrame;
		if (m_Snap)
		{
			sprite.MakePixelPerfect();
		}
	}

	void Update()
	{
		if (!m_bActive || m_FPS <= 0)
		{
			return;
		}
		m_fDelta += Time.deltaTime;
		float rate = 1f / m_FPS;
		if (m_fDelta < rate)
		{
			return;
		}
		m_fDelta -= rate;
		if (m_iWait > 0)
		{
			// Between two passes of a loop the first frame is held loopTime frames.
			m_iWait--;
			return;
		}
		int next = m_iFrame + 1 + m_iSkipFrame;
		if (next > m_iMaxFrame)
		{
			if (!m_bLoop)
			{
				m_bActive = false;
				if (m_cbEnd != null)
				{
					m_cbEnd();
				}
				return;
			}
			next = m_iMinFrame;
			m_iWait = m_iLoopTime;
		}
		ChangeSprite(next);
		if (m_iFrame == m_iSpFrame && m_cbSpFrame != null)
		{
			m_cbSpFrame();
		}
	}
}
