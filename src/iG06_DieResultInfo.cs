using System.Collections.Generic;
using Bralefen.Serialization;

/// <summary>
/// 爆炸的死魚結果 (控制端和解碼端皆會用到): the fish one blast killed.
/// </summary>
public class iG06_DieResultInfo : Serializable
{
	public List< iG06_DieFishInfo > m_vecDieFishInfo;

	public iG06_DieResultInfo()
	{
		m_vecDieFishInfo = new List< iG06_DieFishInfo >();
	}

	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue( () => m_vecDieFishInfo );
	}
}
