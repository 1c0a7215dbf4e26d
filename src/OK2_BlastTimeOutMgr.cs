/*
 * Keeps one timeout timer per bullet ID and reuses timer components rather than adding a new one
 * for every shot. StartCdFromPool takes a pooled BlastTimer, or builds one with createItem. It
 * stamps the timer with the bullet ID, moves it into m_vecOutTimer and starts it. StopCdToPool
 * stops a running timer and returns it to m_vecTimerPool, and clear does this for every running
 * timer. Each timer is a component on this GameObject and reports expiry on its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class OK2_BlastTimeOutMgr : MonoBehaviour {

    /// <summary>
    /// BlastTimer is a struct, so List.Remove and Contains match on both the bullet ID and the
    /// timer reference.
    /// </summary>
    [System.Serializable]
    public struct BlastTimer
    {
        public int m_iBulletID;//子彈ID
        public OK2_ShootTimeOut m_Timer; //個別Timer
    }

    //pool for bullet CD
    public List<BlastTimer> m_vecTimerPool;

    //save bullet CD
    public List<BlastTimer> m_vecOutTimer;

    private Transform m_tf;
    /// <summary>
    /// Seconds, because OK2_ShootTimeOut compares this value with elapsed time converted from
    /// DateTime ticks.
    /// </summary>
    private readonly float DEF_CD_TIME = 60;
    private readonly int DEF_ERR_CODE = lannelio.GameErrorCode.SERVER_TOOLONG_NOT_RESPONSE_CLIENT;

    private void Awake()
    {
        this.m_vecTimerPool = new List<BlastTimer>();
        this.m_vecOutTimer = new List<BlastTimer>();

        this.m_tf = this.transform;
    }

    private void Start()
    {
        this.enabled = false;
    }

    // clear all
    public void clear()
    {
        // Each StopCdToPool call removes index 0 from m_vecOutTimer, so the loop ends once the
        // list is empty.
        while (this.m_vecOutTimer.Count > 0)
        {
            this.StopCdToPool(this.m_vecOutTimer[0]);
        }
    }

    public OK2_BlastTimeOutMgr.BlastTimer createItem(int BulletID)
    {
        OK2_BlastTimeOutMgr.BlastTimer VecItem = new OK2_BlastTimeOutMgr.BlastTimer();
        // Each new timer is another component on this same GameObject, checked by its own
        // FixedUpdate.
        OK2_ShootTimeOut ServerBlastTimeOut = gameObject.AddComponent<OK2_ShootTimeOut>();

        if (ServerBlastTimeOut == null)
        {
            Debug.LogError("createTimer null!!!!!!!!!!!");
        }
        ServerBlastTimeOut.DEF_TIME_OUT = DEF_CD_TIME;
        ServerBlastTimeOut.ErrCode = DEF_ERR_CODE;

        VecItem.m_iBulletID = BulletID;
        VecItem.m_Timer = ServerBlastTimeOut;

        return VecItem;
    }

    public void StartCdFromPool(int BulletID)
    {
        //開始計時
        OK2_BlastTimeOutMgr.BlastTimer Item;

        if (this.m_vecTimerPool.Count > 0)
        {
            Item = this.m_vecTimerPool[0];
            // Item is a copy of the pooled struct, so the new ID reaches a list only through the
            // Add below.
            Item.m_iBulletID = BulletID;
            this.m_vecTimerPool.RemoveAt(0);
        }
        else
        {
            Item = this.createItem(BulletID);
        }
        this.m_vecOutTimer.Add(Item);
        Item.m_Timer.StartCD();
    }

    //停止計時並且pool起來
    public void StopCdToPool(OK2_BlastTimeOutMgr.BlastTimer blastTimer)
    {
        blastTimer.m_Timer.StopCD();
        this.m_vecOutTimer.Remove(blastTimer);
        // The Contains check keeps the same timer from being pooled twice if it is stopped again.
        if (false == this.m_vecTimerPool.Contains(blastTimer))
        {
            this.m_vecTimerPool.Add(blastTimer);
        }
    }

    //停止計時並且pool起來
    public void StopCdToPool(int BulletID)
    {
        for (int count = 0, max = this.m_vecOutTimer.Count; count < max; ++count)
        {
            if (this.m_vecOutTimer[count].m_iBulletID == BulletID)
            {
                OK2_BlastTimeOutMgr.BlastTimer Item = this.m_vecOutTimer[count];
                Item.m_Timer.StopCD();
                this.m_vecOutTimer.RemoveAt(count);
                if (false == this.m_vecTimerPool.Contains(Item))
                {
                    this.m_vecTimerPool.Add(Item);
                }
                // Only the first matching timer is stopped. Leaving here also matters because max
                // was read before RemoveAt shrank the list.
                break;
            }
        }
    }
}
