/// <summary>
/// Holds the CSV tables loaded for the app; GameApp drops it on destroy.
/// </summary>
public class CSVDataManager
{
	static CSVDataManager m_instance = null;

	public static void DestroyInstance()
	{
		m_instance = null;
	}
}
