using Bralefen.Serialization;

/// <summary>
/// 一隻被打死的魚 (控制端和解碼端皆會用到): its serial ID, fish ID, the credit it pays and its odds.
/// </summary>
public class iG06_DieFishInfo : Serializable
{
	public int m_iFishSerialID;
	public int m_iFishIndexID;
	public int m_iFishNowDieNowWin;
	public int m_iFishNowOdds;

	public void GetObjectData( SerializationInfo info )
	{
		info.AddValue( () => m_iFishSerialID );
		info.AddValue( () => m_iFishIndexID );
		info.AddValue( () => m_iFishNowDieNowWin );
		info.AddValue( () => m_iFishNowOdds );
	}

	public string toString()
	{
		return "SID = " + m_iFishSerialID + ", ID = " + m_iFishIndexID + ", Win = " + m_iFishNowDieNowWin + ", Odds = " + m_iFishNowOdds;
	}
}
