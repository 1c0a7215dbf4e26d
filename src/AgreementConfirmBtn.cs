using UnityEngine;

/// <summary>
/// Click handler that closes the agreement page; the click sound plays only when a page is
/// assigned.
/// </summary>
public class AgreementConfirmBtn : MonoBehaviour
{
	public GameObject m_agreementPage;
	public AudioClip m_clicked_sound;
// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnClick(){
		if(null != m_agreementPage){
			m_agreementPage.SetActive(false);

			if((null != m_clicked_sound) && (null != GameEngine.Instance())){
				GameEngine.Instance().PlaySound(m_clicked_sound);
			}
		}
	}
}
