/*
 * Scroll view that holds the lobby machine icons. Awake raises the background, shows the loading
 * overlay when isLogintoLobby is set and restores a saved scroll position from LoginInfo. Update
 * waits until iG_IconControl.Icon_Total_sum reaches the expected icon count, then repositions the
 * grid and removes the overlay. The static MonoRef exposes the live instance and is cleared on
 * destroy.
 */
using UnityEngine;

public class LobbyMachineIconScrollView : MonoBehaviour {
    private static LobbyMachineIconScrollView s_monoRef = null;
    public static bool isLogintoLobby =true;
    static public LobbyMachineIconScrollView MonoRef { get { return s_monoRef; } }
    
    
    public UIPanel m_ScrollPanel;
    public UIPanel m_background;

    public UIScrollView m_IconScrollView;
    public GameObject m_machineIcon;
    public GameObject Loadinglobby;

    int CheckIconNumber = LobbyGameDef.GAME_NUM + 1;

    void Awake()
    {
        m_background.depth = 4;
        if (isLogintoLobby)
        {
            Loadinglobby.SetActive(true);
        }
        s_monoRef = this;
        if (m_ScrollPanel == null) {
            m_ScrollPanel = gameObject.GetComponent<UIPanel>();
        }
        if (m_IconScrollView == null) {
            m_IconScrollView = gameObject.GetComponent<UIScrollView>();
        }

        // The position is restored only when both saved values are nonzero. They are then zeroed,
        // so the restore is applied once.
        if (LoginInfo.s_fRecordMachineMenuPanelX != 0f && LoginInfo.s_fRecordMachineMenuObjX != 0f)
        {
            Vector3 vPos = gameObject.transform.localPosition;
            gameObject.transform.localPosition = new Vector3(LoginInfo.s_fRecordMachineMenuObjX, vPos.y, vPos.z);

            Vector2 clipP = m_ScrollPanel.clipOffset;
            m_ScrollPanel.clipOffset = new Vector2(LoginInfo.s_fRecordMachineMenuPanelX, clipP.y);

            LoginInfo.s_fRecordMachineMenuObjX = 0;
            LoginInfo.s_fRecordMachineMenuPanelX = 0;
        }
    }
	void OnDestroy() {
		s_monoRef = null;
	}
	
	void Update () {

        // CheckIconNumber is LobbyGameDef.GAME_NUM + 1. The counter is reset to 0 below, so the
        // reposition runs once per fill.
        if (iG_IconControl.Icon_Total_sum == CheckIconNumber)
        {
            m_machineIcon.GetComponent<UIGrid>().Reposition();
            iG_IconControl.Icon_Total_sum = 0;
            iG_IconControl.reRun_Grid = true;
            Loadinglobby.SetActive(false);
            m_background.depth = 0;
        }

    }
}
