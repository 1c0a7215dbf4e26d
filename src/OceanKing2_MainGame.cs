using UnityEngine;
using System.Collections;
using Bralefen.Common;
using lannelio;
using OK2;

/// <summary>
/// 主遊戲程式: joins the room (through OK2_LocalSever when there is no ClientNetwork), routes every
/// reply to OK2_Join_Recv and answers its callbacks: the room info seats the player and starts the
/// fish script, shoot acks fire the bullets, blast acks kill fish, player updates show the credits.
/// Each frame it swims the fish, takes the player's shots and checks the bullets against the fish.
/// m_mgsSte says which reply the player's fort waits for.
/// </summary>
public class OceanKing2_MainGame : MonoBehaviour
{
	public enum MainGameState
	{
		WAIT_JOIN = 0,
		WAIT_USR_SHOOT,
		WAIT_SHOOT_ACK,
		WAIT_BOMB_SHOOT_ACK,
		WAIT_BOMB_BLAST_ACK,
		WAIT_ELEC_SHOOT_CLICK,
		WAIT_ELEC_SHOOT_ACK,
		WAIT_ELEC_BLAST_ACK,
		WAIT_DRILL_SHOOT_CLICK,
		WAIT_DRILL_SHOOT_ACK,
		WAIT_FIRE_USR_SHOOT,
		WAIT_FIRE_SHOOT_ACK,
	}

	private const string DEF_GAME_NAME = "IG_OceanKing2";

	[HideInInspector] public MainGameState m_mgsSte = MainGameState.WAIT_JOIN;
	[HideInInspector] public bool m_bWaitToSendBombShoot;
	[HideInInspector] public bool m_bWindAward;
	[HideInInspector] public bool m_bChainAward;
	[HideInInspector] public bool m_bFireShootStart;
	[HideInInspector] public bool m_bFireShootEnd;
	[HideInInspector] public bool m_bRecvNorShootAck;

	private OK2_GlobalResource GlobalResource;
	private OK2_GameData GameData;
	private bool m_bInRoom;
	private bool m_bTimeOutShowing;

	void Start()
	{
		GlobalResource = OK2_GlobalResource.Instance;
		GameData = OK2_GameData.Instance;
		_setCbFunc();

		if( iG_cmdSender.Instance.isLocalMode )
		{
			iG_cmdSender.Instance.setRecvFunc( new iG_cmdSender.cbFunc( OnCommand ) );
			StartCoroutine( _delayToJoinLocal() );
		}
		else
		{
			if( !GameData.m_bJoinLobbyComplete )
				ClientNetwork.Instance.RegistGameClient( OK2_Client.Instance, LobbyGameDef.Instance.GetGameIDByGameName( DEF_GAME_NAME ), DEF_GAME_NAME );
			OK2_Client.Instance.dgOnCommand = OnCommand;
			OK2_Client.Instance.m_dgExitThemeCB = OnExitThemeCB;
		}
	}

	IEnumerator _delayToJoinLocal()
	{
		yield return new WaitForSeconds( 0.5f );
		OK2_LocalSever.Instance.JoinLocalServer();
	}

	void OnDestroy()
	{
		OnExitThemeCB();
	}

	void _setCbFunc()
	{
		OK2_Join_Recv recv = OK2_Join_Recv.Instance;
		recv.dgJoinLobbyComplete = onJoinLobbyComplete;
		recv.dgRecvGameInfoAck = onGameInfoAck;
		recv.dgPlayerUpd = GlobalResource.FortMgr.updPlayerInfo;
		recv.dgScriptUpd = onScriptUpd;
		recv.dgBulletUpd = GlobalResource.FortMgr.updBulletInfo;
		recv.dgBlastUpd = GlobalResource.AllFishMgr.updBlastInfo;
		recv.dgShootAck = onShootAck;
		recv.dgChargeFailed = onChargeFailed;
		recv.dgBlastAck = onBlastAck;
		GlobalResource.AllFishMgr.m_cbFadeOutOK = _onFishFadeOutOK;
	}

	public void OnCommand( Command command )
	{
		OK2_Join_Recv.Instance.OnCommand( command );
	}

	void Update()
	{
		if( !m_bInRoom )
			return;
		GlobalResource.AllFishMgr.fishSwim();
		_chkBombShoot();
		GlobalResource.FortMgr.CheckShoot();
		GlobalResource.FortMgr.CheckCollision();
	}

	#region replies

	public void onJoinLobbyComplete()
	{
		GameData.m_bJoinLobbyComplete = true;
		iG_RatioCtrl.Instance.Ratio = GameData.m_sThemeSetting.m_iRatio;
	}

	/// <summary>The room is known: the player takes a seat and the fish script starts where it is.</summary>
	public void onGameInfoAck()
	{
		GameData.m_arrFishHnd = new OK2_fishHnd[0];
		GlobalResource.FortMgr.setPlayerID( GameData.m_cPlayerID );
		GlobalResource.FortMgr.updPlayerInfo( true );
		_playMainScript();
		m_bInRoom = true;
		m_mgsSte = MainGameState.WAIT_USR_SHOOT;
	}

	/// <summary>A new script (or the same one started again) fades the fish out first.</summary>
	public void onScriptUpd()
	{
		if( GameData.m_vecMainScript.Count == 0 )
			return;
		iG06_MainScriptInfo info = GameData.m_vecMainScript[0];
		if( info.m_iMainScriptID != GameData.m_iMainScriptID || info.m_iScriptTime * 0.001f < GlobalResource.AllFishMgr.ScriptTime )
		{
			GlobalResource.FortMgr.ChgStgLock = true;
			GlobalResource.AllFishMgr.fishFadeOut();
		}
	}

