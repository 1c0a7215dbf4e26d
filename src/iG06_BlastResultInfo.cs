using Bralefen.Serialization;

/// <summary>
/// 爆炸結果資訊 (控制端和解碼端皆會用到): whose bullet blew, its ID and property, the player's state
/// after it (a special weapon won, see iG06_CommonDefineInfo.GUN_INDEX), the bet it was shot with,
/// the fire-storm time and odds, and the fish it killed.
/// </summary>
public class iG06_BlastResultInfo : Serializable
{
	public sbyte m_cPlayerID;
	public int m_iBulletID;
	public byte m_cBulletProperty;
	public byte m_iPlayerState;
	public int m_iBet;
	public int m_iRushTime;
	public int m_iRushOdds;
	public iG06_DieResultInfo m_sDieResult;

	public iG06_BlastResultInfo()
	{
		m_sDieResult = new iG06_DieResultInfo();
	}

	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue( () => m_cPlayerID );
		info.AddValue( () => m_iBulletID );
		info.AddValue( () => m_cBulletProperty );
		info.AddValue( () => m_iPlayerState );
		info.AddValue( () => m_iBet );
		info.AddValue( () => m_iRushTime );
		info.AddValue( () => m_iRushOdds );
		info.AddValue( () => m_sDieResult );
	}
}
