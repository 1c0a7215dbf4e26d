using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class lets you easily create looping sprite animations using NGUI atlases. You just need to specify the prefix for the sprites
/// and the animation framerate. The script will collect all sprites with names starting with that prefix and will animate them in order.
/// The sprite names must end with a number. All names must be the same length.
/// </summary>

[AddComponentMenu("NGUI/UI/iG_UISpriteAnimation")]
public class iG_UISpriteAnimation : MonoBehaviour {
	public int m_iStartIndex;
	public int m_iEndIndex;
	public bool m_bHideWhenEnd;

	public delegate void cbFunc();

	public int m_FPS = 30;
	public string m_Prefix = "";
	public bool m_Loop = true;
	public bool m_Snap = true;

	public bool m_bIgnoreTimeScale = true;

	protected UISprite mSprite;
	protected float mDelta = 0f;
	protected int mIndex = 0;
	protected bool mActive = true;
	protected List<string> td = new List<string>();

	public cbFunc m_callback;
	public UISprite sprite { get { if (mSprite == null) mSprite = GetComponent<UISprite>(); return mSprite; } }

	public UIAtlas atlas {
		get {
			return sprite.atlas;
		} set {
			sprite.atlas = value;
			RebuildSpriteList();
		}
	}

	/// <summary>
	/// Current frame index, 0-based.
	/// </summary>

	public int CurrentFrame {
		get {
			return mIndex;
		} set {
			mIndex = value;
		}
	}

	/// <summary>
	/// Number of frames in the animation.
	/// </summary>

	public int frames {
		get {
			// Both ends at zero mean the whole sprite list; the getter writes this back into
			// m_iEndIndex.
			if (m_iStartIndex == 0 && m_iEndIndex == 0) {
				m_iEndIndex = td.Count - 1;
			}
			return Mathf.Abs(m_iEndIndex - m_iStartIndex) + 1;
		}
	}

	/// <summary>
	/// Get or set the animation framerate.
	/// </summary>

	public int framesPerSecond { get { return m_FPS; } set { m_FPS = value; } }

	/// <summary>
	/// Get or set the sprite name prefix used to filter out sprites.
	/// </summary>

	public string namePrefix {
		get {
			return m_Prefix;
		} set {
			if (m_Prefix != value) {
				// Changing the prefix resets the range to the whole new list.
				m_Prefix = value;		// 有可能會一開始沒給圖檔只給圖檔名稱 前綴且切換到不同的圖 
				//reset 原本範圍
				m_iStartIndex	= 0;
				m_iEndIndex		= 0;
				RebuildSpriteList();
			}
		}
	}

	/// <summary>
	/// Should the animation loop if it reaches the end?
	/// </summary>

	public bool loop { get { return m_Loop; } set { m_Loop = value; } }

	/// <summary>
	/// Function that is called when play end.
	/// </summary>
	/// <value>The call when finished.</value>
	public cbFunc callWhenFinished { get { return m_callback; } set { m_callback = value; } }
	/// <summary>
	/// Returns is current play the sprite.
	/// </summary>
	public bool isPlaying { get { return mActive; } }

	/// <summary>
	/// Rebuild the sprite list first thing.
	/// </summary>

	protected virtual void Awake() { RebuildSpriteList(); }

	/// <summary>
	/// Reset the frame delta when enabled.
	/// </summary>
	public virtual void OnEnable() {
		// Seeds the delta with one frame so the first frame change comes a frame early.
		mDelta = m_bIgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
	}

	/// <summary>
	/// Advance the animation.
	/// </summary>

