using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bonus stage board: goStage shows the stage number (level + 1) and the odds of the star on
/// that stage; init clears it while the bubbles change the stage.
/// </summary>
public class Dolphin_BonusStageAllHnd : MonoBehaviour
{
	public UILabel m_txtStage;
	public UILabel m_txtOdds;

	public void init()
	{
		m_txtStage.text = string.Empty;
		m_txtOdds.text = string.Empty;
	}

	public void goStage(int level, List<int> levelOdds)
	{
		m_txtStage.text = (level + 1).ToString();
		m_txtOdds.text = "x" + levelOdds[level];
	}
}
