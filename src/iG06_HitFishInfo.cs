using Bralefen.Serialization;

/// <summary>
/// 子彈打中的一隻魚 (控制端和解碼端皆會用到): which script, group and line the fish swims on, its
/// fish ID, kind, special ID, path index, how many of its type are alive and its serial ID.
/// </summary>
public class iG06_HitFishInfo : Serializable
{
	public int m_iMainScriptID;
	public int m_iGroupIndexID;
	public int m_iLineID;
	public int m_iFishIndexID;
	public sbyte m_cFishKind;
	public sbyte m_cFishSpecialID;
	public int m_iFishNowHitIndexID;
	public int m_iFishAliveNum;
	public int m_iFishSerialID;

	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue( () => m_iMainScriptID );
		info.AddValue( () => m_iGroupIndexID );
		info.AddValue( () => m_iLineID );
		info.AddValue( () => m_iFishIndexID );
		info.AddValue( () => m_cFishKind );
		info.AddValue( () => m_cFishSpecialID );
		info.AddValue( () => m_iFishNowHitIndexID );
		info.AddValue( () => m_iFishAliveNum );
		info.AddValue( () => m_iFishSerialID );
	}
}
