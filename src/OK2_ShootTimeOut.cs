/*
 * Acts as a reusable countdown. StartCD stamps the current time and enables the component, and
 * FixedUpdate then compares elapsed seconds with DEF_TIME_OUT and reports expiry with ErrCode to
 * the main game. StopCD or clear disables it again.
 */
using UnityEngine;
using System;

public class OK2_ShootTimeOut : MonoBehaviour
{
    public float DEF_TIME_OUT;
    public int ErrCode;

    // 紀錄cd timeout 開始結算時間
    private long m_lBefShootTime;
    private void Awake()
    {
        if (DEF_TIME_OUT == 0)
        {
            Debug.LogError("Please set TimeOut Time!!");
        }
    }
    void Start()
    {
        this.enabled = false;
    }

    //檢查cd超時
    void FixedUpdate()
    {
        _chkTimeOut();
    }

    public void clear()
    {
        this.enabled = false;
    }

    //發射cd計時開始
    public void StartCD()
    {
        m_lBefShootTime = DateTime.Now.Ticks;
        this.enabled = true;
    }

    //發射cd計時暫停
    public void StopCD()
    {
        this.clear();
    }

    //發射cd計時reset
    public void reSetCDTime()
    {
        m_lBefShootTime = DateTime.Now.Ticks;
    }

    private void _chkTimeOut()
    {
        long dateTime = DateTime.Now.Ticks;
        // Ticks are 100 ns, so multiplying by 0.0000001 gives seconds: 600,000,000 ticks is 60 s.
        // Once past the limit it reports on every fixed step until stopped or reset.
        if ((dateTime - m_lBefShootTime) * 0.0000001 >= DEF_TIME_OUT)
        {
            OK2_GlobalResource.Instance.MainGame.OnServerTimeout(DEF_TIME_OUT, ErrCode);
        }
    }
}
