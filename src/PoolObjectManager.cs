/// <summary>
/// Holds the app's pooled objects for its whole run; GameApp creates it on start and drops it on destroy.
/// </summary>
public class PoolObjectManager
{
	static PoolObjectManager m_instance = null;

	public static void CreateInstance()
	{
		if (m_instance == null)
		{
			m_instance = new PoolObjectManager();
		}
	}

	public static void DestroyInstance()
	{
		m_instance = null;
	}
}
