/*
 * Shows and hides a score popup: Start hides it, ShowAllSameWin shows both objects, writes the
 * score and restarts both scale tweens, and ShowAllSameLineWin restarts only the score tween.
 */
using UnityEngine;

public class FS_AllSameWinCtrl : MonoBehaviour
{
	public TweenScale twScale;
	public GameObject goObject;
	public UILabel m_LableValue;
	public TweenScale twScoreScale;

	void Start()
	{
		HideAllSameWin();
	}

	void Update()
	{


	}

	public void HideAllSameWin()
	{
		twScale.gameObject.SetActive( false );
		goObject.SetActive( false );
	}

	public void ShowAllSameWin( int nScore )
	{
		twScale.gameObject.SetActive( true );
		goObject.SetActive( true );
		m_LableValue.text = nScore.ToString();

		twScale.ResetToBeginning();
		twScale.enabled = true;
		twScoreScale.ResetToBeginning();
		twScoreScale.enabled = true;
	}

	/// <summary>
	/// twScale's object keeps whatever active state it already had.
	/// </summary>
	public void ShowAllSameLineWin( int nScore )
	{
		goObject.SetActive( true );
		m_LableValue.text = nScore.ToString();

		twScoreScale.ResetToBeginning();
		twScoreScale.enabled = true;
	}
}
