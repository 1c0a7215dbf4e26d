/*
 * Extends the sprite animation to frames drawn from several atlases. RebuildSpriteList collects
 * the prefix-matching sprites of every atlas in m_vecAtlas, keeps each name with its atlas, sorts
 * the frames by name and mirrors the names into the base list td. The base frame count and
 * PlayFromTo clamping therefore match these frames. Update, ResetToBeginning and ChangeSprite
 * switch the UISprite's atlas whenever a frame lives in a different one. An empty atlas list falls
 * back to the sprite's own atlas at Awake.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// add List UIAtlas 可以做跨Atlas的Animation 
/// </summary>


[AddComponentMenu("NGUI/UI/iG_UISpriteAnimationMultiAtlas")]
public class iG_UISpriteAnimationMultiAtlas : iG_UISpriteAnimation {
	//非常重要，記得在Prefab 先設一個 default值並且包含 sprite需要用的圖片集
	public List<UIAtlas> m_vecAtlas;
	
	/// <summary>
	/// Holds the frames in sorted order; index i here matches td[i] and mIndex.
	/// </summary>
	protected List<FrameInfo> mSpriteNames = new List<FrameInfo>();
	
	/// <summary>
	/// Pairs a sprite name with the atlas that holds it, so a frame can switch atlases.
	/// </summary>
	protected struct FrameInfo {
		public UIAtlas m_atlas;
		public string m_szSpriteName;
	}
	protected int m_iAtlasIndex;
	
	protected override void Awake () {
		// The base Awake rebuilds before the default atlas is added, so the list is rebuilt
		// once the default atlas has been added.
		base.Awake();
		if (m_vecAtlas.Count == 0){
			m_vecAtlas.Add(sprite.atlas);
			RebuildSpriteList();
		}
	}
	
	/// <summary>
	/// Steps frames like the base Update, but counts on mSpriteNames and switches atlas per frame.
	/// </summary>
	protected override void Update () {
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && m_FPS > 0)
		{
			mDelta += m_bIgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
			float rate = 1f / m_FPS;
			
			if (rate < mDelta)
			{
				mDelta = (rate > 0f) ?  mDelta-rate : 0f;
				
				//確認數值是否正確，不正確就以原圖顯示
				if (m_iStartIndex < 0) {
					m_iStartIndex = 0;
				}
				if (m_iEndIndex < 0) {
					m_iEndIndex = 0;
				}

				// Both ends at zero means the full range: 12 frames give an end index of 11.
				if (m_iStartIndex == 0 && m_iEndIndex == 0) {
					m_iEndIndex = mSpriteNames.Count - 1;
				}
				
				//只播放 start 到 end 的 index
				if (m_iStartIndex <= m_iEndIndex) {//數字長的為結束
					// A start above the end plays backward: start 5 and end 2 show 4, 3 and 2, and
					// the next step calls whenPlayEnd, which resets to 5.
					if (++mIndex > m_iEndIndex) {
						whenPlayEnd();
					}
				} else if (--mIndex < m_iEndIndex) {
					whenPlayEnd();
				}
				
				if (mActive)
				{
					//用到別的atlas的時候重新設定atlas
					if (mSprite.atlas != mSpriteNames[mIndex].m_atlas){
						mSprite.atlas =mSpriteNames[mIndex].m_atlas;
						NGUITools.ImmediatelyCreateDrawCalls(gameObject);
					}
					
					mSprite.spriteName = mSpriteNames[mIndex].m_szSpriteName;
					if (m_Snap) mSprite.MakePixelPerfect();
				}
			}
		}
	}
	
	public override void RebuildSpriteList ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		td.Clear();
		// This requires the sprite to have an atlas, although the names come from m_vecAtlas.
		if (mSprite != null && mSprite.atlas != null)
		{
			for (int j = 0, jmax = m_vecAtlas.Count; j < jmax; ++j){
				var sprites =	m_vecAtlas[j].spriteList;
				
				for (int i = 0, imax = sprites.Count; i < imax; ++i)
				{
					var sprite = sprites[i];
					if (string.IsNullOrEmpty(m_Prefix) || sprite.name.StartsWith(m_Prefix)){
						FrameInfo f;
						f = new FrameInfo();
						f.m_atlas = m_vecAtlas[j];
						f.m_szSpriteName = sprite.name;
						mSpriteNames.Add(f);
						
					}
				}
			}
			// Names sort in frame order only if the numeric suffixes have equal length, as in
			// "run_09" before "run_10". The same name in two atlases gives two frames, and their
			// relative order is not fixed.
			mSpriteNames.Sort(
				(x,y) => {
					return x.m_szSpriteName.CompareTo(y.m_szSpriteName);
				}
				);
			// The base class counts frames and ranges on td, so it holds the same names in the
			// same order.
			foreach (FrameInfo f in mSpriteNames) td.Add(f.m_szSpriteName);
		}
	}
	
	public override void ResetToBeginning(bool bClearCb=false) {
		mIndex = m_iStartIndex;
		
		if (bClearCb) {
			m_callback = null;
		}
		
		if (mSprite != null && mSpriteNames.Count > 0) {
			//用到別的atlas的時候重新設定atlas
			if (mSprite.atlas != mSpriteNames[mIndex].m_atlas){
				mSprite.atlas =mSpriteNames[mIndex].m_atlas;
				NGUITools.ImmediatelyCreateDrawCalls(gameObject);
			}
			mSprite.spriteName = mSpriteNames[mIndex].m_szSpriteName;
			
			
			if (m_Snap) mSprite.MakePixelPerfect();
		}
		
		mActive = true;
	}

	public override void ChangeSprite(int index) {
		// Out-of-range indexes are clamped: 20 with 12 frames becomes 11, and -3 becomes 0.
		if (index >= mSpriteNames.Count) {
			index = mSpriteNames.Count-1;
		}
		if (index < 0) {
			index = 0;
		}
		//用到別的atlas的時候重新設定atlas
		if (mSprite.atlas != mSpriteNames[index].m_atlas){
			mSprite.atlas =mSpriteNames[index].m_atlas;
			NGUITools.ImmediatelyCreateDrawCalls(gameObject);
		}
		mSprite.spriteName = mSpriteNames[index].m_szSpriteName;
		
		if (m_Snap) {
			mSprite.MakePixelPerfect();
		}
	}

}
