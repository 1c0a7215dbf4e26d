using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The scene's object pools: fish (one prefab per fish ID), bullets (one per barrel index), coin
/// effects, coins and dragon heads. A cleared object is deactivated after its delay and kept for the
/// next create of the same prefab. A created fish is put in OK2_GameData.m_arrFishHnd at its serial
/// ID and cleared from there again.
/// </summary>
public class OK2_PoolMgr : MonoBehaviour
{
	private static OK2_PoolMgr m_Instance;
	public static OK2_PoolMgr Instance
	{
		get { return m_Instance; }
	}

	public List<Transform> m_vecFishPrefab = new List<Transform>();
	public List<Transform> m_vecBulletPrefab = new List<Transform>();
	public Transform m_tfCoinEfftPrefab;
	public Transform m_tfCoinPrefab;
	public Transform m_tfHeadPrefab;
	public Transform m_tfFishParent;
	public Transform m_tfBulletParent;
	public Transform m_tfEfftParent;
	public OK2_Pool m_PoolFish;
	public OK2_Pool m_PoolBullet;

	private Dictionary<Transform, List<Transform>> m_dicFree = new Dictionary<Transform, List<Transform>>();
	private Dictionary<Transform, Transform> m_dicPrefabOf = new Dictionary<Transform, Transform>();

	void Awake()
	{
		m_Instance = this;
		m_PoolFish = new OK2_Pool( this, true );
		m_PoolBullet = new OK2_Pool( this, false );
	}

	void Start()
	{
		enabled = false;
	}

	void OnDestroy()
	{
		if( m_Instance == this )
			m_Instance = null;
	}

	public void init()
	{
	}

	/// <summary>Takes every object back at once.</summary>
	public void clear()
	{
		StopAllCoroutines();
		foreach( KeyValuePair<Transform, Transform> kv in m_dicPrefabOf )
		{
			if( kv.Key != null && kv.Key.gameObject.activeSelf )
				_toPool( kv.Key );
		}
	}

	/// <summary>
	/// Takes every active fish (bFish) or bullet back at once; a fish also leaves m_arrFishHnd, as
	/// ClearFish does.
	/// </summary>
	public void despawnAll( bool bFish )
	{
		List<Transform> vecPrefab = bFish ? m_vecFishPrefab : m_vecBulletPrefab;
		foreach( KeyValuePair<Transform, Transform> kv in m_dicPrefabOf )
		{
			if( kv.Key == null || !kv.Key.gameObject.activeSelf || !vecPrefab.Contains( kv.Value ) )
				continue;
			if( bFish )
				ClearFish( kv.Key, 0f );
			else
				ClearBullet( kv.Key, 0f );
		}
	}

	public Transform CreateBullet( int BarrelIndex, Vector3 pos )
	{
		if( BarrelIndex < 0 || BarrelIndex >= m_vecBulletPrefab.Count || m_vecBulletPrefab[BarrelIndex] == null )
		{
			Debug.LogError( "OK2_PoolMgr: no bullet for barrel " + BarrelIndex );
			return null;
		}
		return _spawn( m_vecBulletPrefab[BarrelIndex], m_tfBulletParent, pos );
	}

	public void ClearBullet( Transform tf, float delay )
	{
		_despawn( tf, delay );
	}

	/// <summary>
	/// Creates fish ID at pos facing PosNext and puts it in m_arrFishHnd[SID]; it belongs to the
	/// current main script and fades in.
	/// </summary>
	public Transform CreateFish( int ID, int SID, Vector3 pos, Vector3 PosNext, int FishKind, bool dontDel )
	{
		if( ID < 0 || ID >= m_vecFishPrefab.Count || m_vecFishPrefab[ID] == null )
		{
			Debug.LogError( "OK2_PoolMgr: no fish prefab " + ID );
			return null;
		}
		OK2_GameData GameData = OK2_GameData.Instance;
		if( GameData.m_arrFishHnd.Length <= SID )
			System.Array.Resize( ref GameData.m_arrFishHnd, SID + 1 );

		Transform tf = _spawn( m_vecFishPrefab[ID], m_tfFishParent, pos );
		OK2_fishHnd fish = tf.GetComponent<OK2_fishHnd>();
		GameData.m_arrFishHnd[SID] = fish;
		fish.m_fishInfo.SerialID = SID;
		fish.m_fishInfo.ID = ID;
		fish.m_fishInfo.FishKind = FishKind;
		fish.init( GameData.m_iMainScriptID, FishKind, dontDel );
		fish.setPosition( pos, PosNext );
		return tf;
	}

	public void ClearFish( Transform tf, float delay )
	{
		OK2_fishHnd fish = tf.GetComponent<OK2_fishHnd>();
		OK2_fishHnd[] arr = OK2_GameData.Instance.m_arrFishHnd;
		if( fish != null && arr != null )
		{
			int SID = fish.m_fishInfo.SerialID;
			if( SID >= 0 && SID < arr.Length && arr[SID] == fish )
				arr[SID] = null;
		}
		_despawn( tf, delay );
	}

	public Transform CreateCoinEfft()
	{
		return _spawn( m_tfCoinEfftPrefab, m_tfEfftParent, Vector3.zero );
	}

	public void ClearCoinEfft( Transform tf, float delay )
	{
		_despawn( tf, delay );
	}

	public Transform CreateCoin()
	{
		return _spawn( m_tfCoinPrefab, m_tfEfftParent, Vector3.zero );
	}

	public void ClearCoin( Transform tf, float delay )
	{
		_despawn( tf, delay );
	}

	public Transform CreateHead()
	{
		return _spawn( m_tfHeadPrefab, m_tfEfftParent, Vector3.zero );
	}

	Transform _spawn( Transform prefab, Transform parent, Vector3 pos )
	{
		List<Transform> free;
		if( !m_dicFree.TryGetValue( prefab, out free ) )
		{
			free = new List<Transform>();
			m_dicFree.Add( prefab, free );
		}
		Transform tf = null;
		while( tf == null && free.Count > 0 )
		{
			tf = free[0];
			free.RemoveAt( 0 );
		}
		if( tf == null )
		{
			GameObject go = NGUITools.AddChild( ( parent != null ? parent : transform ).gameObject, prefab.gameObject );
			tf = go.transform;
			m_dicPrefabOf.Add( tf, prefab );
		}
		tf.localPosition = pos;
		tf.gameObject.SetActive( true );
		return tf;
	}

	void _despawn( Transform tf, float delay )
	{
		if( tf == null )
			return;
		if( delay > 0f && gameObject.activeInHierarchy )
			StartCoroutine( _despawnLater( tf, delay ) );
		else
			_toPool( tf );
	}

	IEnumerator _despawnLater( Transform tf, float delay )
	{
		yield return new WaitForSeconds( delay );
		_toPool( tf );
	}

	void _toPool( Transform tf )
	{
		Transform prefab;
		if( tf == null || !m_dicPrefabOf.TryGetValue( tf, out prefab ) )
			return;
		tf.gameObject.SetActive( false );
		if( !m_dicFree[prefab].Contains( tf ) )
			m_dicFree[prefab].Add( tf );
	}
}
