/*
 * Next-page button for a lobby of six pages. A page is hidden by moving it and its background to x
 * = 10000 and shown by moving them to x = 0. OnClick treats the first page not at that far x as
 * the current one and hides all six. It then shows the following page, reports the new number to
 * LobbyController and plays the click sound.
 */
using UnityEngine;

public class LobbyRightBtn : MonoBehaviour {


    public GameObject m_page1;
    public GameObject m_page2;
    public GameObject m_page3;
    public GameObject m_page4;
    public GameObject m_page5;
    public GameObject m_page6;

    public GameObject m_changePageBg1;
    public GameObject m_changePageBg2;
    public GameObject m_changePageBg3;
    public GameObject m_changePageBg4;
    public GameObject m_changePageBg5;
    public GameObject m_changePageBg6;

    // 遠離視窗的座標
    int m_iPageFarAwayNumber = 10000;

    //Sound
    public AudioClip m_clicked_sound;
    
    
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    static readonly int MAX_LOBBY_PAGE_NUM = 6; 
    
    void OnClick()
    {
        // 判斷現在是哪個視窗
        int page = 0;
        // If pages 1 to 5 are all far away, page 6 is taken as showing without being checked.
        if (!_IsFarAway(m_page1))
            page = 1;
        else if (!_IsFarAway(m_page2))
            page = 2;
        else if (!_IsFarAway(m_page3))
            page = 3;
        else if (!_IsFarAway(m_page4))
            page = 4;
        else if (!_IsFarAway(m_page5))
            page = 5;
        else
            page = 6;

        // On page 6 the click does nothing, so the button never wraps back to page 1.
        if (page != MAX_LOBBY_PAGE_NUM)
        {
            // 將所有視窗移開
            _SetFarAway(m_page1, m_changePageBg1);
            _SetFarAway(m_page2, m_changePageBg2);
            _SetFarAway(m_page3, m_changePageBg3);
            _SetFarAway(m_page4, m_changePageBg4);
            _SetFarAway(m_page5, m_changePageBg5);
            _SetFarAway(m_page6, m_changePageBg6);

            //將對應的視窗矯正回來
            if (page == 1)
                _SetActive(m_page2, m_changePageBg2);
            else if (page == 2)
                _SetActive(m_page3, m_changePageBg3);
            else if (page == 3)
                _SetActive(m_page4, m_changePageBg4);
            else if (page == 4)
                _SetActive(m_page5, m_changePageBg5);
            else
                _SetActive(m_page6, m_changePageBg6);

            // Example: with page 3 showing, page 4 is moved to x = 0 and SetLobbyPageNumber(4) is
            // called.
            LobbyController.SetLobbyPageNumber(page + 1);

            // The sound plays only when a clip is assigned and both the GameEngine and
            // SoundManager instances exist.
            if (m_clicked_sound != null && GameEngine.Instance() != null && lannelio.SoundManager.Instance() != null)
            {
                lannelio.SoundManager.Instance().PlaySoundByOrder(m_clicked_sound, 0f, false);
            }
        }
    }

    void _SetFarAway(GameObject page, GameObject changePageBg)
    {
        page.transform.localPosition = new Vector3(m_iPageFarAwayNumber, page.transform.localPosition.y, page.transform.localPosition.z);
        changePageBg.transform.localPosition = new Vector3(m_iPageFarAwayNumber, m_changePageBg2.transform.localPosition.y, m_changePageBg2.transform.localPosition.z);
    }

    bool _IsFarAway(GameObject page)
    {
        // The exact float comparison works because hiding writes exactly this value.
        return page.transform.localPosition.x == m_iPageFarAwayNumber ? true : false;
    }

    void _SetActive(GameObject page, GameObject changePageBg)
    {
        page.transform.localPosition = new Vector3(0, page.transform.localPosition.y, page.transform.localPosition.z);
        changePageBg.transform.localPosition = new Vector3(0, changePageBg.transform.localPosition.y, changePageBg.transform.localPosition.z);
    }
}
