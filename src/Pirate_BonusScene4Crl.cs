/*
 * Drives the fourth bonus scene of the pirate game, a duel between a captain and an enemy sprite
 * with three buttons the player picks from. showTarget cycles a highlight over the buttons until
 * _onClick records a choice and passes it to m_cbBtnSel. The turn score stored by setTurnScore
 * then decides, in showAtkStateIcon, doAction and liveLose, which side attacks and which heart
 * group loses a heart; a positive score is a win. Nested RoleBase classes chain each character's
 * frame animations, and HeartGrop fades hearts in order. The treasure sequence plays timed sound
 * cues from Update, then showTreasure flies the gift value label.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Pirate_BonusScene4Crl : Pirate_BounsSceneBase
{
   /// <summary>
   /// Frame-name prefixes for the state icons shown over the buttons; showAtkStateIcon plays frames
   /// 0 to 6 of either one.
   /// </summary>
   private const string ATK_STATE_NAME_ATK = "atk_";              // atk_0~10
   private const string ATK_STATE_NAME_FAIL = "fail_";            // fail_0~10

   /// <summary>
   /// Values of role_type accepted by setLife and getLife; any other value is logged as an error.
   /// </summary>
   private const int TYPE_CAPTAIN = 0;
   private const int TYPE_ENEMY = 1;
   /// <summary>
   /// Number of gift effect and gift value label slots cleared by Init; showTreasure indexes the
   /// same arrays with giftID.
   /// </summary>
   private const int NUM_GIFT_TYPE = 3;

   /// <summary>
   /// Heart display for one side. m_iHitIndex is the next heart to fade, and hearts are lost from
   /// index 0 upward, so remaining lives equal MAX_LIFE minus that index.
   /// </summary>
   public class HeartGrop
   {
      private const int MAX_LIFE = 3;
      private int m_iHitIndex = 0;
      private GameObject[] m_vecHearts = new GameObject[MAX_LIFE];

      public HeartGrop()
      {
      }

      public void create(GameObject[] go)
      {
         // Replaces the preallocated array, so the passed array must hold at least MAX_LIFE
         // hearts, each carrying a TweenAlpha for setLife and beHit.
         m_vecHearts = go;
      }
      private void init()
      {
         for (int i = 0; i < MAX_LIFE; ++i) {
            m_vecHearts[i].SetActive (true);
         }
         m_iHitIndex = 0;
      }
      public void setLife(int num)
      {
         if (num > MAX_LIFE) num = MAX_LIFE;
         if (num < 0) num = 0;

         // Hearts are hidden from the front: with num 2 the index becomes 1, heart 0 is hidden and
         // hearts 1 and 2 stay shown, matching the order beHit fades them.
         m_iHitIndex = MAX_LIFE - num;
         if (num == 0) {
            for (int i = 0; i < MAX_LIFE; ++i) {
               m_vecHearts [i].SetActive (false);
            }
         }
         else if (num == 1) {
            m_vecHearts [0].SetActive (false);
            m_vecHearts [1].SetActive (false);
            m_vecHearts [2].SetActive (true);
         }
         else if (num == 2) {
            m_vecHearts [0].SetActive (false);
            m_vecHearts [1].SetActive (true);
            m_vecHearts [2].SetActive (true);
         }
         else if (num == 3) {
            for (int i = 0; i < MAX_LIFE; ++i) {
               m_vecHearts [i].SetActive (true);
            }
         }

         // Restores full alpha on every heart, so one faded by an earlier beHit shows fully again
         // if it is active.
         for (int i = 0, end = MAX_LIFE; i < end; ++i) {
            TweenAlpha tweenA = m_vecHearts [i].GetComponent<TweenAlpha> ();
            tweenA.value = 1.0f;
         }
      }
      public int getLive()
      {
         return (MAX_LIFE - m_iHitIndex);
      }
      /// <summary>
      /// Fades the heart at the current index and only then advances it; with 3 lives heart 0 fades
      /// and getLive drops to 2. edCB runs when the fade tween finishes.
      /// </summary>
      public void beHit(EventDelegate edCB)
      {
         _doHideAnim (edCB);

         m_iHitIndex++;
      }

      private void _doHideAnim(EventDelegate edCb)
      {

         // Rewinding lets a heart that already faded play the fade again from its start.
         TweenAlpha tweenA = m_vecHearts[m_iHitIndex].GetComponent<TweenAlpha>();
         tweenA.ResetToBeginning ();
         tweenA.SetOnFinished (edCb);
         tweenA.enabled = true;
      }

      public void reset()
      {
         init();
      }
   }

   public enum Action
   {
      Nor = 0,
      Atk,
      BeHit,
      Win,
      Lose
   }
   /// <summary>
   /// One animated character. doAction points the sprite animation at a frame-name prefix, and
   /// one-shot actions hand control back to _actFinish, which chains to the follow-up action.
   /// </summary>
   public class RoleBase
   {
      protected string m_szActionName_Nor = string.Empty;   //nor_0~5
      protected string m_szActionName_Atk = string.Empty;   //atk_0~10
      protected string m_szActionName_BeHit = string.Empty;
      protected string m_szActionName_Win = string.Empty;
      protected string m_szActionName_Lose = string.Empty;

      protected GameObject m_goMan;
      protected iG_UISpriteAnimation m_manAnimScript;
      protected iG_UISpriteAnimation.cbFunc m_cb = null;
      /// <summary>
      /// Set by idle() to stop _actFinish from chaining further; only reset() clears it.
      /// </summary>
      protected bool m_bIdle = false;
      protected Action m_act;
      private int m_iLoopTimes = 0;

      public RoleBase()
      {
      }

      public void create(GameObject go)
      {
         m_goMan = go;
         m_manAnimScript = go.GetComponent<iG_UISpriteAnimation>();
      }
      public void idle()
      {
         m_bIdle = true;
      }
      private void init()
      {
         m_iLoopTimes = 0;
         m_bIdle = false;
         doAction (Action.Nor, null);
      }
      /// <summary>
      /// Nor, Win and Lose loop, while Atk and BeHit play once. cb is only stored here; _actFinish
      /// invokes it after an Atk.
      /// </summary>
      public virtual void doAction(Action act, iG_UISpriteAnimation.cbFunc cb = null)
      {
         m_act = act;
         m_cb = cb;

         switch (act) {
            case Action.Nor:
               _setAnim (m_szActionName_Nor, true, true);
               break;
            case Action.Atk:
               _setAnim (m_szActionName_Atk, false, true);
               break;
            case Action.BeHit:
               _setAnim (m_szActionName_BeHit, false, true);
               break;
            case Action.Win:
               _setAnim (m_szActionName_Win, true, true);
               break;
            case Action.Lose:
               _setAnim (m_szActionName_Lose, true, true);
               break;
            default:
               break;
         }
      }

      private void _setAnim(string prefix, bool isLoop, bool isEnable)
      {
         m_manAnimScript.namePrefix = prefix;
         m_manAnimScript.loop = isLoop;
         m_manAnimScript.ResetToBeginning (true);
         m_manAnimScript.enabled = isEnable;

         // The finish callback is registered only for one-shot animations; looping ones leave
         // m_callback as it was.
         if (isLoop == false) {
            m_manAnimScript.m_callback = new iG_UISpriteAnimation.cbFunc (_actFinish);
         }
      }

      /// <summary>
      /// Chains the next action: Atk runs its caller's cb and then loops Win, BeHit goes to Lose,
      /// and anything else returns to the Nor loop.
      /// </summary>
      protected  void _actFinish()
      {
         if (m_bIdle == false) { // jump --> complete没有error
            switch (m_act) {
               case Action.Atk:
                  if (m_cb != null) {
                     m_cb();
                  }
                  doAction (Action.Win, null);
                  Debug.LogWarning ("_actFinish: doAction win");
                  break;
               case Action.BeHit:
                  doAction (Action.Lose, null);
                  Debug.LogWarning ("_actFinish: doAction lose");
                  break;
               default:
                  doAction (Action.Nor, null);
                  break;
            }
         }
      }
      public void reset()
      {
         init();
      }
   }
   /// <summary>
   /// Captain frame prefixes; every captain action goes through the shared RoleBase animation path.
   /// </summary>
   public class Role_Captain : RoleBase //captain
   {
      public Role_Captain() : base()
      {
         m_szActionName_Nor = "captain_nor_"; //captain_nor_0~6
         m_szActionName_Atk = "captain_atk_"; //captain_atk_0~12
         m_szActionName_BeHit = "captain_beHit_"; //captain_beHit_0~27
         m_szActionName_Win = "captain_laugh_"; //captain_laugh_0~20
         m_szActionName_Lose = "captain_lose_"; //captain_lose_0~1
      }
   }

   /// <summary>
   /// Enemy whose hit reaction is one still sprite, not an animation, so m_szActionName_BeHit here
   /// is a complete sprite name with no frame suffix.
   /// </summary>
   public class Role_Enemy : RoleBase
   {
      public Role_Enemy() : base()
      {
         m_szActionName_Nor = "enemy_nor_"; //enemy_nor_0~5
         m_szActionName_Atk = "enemy_atk_"; //enemy_atk_0~18
         m_szActionName_BeHit = "enemy_beHit";
         m_szActionName_Win = "enemy_laugh_"; //enemy_laugh_0~21
         m_szActionName_Lose = "enemy_lose_"; //enemy_lose_0~1
      }
      /// <summary>
      /// A one-argument call on a Role_Enemy resolves to this overload, so BeHit takes the timed
      /// sequence; calls that pass a callback still reach RoleBase.doAction.
      /// </summary>
      public virtual void doAction(Action act)
      {
         if (act == Action.BeHit)
         {
            // Stops the frame animation so it cannot overwrite the still hit sprite set half a
            // second later.
            m_manAnimScript.enabled = false;
            m_manAnimScript.ResetToBeginning(false);

            Sequence s = DOTween.Sequence();
            s.AppendInterval(0.5f);
            s.AppendCallback(_chgBeHitAct);
            s.AppendInterval(0.5f);
            // After the second 0.5 s wait, _actFinish sees m_act as BeHit and switches to the
            // looping Lose animation, about 1 s after the call, unless idle() was called.
            s.OnComplete(() => {
               _actFinish();
            });
            s.Play();
         }
         else
         {
            base.doAction(act, null);
         }
      }
      private void _chgBeHitAct()
      {
         m_manAnimScript.gameObject.GetComponent<UISprite>().spriteName = m_szActionName_BeHit;
         m_manAnimScript.gameObject.GetComponent<UISprite>().MakePixelPerfect();
         // Set here, not in doAction, because _actFinish picks the follow-up from m_act.
         m_act = Action.BeHit;
         return;
      }
   }

   private Role_Captain m_roleCaptain = null;
   private Role_Enemy m_roleEnemy = null;

   private HeartGrop m_lifeCaptain = null;
   private HeartGrop m_lifeEnemy = null;
   public GameObject m_captain;
   public GameObject m_enemy;
   public UILabel m_labScore;
   public UISprite m_treasure; //X - 65 Y - 130
   public GameObject m_treasure_bg; //Scale = 0
   public iG_UISpriteAnimation m_treasure_fg;
   public GameObject[] m_vecHeart_C;
   public GameObject[] m_vecHeart_E;
   public GameObject[] m_vecBtn;
   public iG_UISpriteAnimation[] m_vecBtnState;
   public iG_UISpriteAnimation[] m_vecGiftEffect;
   public UILabel[] m_vecLabGiftValue;

   /// <summary>
   /// Index of the chosen button, counted from 0, or -1 until _onClick records a choice.
   /// </summary>
   private int m_iCurSelIndex = -1;
   /// <summary>
   /// Any value above 0 counts as a win in showTurnScore, showAtkStateIcon, doAction and liveLose;
   /// Init sets -1.
   /// </summary>
   private int m_iCurTurnScore = -1; //0表示输了

   /// <summary>
   /// Frames of m_treasure_fg at which _chkTueasureSe plays the key drop, shine, open and treasure
   /// reveal sounds; the open frame is 36 and the reveal frame 38.
   /// </summary>
   readonly int DEF_KEY_DROP_FRAME = 5;
   readonly int DEF_KEY_SHINE_FRAME = 24;
   readonly int DEF_KEY_OPEN_FRAME = 24+12;
   readonly int DEF_SHOW_TREASURE_FRAME = 24+14;

   public delegate void cbFunc();
   public Pirate_BonusScene4Crl.cbFunc m_cbTreasureOpenFinish = null;

   /// <summary>
   /// Sets this scene's target count and ID, logs each unassigned inspector reference, and builds
   /// the heart groups and roles that Init later resets.
   /// </summary>
   private void Awake()
   {
      NUM_TARGET = 3;

      m_iSceneID = 4; //type of scene

      if (m_captain == null) Debug.LogError ("請把+30 Man/Captain拖進" + this.name);
      if (m_enemy == null) Debug.LogError ("請把+30 Man/Enemy拖進" + this.name);
      if (m_enemy == null) Debug.LogError ("請把+30 Man/Enemy拖進" + this.name);
      if (m_treasure_bg == null) Debug.LogError ("請把+10 BgTreasure拖進" + this.name);
      if (m_labScore == null) Debug.LogError ("請把+ 90 TurnScore拖進" + this.name);
      if (m_treasure == null) Debug.LogError ("請把Treasure/+80 Treasure拖進" + this.name);
      if (m_vecHeart_C.Length != NUM_TARGET) Debug.LogError ("請把+80 Heart/Captain下heart依序拖進" + this.name);
      if (m_vecHeart_E.Length != NUM_TARGET) Debug.LogError ("請把+80 Heart/Enemy下heart依序拖進" + this.name);
      if (m_vecBtn.Length != NUM_TARGET) Debug.LogError ("請把+50 FightBtn/Button下依序拖進" + this.name);
      if (m_vecBtnState.Length != NUM_TARGET) Debug.LogError ("請把+60 StateIcon/Pos下依序拖進" + this.name);
      if (m_vecGiftEffect.Length == 0) Debug.LogError ("請把Treasure/+80 Treasure/+85 Effect_依序拖進" + this.name);
      if (m_vecLabGiftValue.Length == 0) Debug.LogError ("請把Treasure/+90 AddRate_依序拖進" + this.name);

      // Hooks the end of the treasure animation so treasureAnimFinish can stop Update and notify
      // m_cbTreasureOpenFinish.
      m_treasure_fg.m_callback = new iG_UISpriteAnimation.cbFunc(treasureAnimFinish);

      m_lifeCaptain = new HeartGrop();
      m_lifeCaptain.create (m_vecHeart_C);
      m_roleCaptain = new Role_Captain();
      m_roleCaptain.create(m_captain);

      m_lifeEnemy = new HeartGrop();
      m_lifeEnemy.create (m_vecHeart_E);
      m_roleEnemy = new Role_Enemy();
      m_roleEnemy.create (m_enemy);
   }
   /// <summary>
   /// Keeps Update, and with it the treasure sound checks, off until showTreasureAnim enables the
   /// component.
   /// </summary>
   private void Start()
   {
      enabled = false;
   }
   protected override void Update()
   {
      _chkTueasureSe();
   }

   /// <summary>
   /// Returns the scene to its starting look: buttons at sprite suffix 1 and white, state icons,
   /// gift effects and gift labels hidden, treasure sprite hidden behind its background, both roles
   /// looping Nor, both sides at full hearts, and no selection or turn score.
   /// </summary>
   public override void Init()
   {
      // btn
      for (int i=0; i<NUM_TARGET; i++) {
         _setSpriteName(m_vecBtn[i], 1);
         _setAnim (m_vecBtnState [i], false, false);
         // Only objects already active in the hierarchy get their tint reset.
         if(m_vecBtn[i].gameObject.activeInHierarchy == true)
         {
            m_vecBtn[i].gameObject.GetComponent<UISprite>().color = Color.white;
         }
         if(m_vecBtnState[i].gameObject.activeInHierarchy == true)
         {
            m_vecBtnState[i].gameObject.GetComponent<UISprite>().color = Color.white;
         }
      }
      // gift effect
      for (int i=0; i<NUM_GIFT_TYPE; ++i) {
         _setAnim (m_vecGiftEffect[i], false, false);
         m_vecLabGiftValue [i].text = string.Empty;
         m_vecLabGiftValue [i].gameObject.SetActive (false);
      }

      m_labScore.gameObject.SetActive (false);

      _setAnim (m_treasure_fg, false, false);
      m_treasure_bg.SetActive (true);
      m_treasure.gameObject.SetActive (false);

      m_roleEnemy.reset();
      m_roleCaptain.reset ();
      m_lifeCaptain.reset ();
      m_lifeEnemy.reset ();

      m_bIsSelected = false;
      m_iCurTurnScore = -1;
      m_iCurSelIndex = -1;
   }
   public override void Clear()
   {
      Init ();
   }

   public virtual void setTurnScore(int score)
   {
      m_iCurTurnScore = score;
   }

   public void showTurnScore()
   {
      // Shows the label only for a winning score; 0 or the unset -1 leaves it as it was.
      if (m_iCurTurnScore > 0)
      {
         m_labScore.gameObject.SetActive(true);
         m_labScore.text = string.Empty + m_iCurTurnScore;
      }
   }
   public void hideTurnScore()
   {
      if (m_labScore.gameObject.activeInHierarchy == true) {
         m_labScore.gameObject.SetActive (false);
      }
   }

   public void _onClick(GameObject obj)
   {
      // Only the first click counts until _showButton clears m_bIsSelected.
      if (m_bIsSelected == false) {
         Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BTN_CLICK);
         m_bIsSelected = true;         
         // The characters after the first seven of the object name are parsed as a number and
         // reduced by one, so a tail of 2 gives index 1; a tail that is not a number makes
         // int.Parse throw.
         m_iCurSelIndex = int.Parse (obj.name.Substring (7)) -1;
         Debug.Log ( "click, " + obj.name + "index = id - 1 = " + m_iCurSelIndex);
         
         for (int i = 0; i < NUM_TARGET; i++) {
            if (i == m_iCurSelIndex) {
               // Sprite suffix 3 marks the chosen button; the others return to suffix 1 and are
               // greyed.
               _setSpriteName(m_vecBtn[i], 3);
            }
            else {
               _setSpriteName(m_vecBtn[i], 1);
               m_vecBtn[i].gameObject.GetComponent<UISprite>().color = Color.gray;
            }
         }

         if (m_cbBtnSel != null) {
            m_cbBtnSel (m_iCurSelIndex);
         }
      }
   }

   public void showTarget()
   {      
      // Stopping by name before starting keeps a single highlight loop running if showTarget is
      // called again.
      StopCoroutine ("_showButton");
      StartCoroutine ("_showButton");
   }
   /// <summary>
   /// Re-enables the buttons and clears the selection, then highlights one button at a time with
   /// sprite suffix 0, moving on every second and wrapping 0, 1, 2, 0. The flag is only checked
   /// after each wait, so a click ends the loop at the next step without repainting over the
   /// sprites _onClick set.
   /// </summary>
   private IEnumerator _showButton()
   {
      setButtonActive (true);
      m_bIsSelected = false;

      if (m_labScore.gameObject.activeInHierarchy == true) {
         m_labScore.gameObject.SetActive (false);
      }

      for (int i = 0; i < NUM_TARGET; i++) {
         _setSpriteName(m_vecBtn[i], 1);
         m_vecBtn[i].gameObject.GetComponent<UISprite>().color = Color.white;
         m_vecBtnState[i].gameObject.GetComponent<UISprite>().color = Color.white;
      }

      int btnIndex = 0;
      while (m_bIsSelected == false) {         
         for (int i = 0; i < NUM_TARGET; i++) {

            if (i == btnIndex) {
               Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BTN_SEL);
               Debug.LogError (DateTime.Now + ", scene4箭頭音效Play i = " + i + ", btnIndex = " + btnIndex);
               _setSpriteName(m_vecBtn[i], 0);
            } else {
               Debug.Log (DateTime.Now + ", scene4 沒設定的 i = " + i + ", btnIndex = " + btnIndex);
               _setSpriteName(m_vecBtn[i], 1);
            }
         }
         Debug.LogWarning ("set show ok wait 1s =================");
         yield return new WaitForSeconds(1.0f);
         btnIndex++;
         if (btnIndex == NUM_TARGET) {
            btnIndex = 0;
         }
      }

      yield break;
   }


   /// <summary>
   /// Shows an attack or fail icon over every button. The chosen button shows the turn's result and
   /// carries cb; the other two take, in button order, entries from a random list of NUM_TARGET-1
   /// flags where true means fail_. Call it after a choice, since the list holds one entry per
   /// unchosen button.
   /// </summary>
   public void showAtkStateIcon(iG_UISpriteAnimation.cbFunc cb)
   {
      List<bool> _vecAtkAct = new List<bool>();

      if (m_iCurTurnScore > 0) { //win，先决定他的选项，一赢二败
         for (int i = 0, end = NUM_TARGET -1; i < end; ++i) { //乱数[0,1]亂bool
            _vecAtkAct.Add( UnityEngine.Random.Range(0, 2) == 1 ? true : false );
         }

         // On a win at least one unchosen button must show fail_; flags false, false get one true
         // at a random slot.
         if (_vecAtkAct.Contains(true) == false) { // 每個都是fail atk_
            _vecAtkAct[UnityEngine.Random.Range (0, _vecAtkAct.Count)] = true;
         }

         int iCountAtk = 0;
         for (int i=0; i<NUM_TARGET; i++) {
            if (i == m_iCurSelIndex) {
               _setAnim (m_vecBtnState[i], true, true, 0, 6, ATK_STATE_NAME_ATK, cb); // 選的那個attack icon
            } else {
               m_vecBtnState[i].gameObject.GetComponent<UISprite>().color = Color.gray;

               bool takeMode = _vecAtkAct [iCountAtk];
               if (takeMode) {
                  _setAnim (m_vecBtnState[i], true, true, 0, 6, ATK_STATE_NAME_FAIL, null);
               } else {
                  _setAnim (m_vecBtnState[i], true, true, 0, 6, ATK_STATE_NAME_ATK, null);
               }
               iCountAtk++;
            }
         }
      } else { //lose，先决定他的选项，一输二胜
         for (int i = 0, end = NUM_TARGET -1; i < end; ++i) {
            _vecAtkAct.Add( UnityEngine.Random.Range(0, 2) == 1 ? true : false );
         }

         // On a loss at least one unchosen button is made to show atk_.
         if (_vecAtkAct.Contains(false) == false) {
            _vecAtkAct[UnityEngine.Random.Range (0, _vecAtkAct.Count)] = false;
         }

         int iCountAtk = 0;
         for (int i=0; i<NUM_TARGET; i++) {
            if (i == m_iCurSelIndex) {
               _setAnim (m_vecBtnState[i], true, true, 0, 6, ATK_STATE_NAME_FAIL, cb); // 選的那個attack icon
            } else {
               m_vecBtnState[i].gameObject.GetComponent<UISprite>().color = Color.gray;
               bool takeMode = _vecAtkAct [iCountAtk];
               if (takeMode) {
                  _setAnim (m_vecBtnState[i], true, true, 0, 6, ATK_STATE_NAME_FAIL, null);
               } else {
                  _setAnim (m_vecBtnState[i], true, true, 0, 6, ATK_STATE_NAME_ATK, null);
               }
               iCountAtk++;
            }
         }
      }
   }
   public void hideAtkStateIcon()
   {
      for (int i = 0; i < NUM_TARGET; i++) {
         m_vecBtnState [i].gameObject.SetActive (false);
      }
   }
   public void setButtonActive(bool isActive)
   {
      for (int i = 0; i < NUM_TARGET; ++i) {
         m_vecBtn [i].SetActive (isActive);         
      }
   }
   /// <summary>
   /// Plays the clash for the stored result. On a win the captain attacks, cb runs when his attack
   /// ends and he then laughs, while the enemy shows its hit sprite and then Lose; on a loss the
   /// roles swap and cb rides on the enemy's attack.
   /// </summary>
   public void doAction(iG_UISpriteAnimation.cbFunc cb)
   {
      if (m_iCurTurnScore > 0) {
         Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_SCEN_WIN[3]);
         m_roleCaptain.doAction (Action.Atk, cb);
         m_roleEnemy.doAction (Action.BeHit);
      } else {
         Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_SCEN_LOSE[3]);

         m_roleCaptain.doAction (Action.BeHit);
         m_roleEnemy.doAction (Action.Atk, cb);
      }
   }
   public void doActionIdle()
   {
      // Both roles return to the Nor loop; this does not clear an earlier idle() call.
      m_roleCaptain.doAction (Action.Nor);
      m_roleEnemy.doAction (Action.Nor);
   }

   public void showTreasureAnim(iG_UISpriteAnimation.cbFunc cb)
   {
      // Turns Update on so _chkTueasureSe can follow the frames.
      enabled = true;

      // cb goes to callWhenFinished, separate from the m_callback set in Awake; the empty prefix
      // keeps the animation's current frame names.
      _setAnim (m_treasure_fg, true, true, 0, 0, string.Empty, cb);
      Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BONUS_KEY_SHOW);
   }

   /// <summary>
   /// Called every frame while the component is enabled; matching the reveal frame also disables
   /// the component, which ends the checks.
   /// </summary>
   private void _chkTueasureSe()
   {
      if(m_treasure_fg.CurrentFrame == DEF_KEY_DROP_FRAME)
      {
         Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BONUS_KEY_DROP);
      }
      else if(m_treasure_fg.CurrentFrame == DEF_KEY_SHINE_FRAME)
      {
         Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BONUS_KEY_SHINE);
      }
      else if(m_treasure_fg.CurrentFrame == DEF_KEY_OPEN_FRAME)
      {
         Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BONUS_KEY_OPEN);
      }
      else if(m_treasure_fg.CurrentFrame == DEF_SHOW_TREASURE_FRAME)
      {
         Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BONUS_SHOW_TREASURE);
         enabled = false;
      }
   }
   /// <summary>
   /// Runs from m_callback when the treasure animation ends; disables Update as well and then
   /// notifies m_cbTreasureOpenFinish if one is set.
   /// </summary>
   private void treasureAnimFinish()
   {
      enabled = false;

      if (m_cbTreasureOpenFinish != null) {
         m_cbTreasureOpenFinish ();
      }
   }

   /// <summary>
   /// Shows the gift sprite for giftID 0 or 1, with 2 showing none, sets that gift's label from
   /// winType, where 0 gives X3, 1 gives X4 and any other value shows GiftWin, then plays the gift
   /// effect and flies the label in.
   /// </summary>
   public void showTreasure(int giftID, int winType, int GiftWin)
   {//winType: 0 = all切, 1 = All直, 2数值
      switch(giftID) { //gift id
         case 0:
            m_treasure.spriteName = "giftItem_0";
            m_treasure.gameObject.SetActive (true);
            break;
         case 1:
            m_treasure.spriteName = "giftItem_1";
            m_treasure.gameObject.SetActive (true);
            break;
         case 2: //好像不会到2，总之先预留。
            break;
      }

      // increase 
      switch (winType) {
         case 0:
            m_vecLabGiftValue [giftID].text = "X3"; 
            break;
         case 1:
            m_vecLabGiftValue [giftID].text = "X4";
            break;
         default:
            m_vecLabGiftValue [giftID].text = string.Empty + GiftWin;
            break;
      }

      _setAnim (m_vecGiftEffect[giftID], true, true);

      // play gift animation
      _itemMoveAnim(m_vecLabGiftValue[giftID].gameObject);
   }

   /// <summary>
   /// A 2 s timeline: from 0 to 0.5 s the label drops from y 50 to y -50 while growing from scale 0
   /// to 1, it holds until 1.5 s, then moves to (150, -220) while shrinking to 0.1. The Insert at
   /// 1.5 s lines up with the start of the second move. The label stays active afterwards until
   /// Init hides it.
   /// </summary>
   private void _itemMoveAnim(GameObject go)
   {
      go.SetActive(true);

      go.transform.localPosition = new Vector3(0, 50, 0);
      go.transform.localScale = Vector3.zero;

      Sequence s = DOTween.Sequence();

      s.Append(go.transform.DOLocalMove(new Vector3(0, -50, 0), 0.5f).SetEase(Ease.InQuad));
      s.Insert(0f, go.transform.DOScale (Vector3.one, 0.5f));
      s.AppendInterval(1.0f);
      s.Append(go.transform.DOLocalMove(new Vector3(150, -220, 0), 0.5f).SetEase(Ease.Linear));
      s.Insert(1.5f, go.transform.DOScale (new Vector3(0.1f, 0.1f, 1), 0.5f));

      s.Play();
      return;
   }

   /// <summary>
   /// role_type 0 is the captain and 1 the enemy; HeartGrop.setLife clamps live to 0 through 3.
   /// </summary>
   public void setLife(int role_type, int live)
   {
      if (role_type == TYPE_CAPTAIN) {
         m_lifeCaptain.setLife (live);
      } else if (role_type == TYPE_ENEMY) {
         m_lifeEnemy.setLife(live);
      } else {
         Debug.LogError ("setLife error! role_type = " + role_type);
      }
   }

   /// <summary>
   /// Returns -1 for an unknown role_type after logging it.
   /// </summary>
   public int getLife(int role_type)
   {
      if (role_type == TYPE_CAPTAIN) {
         return m_lifeCaptain.getLive ();
      } else if (role_type == TYPE_ENEMY) {
         return m_lifeEnemy.getLive ();
      } else {
         Debug.LogError ("getLife error! role_type = " + role_type);
         return -1;
      }
   }

   /// <summary>
   /// The side that loses a heart follows the stored turn score, so setTurnScore must come first;
   /// edCB runs when that heart's fade ends.
   /// </summary>
   public void liveLose(EventDelegate edCB)
   {
      if (m_iCurTurnScore > 0) {
         m_lifeEnemy.beHit (edCB);
      } else {
         m_lifeCaptain.beHit (edCB);
      }      
   }
}
