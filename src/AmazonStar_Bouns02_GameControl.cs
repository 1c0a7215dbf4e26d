/// <summary>
/// The sun temple's second stage: four statues as on the first stage; its sun leads on to the
/// third stage (AmazonStar_Bouns03_GameControl).
/// </summary>
public class AmazonStar_Bouns02_GameControl : AmazonStar_Bouns01_GameControl {

	/// <summary>The third stage follows the second.</summary>
	protected override void LoadNextLevel()
	{
		m_bounsManager.LoadBounsLevel(LevelIndex + 1, true);
		if (m_bounsManager.boGame_Lv3_LoadDoneCB != null)
		{
			m_bounsManager.boGame_Lv3_LoadDoneCB();
		}
	}
}
