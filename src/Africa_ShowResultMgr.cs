using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows the win lines one after another: each line's object (by its index among the fifty lines)
/// and its win on the line label, then calls back once every line has been shown.
/// </summary>
public class Africa_ShowResultMgr : MonoBehaviour
{
    public List<GameObject> m_vecGoLine;

    public UILabel m_lblLineWin;

    public float m_fShowLineTime = 0.5f;

    public delegate void cbFunc();

    private IEnumerator m_coroutine;

    void Start()
    {
    }

    /// <summary>Hides every line and the line label and stops a display that is running.</summary>
    public void clear()
    {
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
            m_coroutine = null;
        }
        for (int i = 0; i < m_vecGoLine.Count; i++)
        {
            m_vecGoLine[i].SetActive(false);
        }
        m_lblLineWin.text = string.Empty;
    }

    public void showLineResult(List<iG17_WinLine> vecWinLine, cbFunc cbShowLine)
    {
        clear();
        m_coroutine = onShowLineResult(vecWinLine, cbShowLine);
        StartCoroutine(m_coroutine);
    }

    private IEnumerator onShowLineResult(List<iG17_WinLine> vecWinLine, cbFunc cbShowLine)
    {
        for (int i = 0; i < vecWinLine.Count; i++)
        {
            iG17_WinLine line = vecWinLine[i];
            if (i > 0)
            {
                m_vecGoLine[vecWinLine[i - 1].m_iLineIndex].SetActive(false);
            }
            m_vecGoLine[line.m_iLineIndex].SetActive(true);
            m_lblLineWin.text = "LINE " + (line.m_iLineIndex + 1) + "  WIN " + line.m_iLineWinValue.ToString("N0");
            yield return new WaitForSeconds(m_fShowLineTime);
        }
        m_coroutine = null;
        if (cbShowLine != null)
        {
            cbShowLine();
        }
    }
}