	void _onFishFadeOutOK()
	{
		GlobalResource.AllFishMgr.clear();
		_playMainScript();
	}

	void _playMainScript()
	{
		if( GameData.m_vecMainScript.Count == 0 )
			return;
		iG06_MainScriptInfo info = GameData.m_vecMainScript[0];
		ControlManager PathMgr = GlobalResource.PathMgr;
		PathMgr.SetSchedule( info.m_iMainScriptID );
		if( GameData.m_vecDieFishSerialID != null )
		{
			for( int i = 0; i < GameData.m_vecDieFishSerialID.Count; i++ )
				PathMgr.SetFishDeath( GameData.m_vecDieFishSerialID[i] );
		}
		GameData.m_iMainScriptID = info.m_iMainScriptID;
		GlobalResource.AllFishMgr.ScriptTime = info.m_iScriptTime;
		GlobalResource.AllFishMgr.m_bFadeOutIng = false;
		PathMgr.SetPlay( 0, GlobalResource.AllFishMgr.ScriptTime );
		GlobalResource.ChgStgMgr.showStage( info.m_iMainScriptID );
	}

	public void onShootAck()
	{
		GlobalResource.FortMgr.RecvShootAck();
		if( m_mgsSte == MainGameState.WAIT_SHOOT_ACK )
			m_mgsSte = MainGameState.WAIT_USR_SHOOT;
		else if( m_mgsSte == MainGameState.WAIT_FIRE_SHOOT_ACK )
			m_mgsSte = MainGameState.WAIT_FIRE_USR_SHOOT;
	}

	public void onChargeFailed()
	{
		GlobalResource.FortMgr.RecvChargeFailed();
		if( m_mgsSte == MainGameState.WAIT_SHOOT_ACK || m_mgsSte == MainGameState.WAIT_BOMB_SHOOT_ACK )
			m_mgsSte = MainGameState.WAIT_USR_SHOOT;
	}

	/// <summary>After the blast, a won electric or drill barrel is taken up and waits for its shot.</summary>
	public void onBlastAck()
	{
		GlobalResource.AllFishMgr.RecvBlastAck();
		OK2_FortCtrl myFort = GlobalResource.FortMgr.myFort;
		if( m_mgsSte != MainGameState.WAIT_USR_SHOOT && m_mgsSte != MainGameState.WAIT_SHOOT_ACK )
			return;
		if( myFort.m_iElecBet > 0 )
		{
			myFort.GunID = (int)OceanKing2.GameDefine.BarrelID.ELEC;
			m_mgsSte = MainGameState.WAIT_ELEC_SHOOT_CLICK;
		}
		else if( myFort.m_iDrillBet > 0 )
		{
			myFort.GunID = (int)OceanKing2.GameDefine.BarrelID.DRILL;
			m_mgsSte = MainGameState.WAIT_DRILL_SHOOT_CLICK;
		}
	}

	#endregion

	/// <summary>A caught bomb crab is thrown where the fort aims, as a bet-free bomb shot.</summary>
	void _chkBombShoot()
	{
		OK2_FortCtrl myFort = GlobalResource.FortMgr.myFort;
		if( m_bWaitToSendBombShoot && m_mgsSte == MainGameState.WAIT_USR_SHOOT && myFort.m_fishBomb != null )
		{
			m_bWaitToSendBombShoot = false;
			OK2_Join_Send.Instance.Send_Shoot_Req( 0, myFort.BulletDx, myFort.BulletDy, -1, (sbyte)OceanKing2.GameDefine.BulletTypeID.BOMB,
				(int)myFort.BulletSt.x, (int)myFort.BulletSt.y, 0 );
			m_mgsSte = MainGameState.WAIT_BOMB_SHOOT_ACK;
		}
	}

	public void OnFireShootStart()
	{
		m_bFireShootStart = true;
		m_bFireShootEnd = false;
		GlobalResource.FortMgr.myFort.GunID = (int)OceanKing2.GameDefine.BarrelID.FIRE;
		m_mgsSte = MainGameState.WAIT_FIRE_USR_SHOOT;
	}

	public void OnFireShootEnd()
	{
		m_bFireShootEnd = true;
		GlobalResource.FortMgr.myFort.setFireFinish();
	}

	public void onBtnHomeClick()
	{
		Debug.LogWarning( "onBtnHomeClick" );
		OK2_Client.Instance.Leave();
		if( !iG_cmdSender.Instance.isLocalMode )
			ClientNetwork.Instance.m_bEnableReconnect = true;
	}

	void OnExitThemeCB()
	{
		m_bInRoom = false;
		m_mgsSte = MainGameState.WAIT_JOIN;
		GameData.clear();
	}

	/// <summary>Shown once: the timers stop and confirming leaves the game.</summary>
	public void OnServerTimeout( float waitTime, int errCode )
	{
		GlobalResource.ServerShootTimeOut.StopCD();
		GlobalResource.ServerBlastTimeOut.clear();
		if( m_bTimeOutShowing )
			return;
		m_bTimeOutShowing = true;
		uint code = (uint)errCode;
		string msg = GameErrorCode.instance.GetMsg( code ) + "\n(" + code + ") - TimeOut " + waitTime;
		TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, msg, _CloseGame );
	}

	void _CloseGame()
	{
		m_bTimeOutShowing = false;
		onBtnHomeClick();
		if( !iG_cmdSender.Instance.isLocalMode )
			OK2_Client.Instance.OnReturnSelectGame();
	}
}
