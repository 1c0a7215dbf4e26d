/*
 * Shows paged info inside a root object. show() activates the root with page 0, the previous and
 * next handlers wrap around the page list, and return hides the root and resets to page 0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Info display controller.
/// </summary>
public class iG_ShowInfoHnd : MonoBehaviour {
	public GameObject m_goInfo;
	public List<GameObject> m_vecGoPage;

	private int m_iTotalPage;
	private int m_iNowPage;


	void Awake() {
		if (m_goInfo == null) {
			Debug.LogError("請先將包含整個info顯示的GameObject拉進來!");
		}

		if (m_vecGoPage.Count == 0) {
			Debug.LogError("請先將切換顯示info頁面的GameObject拉進來!");
		}

		// The page count is fixed here, so pages added to the list later are never shown.
		m_iTotalPage	= m_vecGoPage.Count;
		m_iNowPage		= 0;
	}

	void Start() {
		this.enabled = false;
	}

	/// <summary>
	/// 一開始顯示第零頁
	/// </summary>
	public void show() {
		showPage(0);//可以用來interface來開啟顯示Info頁面
	}

	public void clear() {
		m_iNowPage = 0;

		if (m_goInfo != null) {
			m_goInfo.SetActive(false);
		}
	}

	private void showPage(int page) {
		m_iNowPage = page;

		// Exactly one page stays active: the requested one.
		for (int i=0; i<m_iTotalPage; i++) {
			var goPage = m_vecGoPage[i];

			if (i == page) {
				goPage.SetActive(true);
			} else {
				goPage.SetActive(false);
			}
		}

		if (m_goInfo.activeInHierarchy == false) {
			m_goInfo.SetActive(true);
		}
	}

	private void changePage(int offset) {
		var page = m_iNowPage + offset;

		// Wrap example with 3 pages: previous from page 0 goes to 2, and next from page 2 goes to
		// 0.
		if (page < 0) {
			page = m_iTotalPage-1;
		}

		if (page >= m_iTotalPage) {
			page = 0;
		}

		showPage(page);
	}

	#region OnClick event handler
	public void onReturnClick() {
		clear();
	}

	public void onPrePage() {
		changePage(-1);
	}

	public void onNextPage() {
		changePage(1);
	}

	#endregion
}
