using System.Collections.Generic;
using Bralefen.Serialization;

/// <summary>
/// 一次爆炸送給 Server 的內容 (控制端和解碼端皆會用到): the fish one bullet hit.
/// </summary>
public class iG06_BlastInfo : Serializable
{
	public List< iG06_HitFishInfo > m_vecHitFishInfo;

	public iG06_BlastInfo()
	{
		m_vecHitFishInfo = new List< iG06_HitFishInfo >();
	}

	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue( () => m_vecHitFishInfo );
	}
}
