using UnityEngine;

/// <summary>
/// 跑馬燈: the scene's announcement banner. The scene holds it for OK2_GlobalResource; the game
/// itself sends it nothing.
/// </summary>
public class OK2_AnnounceCtrl : MonoBehaviour
{
	public UILabel m_txtAnnounce;
}