	protected virtual void Update () {
		if (mActive && td.Count > 1 && Application.isPlaying && m_FPS > 0) {
			mDelta += m_bIgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
			float rate = 1f / m_FPS;

			// Only one frame advances per Update even when several frame times have passed, so a
			// slow frame rate drops no frames but lags.
			if (rate < mDelta) {
				mDelta = (rate > 0f) ?  mDelta-rate : 0f;

				//確認數值是否正確，不正確就以原圖顯示
				if (m_iStartIndex < 0) {
					m_iStartIndex = 0;
				}
				if (m_iEndIndex < 0) {
					m_iEndIndex = 0;
				}

				// Runs every frame change, so start 0 with end 0 can never mean a single frame.
				if (m_iStartIndex == 0 && m_iEndIndex == 0) {
					m_iEndIndex = td.Count - 1;
				}

				//只播放 start 到 end 的 index
				if (m_iStartIndex <= m_iEndIndex) {//數字長的為結束
					// On the end, whenPlayEnd resets the index to the start; when looping, that
					// start frame is shown right away.
					if (++mIndex > m_iEndIndex) {
						whenPlayEnd();
					}
				} else if (--mIndex < m_iEndIndex) {
					whenPlayEnd();
				}

				if (mActive) {
					// Uses mSprite, which is set only by the sprite getter or RebuildSpriteList.
					mSprite.spriteName = td[mIndex];
					if (m_Snap) mSprite.MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// 處理播放結束時的動作
	/// </summary>
	protected void whenPlayEnd() {
		// Index resets before the callback, so the callback can start a new range.
		mIndex = m_iStartIndex;
		mActive = m_Loop;

		if (!mActive) {
			this.enabled = false;

			if (m_bHideWhenEnd) {
				gameObject.SetActive(false);
			}

			if (m_Snap == true) {
				mSprite.MakePixelPerfect();
			}
		}

		// Runs on every loop, not only when play stops.
		if (m_callback != null) {
			m_callback();
		}
	}

	/// <summary>
	/// Rebuild the sprite list after changing the sprite name or atlas.
	/// </summary>

	public virtual void RebuildSpriteList ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		td.Clear();
		
		if (mSprite != null && mSprite.atlas != null)
		{
			var sprites = mSprite.atlas.spriteList;
			
			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				var sprite = sprites[i];
				if (string.IsNullOrEmpty(m_Prefix) || sprite.name.StartsWith(m_Prefix)) td.Add(sprite.name);
			}
			// Plain string sort, so names must be the same length: "f10" would come before "f2".
			td.Sort();
		}
	}

	/// <summary>
	/// Start playing from the beginning or continue playing thereafter.
	/// </summary>
	public void Play(cbFunc callback=null) {
		// Keeps the current loop setting and frame, resuming where it stopped.
		m_callback = callback;
		mActive = true; // 繼續撥放最後結束的動畫
	}
	
	/// <summary>
	/// Start playing from the beginning or continue playing thereafter.
	/// </summary>
	public void Play(bool bLoop=false, cbFunc callback=null) {
		m_Loop = bLoop;
		m_callback = callback;
		mActive = true;
	}

	/// <summary>
	/// Pause the animation.
	/// </summary>

	public void Pause () { mActive = false; }

	/// <summary>
	/// Reset the animation.
	/// </summary>
	public virtual void ResetToBeginning(bool bClearCb=false) {
		mIndex = m_iStartIndex;

		if (bClearCb) {
			m_callback = null;
		}

		if (mSprite != null && td.Count > 0) {
			mSprite.spriteName = td[mIndex];
			if (m_Snap) mSprite.MakePixelPerfect();
		}

		mActive = true;
	}

	/// <summary>
	/// Reset the animation.
	/// </summary>
	public void Reset() {
		ResetToBeginning(false);
	}

	public void PlayFromTo(int start, int end, bool bLoop=false, cbFunc callback=null) {
		// 假如內容還沒有被載入，先載入一下
		if (td.Count == 0) {
			RebuildSpriteList();
		}

		// 比圖片數量大就用最大的數量
		if (end >= td.Count) {
			end = td.Count - 1;
		}

		m_iStartIndex	= start;
		m_iEndIndex		= end;
		mIndex			= start;

		Play(bLoop, callback);
	}

	/// <summary>
	/// 最實際更換影格的地方
	/// </summary>
	public virtual void ChangeSprite(int index) {
		// 預防超過陣列
		if (index >= td.Count) {
			index = td.Count-1;
		}
		if (index < 0) {
			index = 0;
		}
		// 改圖
		mSprite.spriteName = td[index];
		
		if (m_Snap) {
			mSprite.MakePixelPerfect();
		}
	}
	public void ChangeSprite(string name) {
		// 改圖
		mSprite.spriteName = name;
		
		if (m_Snap) {
			mSprite.MakePixelPerfect();
		}		
	}

}
