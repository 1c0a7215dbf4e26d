using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows the spin's win lines over the reels: first all of them with the cells that win, then each
/// line in turn, over and over until clear. IsLineShowFinish turns true after the first full pass
/// (after the bonus symbols' show when the spin goes into the bonus). Cells are numbered row by row,
/// five a row, as the server's plates are; a win line past the last payline is a scatter win whose
/// flags cover all fifteen cells.
/// </summary>
public class Pirate_PaylineCrl : MonoBehaviour
{
    public delegate void cbFunc(bool isShow);

    /// <summary>Row (0 top, 1 middle, 2 bottom) of each payline on each reel.</summary>
    public static readonly int[,] LINE_ROWS = {
        {1,1,1,1,1}, {0,0,0,0,0}, {2,2,2,2,2}, {0,1,2,1,0}, {2,1,0,1,2},
        {0,0,1,0,0}, {2,2,1,2,2}, {1,2,2,2,1}, {1,0,0,0,1}, {1,0,1,0,1},
        {1,2,1,2,1}, {0,1,0,1,0}, {2,1,2,1,2}, {1,1,0,1,1}, {1,1,2,1,1},
        {0,1,1,1,0}, {2,1,1,1,2}, {0,2,0,2,0}, {2,0,2,0,2}, {0,2,2,2,0},
    };
    public const int NUM_REEL = 5;
    private const int SYMBOL_BONUS = 13;

    public List<GameObject> m_vecLine;      // one per payline, in line order
    public List<GameObject> m_vecFrame;     // one per cell, row by row
    public float m_fLineShowTime = 1.0f;
    public float m_fBonusShowTime = 2.0f;

    public cbFunc m_cbShowWinSymbol;

    List<int> m_vecFace;
    List<Pirate_WinLine> m_vecWinLine;
    bool m_bLineShowFinish;

    public bool IsLineShowFinish { get { return m_bLineShowFinish; } }

    void Awake()
    {
        if (m_vecLine.Count != LINE_ROWS.GetLength(0))
        {
            Debug.LogError("請把20條線依序拖進來");
        }
        if (m_vecFrame.Count != NUM_REEL * 3)
        {
            Debug.LogError("請把15個frame依序拖進來");
        }
        clear();
    }

    public void clear()
    {
        StopAllCoroutines();
        _hideAll();
        m_bLineShowFinish = false;
    }

    public void registerStopPlates(List<int> vecFace, List<Pirate_WinLine> vecWinLine)
    {
        m_vecFace = vecFace;
        m_vecWinLine = vecWinLine;
    }

    public void showWinLine(bool bIntoBonus)
    {
        StopAllCoroutines();
        m_bLineShowFinish = false;
        StartCoroutine(_showLines(bIntoBonus));
    }

    IEnumerator _showLines(bool bIntoBonus)
    {
        Pirate_SoundMgr snd = Pirate_UIMgr.Instance.SndMgr;
        List<Pirate_WinLine> lines = m_vecWinLine ?? new List<Pirate_WinLine>();

        if (lines.Count > 0)
        {
            // All the lines together first.
            _hideAll();
            _setMask(true);
            for (int i = 0; i < lines.Count; ++i)
            {
                _showLine(lines[i]);
            }
            snd.Play(snd.SE_WIN_LINE);
            yield return new WaitForSeconds(m_fLineShowTime);
        }

        bool bFirstPass = true;
        while (true)
        {
            for (int i = 0; i < lines.Count; ++i)
            {
                _hideAll();
                _setMask(true);
                _showLine(lines[i]);
                int symbol = lines[i].m_iWinSymbol;
                if (snd.SE_WIN_SYMBOL != null && symbol >= 0 && symbol < snd.SE_WIN_SYMBOL.Count)
                {
                    snd.Play(snd.SE_WIN_SYMBOL[symbol]);
                }
                yield return new WaitForSeconds(m_fLineShowTime);
            }

            if (bFirstPass)
            {
                bFirstPass = false;
                if (bIntoBonus)
                {
                    // The bonus symbols on their own before the bonus round.
                    _hideAll();
                    _setMask(true);
                    for (int i = 0, len = m_vecFace == null ? 0 : m_vecFace.Count; i < len && i < m_vecFrame.Count; ++i)
                    {
                        if (m_vecFace[i] == SYMBOL_BONUS)
                        {
                            m_vecFrame[i].SetActive(true);
                        }
                    }
                    snd.Play(snd.SE_BONUS_START);
                    yield return new WaitForSeconds(m_fBonusShowTime);
                }
                m_bLineShowFinish = true;
            }

            if (lines.Count == 0)
            {
                yield break;
            }
        }
    }

    void _showLine(Pirate_WinLine line)
    {
        int lineCount = LINE_ROWS.GetLength(0);
        if (line.m_iLineIndex >= 0 && line.m_iLineIndex < lineCount)
        {
            m_vecLine[line.m_iLineIndex].SetActive(true);
            for (int reel = 0; reel < NUM_REEL && reel < line.m_vecSymbolWin.Count; ++reel)
            {
                if (line.m_vecSymbolWin[reel] == 1)
                {
                    m_vecFrame[LINE_ROWS[line.m_iLineIndex, reel] * NUM_REEL + reel].SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < line.m_vecSymbolWin.Count && i < m_vecFrame.Count; ++i)
            {
                if (line.m_vecSymbolWin[i] == 1)
                {
                    m_vecFrame[i].SetActive(true);
                }
            }
        }
    }

    void _setMask(bool isShow)
    {
        if (m_cbShowWinSymbol != null)
        {
            m_cbShowWinSymbol(isShow);
        }
    }

    void _hideAll()
    {
        for (int i = 0; i < m_vecLine.Count; ++i)
        {
            m_vecLine[i].SetActive(false);
        }
        for (int i = 0; i < m_vecFrame.Count; ++i)
        {
            m_vecFrame[i].SetActive(false);
        }
    }
}
