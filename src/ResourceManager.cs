/// <summary>
/// Holds the app's loaded resources for its whole run; GameApp creates it on start and drops it on destroy.
/// </summary>
public class ResourceManager
{
	static ResourceManager m_instance = null;

	public static void CreateInstance()
	{
		if (m_instance == null)
		{
			m_instance = new ResourceManager();
		}
	}

	public static void DestroyInstance()
	{
		m_instance = null;
	}
}
