/*
 * Coordinates the reel columns. It loads start and result IDs into each GridHnd from flat arrays
 * laid out as three rows of five, and reports when the first five reels have all stopped. Once
 * m_bCanStop is set, it waits 0.8 seconds and then asks reel 0 to stop.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelMgr : MonoBehaviour
{
    public List<GridHnd> m_GridHnd;

    public GameObject[] m_goAllWinFrame;

    private float m_fWaitStopTime;

    public int m_iCallReel;

    public bool m_bCanStop;

    public float m_fchkStopTime;

    public bool m_bIsStopBtnPress;

    private void Awake()
    {
        this.m_iCallReel = 0;

        this.m_fWaitStopTime = 0.8f;

        this.m_fchkStopTime = 0f;

        this.m_bIsStopBtnPress = false;

        this.m_bCanStop = false;
    }

    void Start () {

    }

    void Update () {
        if (this.m_bCanStop)
        {
            this.canWaitToStop();
        }
    }

    /// <summary>
    /// Array row i / 5 goes to slot 2, 1 or 0 of column i % 5; for example, i = 7 sets slot 1 of
    /// reel 2. Entries past index 14 also land in slot 0.
    /// </summary>
    public void setFirstSptReelFace(int[] vecReelFace)
    {
        for (int i = 0; i < vecReelFace.Length; i++)
        {
            int reel = i % 5;

            if (i < 5)
            {
                this.m_GridHnd[reel].m_vecGridSymbolID[2] = vecReelFace[i];
            }
            else if (i < 10)
            {
                this.m_GridHnd[reel].m_vecGridSymbolID[1] = vecReelFace[i];
            }
            else
            {
                this.m_GridHnd[reel].m_vecGridSymbolID[0] = vecReelFace[i];
            }
        }

        for (int i = 0; i < this.m_GridHnd.Count; i++)
        {
            this.m_GridHnd[i].SetBeginFace();
        }
    }

    /// <summary>
    /// Uses the same layout but writes to slots 6, 5 and 4, which STOPPING rolls into slots 2, 1
    /// and 0. The same IDs go into m_vecResultSymbolID for isStopClick.
    /// </summary>
    public void setResultReelFace(int[] vecReelFace)
    {
        for (int i = 0; i < vecReelFace.Length; i++)
        {
            GridHnd grid = this.m_GridHnd[i % 5];

            if (i < 5)
            {
                grid.m_vecGridSymbolID[6] = vecReelFace[i];
                grid.m_vecResultSymbolID[2] = vecReelFace[i];
            }
            else if (i < 10)
            {
                grid.m_vecGridSymbolID[5] = vecReelFace[i];
                grid.m_vecResultSymbolID[1] = vecReelFace[i];
            }
            else
            {
                grid.m_vecGridSymbolID[4] = vecReelFace[i];
                grid.m_vecResultSymbolID[0] = vecReelFace[i];
            }
        }
    }

    public void CanShowWild()
    {
        List<int> face = Africa_GameData.m_vecMainReelFace;

        for (int i = 0; i < 5; i++)
        {
            // Calls showWild on a column only when all three of its rows hold ID 11.
            if (face[i] == 11 && face[i + 5] == 11 && face[i + 10] == 11)
            {
                this.m_GridHnd[i].showWild();
            }
        }
    }

    public bool checkAllReelStop()
    {
        for (int i = 0; i < 5; i++)
        {
            if (!this.m_GridHnd[i].m_bReelIsStop)
            {
                return false;
            }
        }

        return true;
    }

    public void openAllGridSprite()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                this.m_GridHnd[i].m_vecSptReel[j].gameObject.SetActive(true);
            }
        }
    }

    public void canWaitToStop()
    {
        this.m_fchkStopTime += Time.deltaTime;

        // Time accumulates per frame. Past 0.8 seconds, only reel 0 gets the stop request, and the
        // flag and timer are cleared so the request fires once per arming.
        if (this.m_fchkStopTime > this.m_fWaitStopTime)
        {
            this.m_GridHnd[0].m_bReelIsDoStop = true;

            this.m_bCanStop = false;

            this.m_fchkStopTime = 0f;
        }
    }
}
