using Bralefen.Serialization;

/// <summary>
/// 子彈資訊 (控制端和解碼端皆會用到): who shot it with which gun and bet, its ID and property, the
/// aim (dx, dy from the start point), the start point, the locked fish and the drill/bomb counts.
/// </summary>
public class iG06_BulletInfo : Serializable
{
	public sbyte m_cPlayerID;
	public sbyte m_cGunID;
	public int m_iBet;
	public int m_iBulletID;
	public sbyte m_cBulletProperty;
	public int m_iLocationX;
	public int m_iLocationY;
	public int m_iStartLocationX;
	public int m_iStartLocationY;
	public int m_iFishSerialID;
	public sbyte m_cCrabUseNumber;
	public int m_iCrabLastTimes;

	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue( () => m_cPlayerID );
		info.AddValue( () => m_cGunID );
		info.AddValue( () => m_iBet );
		info.AddValue( () => m_iBulletID );
		info.AddValue( () => m_cBulletProperty );
		info.AddValue( () => m_iLocationX );
		info.AddValue( () => m_iLocationY );
		info.AddValue( () => m_iStartLocationX );
		info.AddValue( () => m_iStartLocationY );
		info.AddValue( () => m_iFishSerialID );
		info.AddValue( () => m_cCrabUseNumber );
		info.AddValue( () => m_iCrabLastTimes );
	}
}
