/*
 * Applies line-number looks to an array of FS_SingleLineNumberCtrl children, either to one of them
 * by index or to all of them. Each single-index method ignores an out-of-range index without a
 * log, and each All method loops over every index through the matching single-index method.
 */
using UnityEngine;
using System.Timers;
using DG.Tweening;

public class FS_SingleLineNumberGroupCtrl : MonoBehaviour {

	public FS_SingleLineNumberCtrl[] arySingleLineNumberCtrl;

	private int m_MaxLine;

	void Awake()
	{

		// The length is cached here, so the array must be assigned before Awake, and later changes
		// to its length are not seen.
		m_MaxLine = arySingleLineNumberCtrl.Length;
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}


    public void showLineMarkNormal( int nID )
    {
		if( nID < 0 || nID >= m_MaxLine )
		{
			return;
		}
		
        arySingleLineNumberCtrl[ nID ].showLineMark( FS_SingleLineNumberCtrl.emLineMarkType.Normal );
    }

    public void showAllLineMarkNormal()
    {
		for( int ii = 0; ii < m_MaxLine ; ii++ )
		{
			showLineMarkNormal( ii );
		}
    }

    public void showLineMarkLight( int nID )
    {
		if( nID < 0 || nID >= m_MaxLine )
		{
			return;
		}
		
        arySingleLineNumberCtrl[ nID ].showLineMark( FS_SingleLineNumberCtrl.emLineMarkType.Light );
    }

    public void showAllLineMarkLight()
    {
		for( int ii = 0; ii < m_MaxLine ; ii++ )
		{
			showLineMarkLight( ii );
		}
    }

     public void showLineMarkDark( int nID )
    {
		if( nID < 0 || nID >= m_MaxLine )
		{
			return;
		}
		
        arySingleLineNumberCtrl[ nID ].showLineMark( FS_SingleLineNumberCtrl.emLineMarkType.Dark );
    }

    public void showAllLineMarkDark()
    {
		for( int ii = 0; ii < m_MaxLine ; ii++ )
		{
			showLineMarkDark( ii );
		}
    }

}
