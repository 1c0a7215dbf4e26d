/// <summary>
/// One kind of OK2_PoolMgr's objects, its fish (m_PoolFish) or its bullets (m_PoolBullet), which
/// the debug buttons (OK2_TestButton) take back at once.
/// </summary>
public class OK2_Pool
{
	private OK2_PoolMgr m_mgr;
	private bool m_bFish;

	public OK2_Pool( OK2_PoolMgr mgr, bool bFish )
	{
		m_mgr = mgr;
		m_bFish = bFish;
	}

	/// <summary>Every active object of this kind back to the pool.</summary>
	public void DespawnAll()
	{
		m_mgr.despawnAll( m_bFish );
	}
}
