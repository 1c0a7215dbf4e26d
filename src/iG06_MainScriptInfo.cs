using Bralefen.Serialization;

/// <summary>
/// 主劇本狀況 (控制端和解碼端皆會用到): which fish script plays and how long it has played (ms).
/// </summary>
public class iG06_MainScriptInfo : Serializable
{
	public int m_iMainScriptID;
	public int m_iScriptTime;

	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue( () => m_iMainScriptID );
		info.AddValue( () => m_iScriptTime );
	}

	public string toString()
	{
		return "MainScriptID = " + m_iMainScriptID + ", ScriptTime = " + m_iScriptTime;
	}
}
