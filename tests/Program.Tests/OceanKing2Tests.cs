using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bralefen.Common;
using lannelio;
using NGUIStandIn;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// OceanKing2 in local mode: the scene's objects are built as the scene holds them (the game's
/// managers under OK2_GlobalResource, the player's fort with its three barrels, the object pool with
/// its fish and bullet prefabs), OceanKing2_MainGame joins OK2_LocalSever, the fish swim on frames
/// and the player's shots fly, hit and are paid.
/// </summary>
public class OceanKing2Tests
{
	OK2_GlobalResource m_res;
	OK2_FortCtrl m_fort;
	TopViewModel m_top;
	UIAtlas m_atlas;

	static GameObject Go(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component { return Go(parent, name).AddComponent<T>(); }

	/// <summary>A sprite of the test atlas, with its animation when one is asked for.</summary>
	UISprite Sprite(GameObject go)
	{
		UISprite s = go.GetComponent<UISprite>() ?? go.AddComponent<UISprite>();
		s.atlas = m_atlas;
		s.spriteName = "s_0";
		return s;
	}

	/// <summary>
	/// Sets what the inspector would: each empty widget, object or handler field gets a child of its
	/// name (project handlers filled the same way), each sound a blank clip, each animation a sprite.
	/// </summary>
	T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null || f.DeclaringType.Assembly != typeof(OK2_GlobalResource).Assembly || f.IsDefined(typeof(HideInInspector)) || f.FieldType == typeof(OK2_AwardWinHnd)) continue;
			if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip());
			else if (f.FieldType == typeof(List<AudioClip>)) f.SetValue(c, Enumerable.Range(0, 2).Select(i => new AudioClip()).ToList());
			else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Go(c.gameObject, f.Name));
			else if (f.FieldType.IsGenericType && typeof(UITweener).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
			{
				var list = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
				list.Add(Go(c.gameObject, f.Name).AddComponent(f.FieldType.GetGenericArguments()[0]));
				f.SetValue(c, list);
			}
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform))
			{
				GameObject go = Go(c.gameObject, f.Name);
				if (f.FieldType == typeof(iG_UISpriteAnimation) || f.FieldType == typeof(UISprite)) Sprite(go);
				if (f.Name == "m_txtWinScore") go.AddComponent<IG_NumberAnimation>();
				Component added = go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType);
				f.SetValue(c, added.GetType().Assembly == c.GetType().Assembly ? Fill(added) : added);
			}
		}
		return c;
	}

	T Barrel<T>(GameObject parent, string name, OceanKing2.GameDefine.BarrelID type) where T : OK2_Barrel_Nor
	{
		GameObject go = Go(parent, name);
		Sprite(go);
		go.AddComponent<iG_UISpriteAnimation>();
		T b = Fill(go.AddComponent<T>());
		b.m_szBarrelName = name;
		b.m_szBarrelShootName = name + "_shoot";
		b.m_iShootInterval = 0.001f;	// seconds of wall clock (DateTime ticks), and frames here run faster than real time
		b.m_btType = type;
		return b;
	}

	Transform Bullet<T>(GameObject parent, OceanKing2.GameDefine.BulletTypeID type) where T : OK2_BulletHnd
	{
		GameObject go = Go(parent, "Bullet" + type, false);
		T b = go.AddComponent<T>();
		b.m_sptBullet = Sprite(Go(go, "Sprite"));
		b.m_goEfft = new List<GameObject> { Go(go, "Efft") };
		b.DEF_BULLET_TYPE = type;
		return go.transform;
	}

	void Open()
	{
		Host.Reset();
		ClientNetwork.DestroyInstance();
		Assert.True(iG_cmdSender.Instance.isLocalMode);
		// What the game resets when it leaves (OceanKing2_MainGame.OnExitThemeCB).
		OK2_GameData.Instance.clear();
		OK2_GameData.Instance.m_iMainScriptID = -1;
		new GameObject("SoundManager").AddComponent<SoundManager>();

		GameObject view = Go(Go(null, "TopframeContainer"), "TopFrameViewModel", false);
		m_top = view.AddComponent<TopViewModel>();
		m_top.MessageUIPanel = Add<UIPanel>(view, "MessageUI");
		m_top.MessageUILabel = Add<UILabel>(m_top.MessageUIPanel.gameObject, "Message");
		m_top.MessageUIConfirmButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_Confirm");
		m_top.MessageUIOKButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_OK");
		m_top.MessageUINOButton = Add<UIButton>(m_top.MessageUIPanel.gameObject, "MessageUI_NO");
		view.SetActive(true);

		m_atlas = Go(null, "Atlas").AddComponent<UIAtlas>();
		m_atlas.spriteList.Add(new UISpriteData { name = "s_0", width = 60, height = 40 });

		// The pool and its prefabs (inactive, as assets are), one fish prefab serving every fish ID.
		GameObject prefabs = Go(null, "Prefabs", false);
		GameObject fish = Go(prefabs, "Fish");
		GameObject fishSprite = Go(fish, "Ani");
		Sprite(fishSprite);
		OK2_fishHnd fishHnd = fish.AddComponent<OK2_fishHnd>();
		fishHnd.m_AniScript = fishSprite.AddComponent<iG_UISpriteAnimation>();
		fishHnd.m_aniInfo_Swim = new OK2_fishHnd.aniInfo();
		fishHnd.m_aniInfo_Get = new OK2_fishHnd.aniInfo();
		OK2_PoolMgr pool = Add<OK2_PoolMgr>(null, "Pool");
		pool.m_vecFishPrefab = Enumerable.Repeat(fish.transform, 27).ToList();
		pool.m_vecBulletPrefab = new List<Transform> {
			Bullet<OK2_BulletHnd>(prefabs, OceanKing2.GameDefine.BulletTypeID.NORMAL),
			Bullet<OK2_BulletHnd>(prefabs, OceanKing2.GameDefine.BulletTypeID.SPEED_UP),
			Bullet<OK2_Bullet_Targeted>(prefabs, OceanKing2.GameDefine.BulletTypeID.TARGETED) };
		pool.m_tfFishParent = pool.m_tfBulletParent = pool.m_tfEfftParent = Go(null, "Sea").transform;

		GameObject root = Go(null, "UI Root", false);
		m_res = root.AddComponent<OK2_GlobalResource>();
		m_res.PathMgr = Add<ControlManager>(root, "PathMgr");
		m_res.InfoHnd = Add<iG_ShowInfoHnd>(root, "Info");
		m_res.InfoHnd.m_goInfo = Go(m_res.InfoHnd.gameObject, "InfoPanel", false);
		m_res.InfoHnd.m_vecGoPage = new List<GameObject> { Go(m_res.InfoHnd.m_goInfo, "Page0") };
		m_res.FortMgr = Add<OK2_FortCtrlMgr>(root, "FortMgr");
		GameObject fortCntr = Go(m_res.FortMgr.gameObject, "Fort0");
		m_fort = Add<OK2_FortCtrl>(fortCntr, "FortCtrl");
		m_fort.m_goFortCntr = fortCntr;
		m_fort.m_goBarrelCntr = Go(fortCntr, "BarrelCntr");
		m_fort.m_goBarrelCntr.transform.localPosition = new Vector3(0, -280, 0);
		m_fort.m_v3GetFishPos = new Vector3(0, -300, 0);
		m_fort.m_arrBarrel = new OK2_Barrel_Nor[] {
			Barrel<OK2_Barrel_Nor>(m_fort.m_goBarrelCntr, "Nor", OceanKing2.GameDefine.BarrelID.NORMAL),
			Barrel<OK2_Barrel_Sp>(m_fort.m_goBarrelCntr, "Sp", OceanKing2.GameDefine.BarrelID.SPEED_UP),
			Barrel<OK2_Barrel_Targeted>(m_fort.m_goBarrelCntr, "Tagt", OceanKing2.GameDefine.BarrelID.TARGETED) };
		Fill(m_fort);
		m_res.FortMgr.m_vecFort = new List<OK2_FortCtrl> { m_fort };
		Fill(m_res.FortMgr);
		GameObject item = Go(prefabs, "FireItem");
		Sprite(item);
		item.AddComponent<TweenPosition>();
		m_res.FortMgr.m_FireItemPool.m_tfItemBase = Fill(item.AddComponent<OK2_FireItemHnd>()).transform;
		m_res.FortMgr.m_TimeOutChk.DEF_TIME_OUT = 10;
		Fill(m_res);
		m_res.ServerShootTimeOut.DEF_TIME_OUT = 10;
		root.SetActive(true);
		Host.Frames(2);
	}

	int Money { get { return int.Parse(m_fort.m_txtMoney.text); } }

	[Fact]
	public void ShotsTakeTheBetAndCaughtFishPayBetTimesOdds()
	{
		Open();
		int shots = 0, wins = 0, kills = 0;
		Assert.True(Host.RunUntil(() => m_res.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_USR_SHOOT, 60));
		Assert.Equal(OK2_LocalSever.DEF_LOCAL_CREDIT.ToString(), m_fort.m_txtMoney.text);
		Assert.Equal("1", m_fort.m_txtBet.text);

		// The bet button steps to the theme's next bet.
		UIStandIn.Click(m_res.UsrCtrlBtn.m_btnBetAdd.gameObject);
		Assert.Equal("2", m_fort.m_txtBet.text);

		OK2_Join_Recv recv = OK2_Join_Recv.Instance;
		OK2_Join_Recv.dgCallback shootAck = recv.dgShootAck, blastAck = recv.dgBlastAck;
		recv.dgShootAck = () => { shots++; Assert.Equal(2, OK2_GameData.Instance.m_iCurBet); shootAck(); };
		recv.dgBlastAck = () =>
		{
			foreach (iG06_DieFishInfo d in OK2_GameData.Instance.m_sBlastResult.m_sDieResult.m_vecDieFishInfo)
			{
				Assert.Equal(2 * d.m_iFishNowOdds, d.m_iFishNowDieNowWin);
				wins += d.m_iFishNowDieNowWin;
				kills++;
			}
			blastAck();
		};

		// Auto fire shoots straight up through the fish crossing the sea.
		Host.RunUntil(() => OK2_GameData.Instance.m_arrFishHnd.Any(f => f != null && f.isLife), 300);
		UIStandIn.Click(m_res.UsrCtrlBtn.m_btnAuto.gameObject);
		Assert.True(m_res.FortMgr.AutoShoot);
		Assert.True(Host.RunUntil(() => kills >= 2, 3000), "no fish caught");
		UIStandIn.Click(m_res.UsrCtrlBtn.m_btnAuto.gameObject);
		Assert.False(m_res.FortMgr.AutoShoot);
		// Every bullet in the air comes down on a fish or is let go; then the last replies arrive.
		Host.RunUntil(() => m_fort.m_vecBulletID.Count == 0, 3000);
		Host.Frames(10);

		Assert.True(shots > 0);
		Assert.Equal(OK2_LocalSever.DEF_LOCAL_CREDIT - 2 * shots + wins, Money);
		Assert.Equal(OK2_LocalSever.Instance.credit, Money);
	}

	static Command Shoot(int bet)
	{
		Command cmd = new Command(20);
		cmd.WriteInt8(0); cmd.WriteInt8(0); cmd.WriteInt32(bet); cmd.WriteInt8(0); cmd.WriteInt32(-1);
		cmd.WriteInt32(0); cmd.WriteInt32(100); cmd.WriteInt8(0); cmd.WriteInt32(0); cmd.WriteInt32(-160); cmd.WriteInt8(0);
		cmd.ResetContentPosition();
		return cmd;
	}

	static Command Blast(int bulletID, int sid, int fishID)
	{
		iG06_BlastInfo info = new iG06_BlastInfo();
		info.m_vecHitFishInfo.Add(new iG06_HitFishInfo { m_iMainScriptID = 1, m_iFishIndexID = fishID, m_iFishSerialID = sid });
		Command cmd = new Command(30);
		cmd.WriteInt8(0); cmd.WriteInt32(bulletID); cmd.WriteInt8(0); cmd.WriteObject(info);
		cmd.ResetContentPosition();
		return cmd;
	}

	/// <summary>
	/// The local server's rules: a bet the theme does not offer is refused and costs nothing; a shot
	/// costs its bet; a caught fish pays the bet times odds from its fish ID's table; a bullet pays
	/// once, so blasting it again pays nothing.
	/// </summary>
	[Fact]
	public void LocalServerRefusesOddBetsAndPaysEachBulletOnce()
	{
		Host.Reset();
		ClientNetwork.DestroyInstance();
		List<Command> got = new List<Command>();
		iG_cmdSender.Instance.setRecvFunc(c => got.Add(c));
		OK2_LocalSever sv = OK2_LocalSever.Instance;
		sv.JoinLocalServer();
		Host.Frames(5);
		Command Reply(Command req) { got.Clear(); sv.OnRecvClientCommand(req); Host.Frames(5); return got[0]; }

		Command fail = Reply(Shoot(3));
		Assert.Equal(21u, fail.type);
		fail.ReadInt32();
		Assert.Equal(2, fail.ReadInt32());				// BET_ERROR_DATA
		Assert.Equal(OK2_LocalSever.DEF_LOCAL_CREDIT, sv.credit);

		int credit = OK2_LocalSever.DEF_LOCAL_CREDIT;
		for (int sid = 0; sid < 200; sid++)
		{
			Command ack = Reply(Shoot(10));
			Assert.Equal(20u, ack.type);
			Assert.Equal(0, ack.ReadInt32());
			ack.ReadInt32();
			credit -= 10;
			Assert.Equal(credit, ack.ReadInt32());
			int bullet = ack.ReadObject<iG06_BulletInfo>().m_iBulletID;

			Command res = Reply(Blast(bullet, sid, 5));
			Assert.Equal(30u, res.type);
			res.ReadInt32();
			List<iG06_DieFishInfo> die = res.ReadObject<iG06_BlastResultInfo>().m_sDieResult.m_vecDieFishInfo;
			if (die.Count == 0) { Assert.Equal(credit, sv.credit); continue; }
			Assert.Equal(sv.theme.m_vecFishOddsTableSmallMin[5], die[0].m_iFishNowOdds);
			Assert.Equal(10 * die[0].m_iFishNowOdds, die[0].m_iFishNowDieNowWin);
			credit += die[0].m_iFishNowDieNowWin;
			Assert.Equal(credit, sv.credit);

			Command again = Reply(Blast(bullet, sid + 1, 5));
			again.ReadInt32();
			Assert.Empty(again.ReadObject<iG06_BlastResultInfo>().m_sDieResult.m_vecDieFishInfo);
			Assert.Equal(credit, sv.credit);
			return;
		}
		Assert.Fail("no fish caught in 200 shots");
	}

	/// <summary>
	/// The debug panel's buttons while fish swim and bullets fly: Clear Bullet takes every bullet
	/// back, Clear Fish every fish (out of the game's fish list too) and zeroes the counters.
	/// </summary>
	[Fact]
	public void TestButtonsClearFishAndBullets()
	{
		Open();
		GameObject panel = Go(GameObject.Find("UI Root"), "TestButton");
		OK2_TestButton test = panel.AddComponent<OK2_TestButton>();
		test.m_txt0 = Add<UILabel>(panel, "Fish0");
		test.m_txt1 = Add<UILabel>(panel, "Fish1");
		test.m_txt3 = Add<UILabel>(panel, "Fish3");
		GameObject Button(string fn)
		{
			UIButtonMessage msg = Add<UIButton>(panel, fn).gameObject.AddComponent<UIButtonMessage>();
			msg.target = panel;
			msg.functionName = fn;
			return msg.gameObject;
		}
		GameObject clearFish = Button("ClearFish"), clearBullet = Button("ClearBullet");
		Transform sea = GameObject.Find("Sea").transform;
		int Active<T>() where T : Component { return sea.GetComponentsInChildren<T>().Count(c => c.gameObject.activeSelf); }

		Assert.True(Host.RunUntil(() => m_res.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_USR_SHOOT, 60));
		Assert.True(Host.RunUntil(() => OK2_GameData.Instance.m_arrFishHnd.Count(f => f != null && f.isLife) >= 2, 600));
		UIStandIn.Click(m_res.UsrCtrlBtn.m_btnAuto.gameObject);
		Assert.True(Host.RunUntil(() => Active<OK2_BulletHnd>() >= 2, 300));
		UIStandIn.Click(m_res.UsrCtrlBtn.m_btnAuto.gameObject);

		Assert.True(UIStandIn.Click(clearBullet));
		Assert.Equal(0, Active<OK2_BulletHnd>());
		Assert.NotEqual(0, Active<OK2_fishHnd>());
		Assert.True(UIStandIn.Click(clearFish));
		Assert.Equal(0, Active<OK2_fishHnd>());
		Assert.All(OK2_GameData.Instance.m_arrFishHnd, f => Assert.Null(f));
		Assert.Equal("00:0 01:0 03:0", test.m_txt0.text + " " + test.m_txt1.text + " " + test.m_txt3.text);
	}

	/// <summary>
	/// A fire storm that starts while the last one's add-time pickups are still being launched ends
	/// on its own countdown.
	/// </summary>
	[Fact]
	public void NewFireStormDuringPickupsStillTimesOut()
	{
		Open();
		Assert.True(Host.RunUntil(() => m_res.MainGame.m_mgsSte == OceanKing2_MainGame.MainGameState.WAIT_USR_SHOOT, 60));
		OK2_FireUICtrl fire = m_fort.m_FireUICtrl;
		fire.showFireStart();
		fire.setFireCDStart(30, null, () => { });
		fire.addItem(OK2_FireItemHnd.ITEM_TYPE.ADD_TIME, Vector3.zero, 3);

		bool ended = false;
		fire.showFireStart();
		fire.setFireCDStart(0, null, () => ended = true);
		Assert.True(Host.RunUntil(() => { System.Threading.Thread.Sleep(2); return ended; }, 300), "the countdown's end is ignored");
	}
}
