using UnityEngine;
using System.Collections;

/// <summary>
/// The animated symbols laid over the winning cells (row-major, cell = row * 5 + reel) while the
/// result shows, and the jackpot animation.
/// </summary>
public class Obvodex_SymbolAnimation : MonoBehaviour
{
	/// <summary>One animation per cell.</summary>
	public iG_UISpriteAnimation[] SymbolAnimation = new iG_UISpriteAnimation[15];
	public GameObject JpAnimation;

	/// <summary>
	/// With true each winning cell shows its symbol's animation (the prefix is the symbol's sprite
	/// name); with false all are hidden.
	/// </summary>
	public IEnumerator ContinueShow(bool bShow)
	{
		Obvodex_WheelScrollMgr reels = Obvodex_GlobalResource.Instance.SpinReelCtrl;
		for (int i = 0; i < SymbolAnimation.Length; ++i) {
			iG_UISpriteAnimation ani = SymbolAnimation[i];
			bool bWin = bShow && Obvodex_GameData.m_sMWinInfo.m_cSymWinIs[i] != 0;
			if (bWin) {
				ani.namePrefix = reels.getSymbolSprite(i).spriteName;
				ani.ResetToBeginning(false);
				ani.enabled = true;
			}
			ani.gameObject.SetActive(bWin);
		}
		yield break;
	}

	public IEnumerator JpAnimate(bool bShow)
	{
		JpAnimation.SetActive(bShow);
		yield break;
	}
}
