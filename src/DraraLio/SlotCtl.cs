/*
 * Drives one reel cell. Start builds a FakeSpinCtl over the cell's symbol objects together with a
 * tween on the spin panel's y, and Update advances it each frame. It also plays display effects on
 * the stopped symbol: a flash, a dark overlay, or one of seven sprite animations picked by the
 * current symbol id or the spin result. Every public effect method except ClearAllEffect returns
 * early while the spin controller is rolling, and bePlayingEffect stays true from an effect's
 * start until its completion callback runs.
 */
using UnityEngine;


namespace DraraLio
{
	/// <summary>
	/// Shared state numbers for the reel spin controllers; SlotMgt compares spinCtl.state against
	/// STATE_SPIN and STATE_FIN.
	/// </summary>
	internal class SpinCtlState // 图案滚动控制器的几个状态
	{
		public const int STATE_NONE = 0;
		public const int STATE_READY = 1; // 准备旋转
		public const int STATE_SPIN = 2; // 高速滚动
		public const int STATE_STOPABLE = 3; // 返回后台数据后可以停止高速滚动
		public const int STATE_HAND_UP = 4; // 请求手动停止
		public const int STATE_STOPING = 5; // 已请求正在停止中(竖着转动)
		public const int STATE_FIN = 6; // 图案停止
	}

	internal class SlotCtl : MonoBehaviour
	{
		[SerializeField] private UISprite m_bonusAnimationSprite; // Bonus游戏图标出现时的动画
		[SerializeField] private UIAtlas[] m_bonusAnimationAtlas; // Bonus游戏图标出现时的动画

		[SerializeField] private UISprite m_feature1LeftAnimationSprite; // feature1游戏图标出现时的动画--短发女孩
		[SerializeField] private UISprite m_feature1RightAnimationSprite; // feature1游戏图标出现时的动画--男孩
		[SerializeField] private UISprite m_feature2LeftAnimationSprite; // feature2游戏图标出现时的动画--长发女孩
		[SerializeField] private UISprite m_feature2RightAnimationSprite; // feature2游戏图标出现时的动画--短发男孩

		[SerializeField] private UISprite m_freeLeftAnimationSprite; // free游戏图标出现时的动画--医生
		[SerializeField] private UISprite m_freeRightAnimationSprite; // free游戏图标出现时的动画--护士

		[SerializeField] private UISprite m_flashSprite; // 闪光动画
		[SerializeField] private GameObject m_spinPanel; // 滚动图标的panel,需要隐藏滚动图案用
		private FakeSpinCtl m_spinCtl;
		[SerializeField] private GameObject[] m_slotSymbols; // 滚动图标包含的25个物体
		private SymbolFlashCtl m_flashCtl;
		[SerializeField] private UISprite m_fakeSpinSprite; // 敲鼓动画实体

		private bool m_bePlayingEffect;
		private int m_playSymbolId;

		private SpriteAnimation m_bonusAnimationCtl;

		private SpriteAnimation m_feature1LeftAnimationCtl;
		private SpriteAnimation m_feature1RightAnimationCtl;
		private SpriteAnimation m_feature2LeftAnimationCtl;
		private SpriteAnimation m_feature2RightAnimationCtl;
		private SpriteAnimation m_freeLeftAnimationCtl;
		private SpriteAnimation m_freeRightAnimationCtl;
		private SpriteAnimation[] m_animationCtl;

		void Start()
		{
			// The bonus animation gets no prefix here, because PlayBonusAnimation sets the prefix
			// together with the atlas before each play.
			m_bonusAnimationCtl = new SpriteAnimation( m_bonusAnimationSprite.gameObject, 12 );

			m_feature1LeftAnimationCtl = new SpriteAnimation( m_feature1LeftAnimationSprite.gameObject, 10 );
			m_feature1LeftAnimationCtl.namePrefix = "feature1_01_";
			m_feature1RightAnimationCtl = new SpriteAnimation( m_feature1RightAnimationSprite.gameObject, 10 );
			m_feature1RightAnimationCtl.namePrefix = "feature1_02_";
			m_feature2LeftAnimationCtl = new SpriteAnimation( m_feature2LeftAnimationSprite.gameObject, 10 );
			m_feature2LeftAnimationCtl.namePrefix = "feature2_1_";
			m_feature2RightAnimationCtl = new SpriteAnimation( m_feature2RightAnimationSprite.gameObject, 10 );
			m_feature2RightAnimationCtl.namePrefix = "feature2_2_";
			m_freeLeftAnimationCtl = new SpriteAnimation( m_freeLeftAnimationSprite.gameObject, 8 );
			m_freeLeftAnimationCtl.namePrefix = "free girl";
			m_freeRightAnimationCtl = new SpriteAnimation( m_freeRightAnimationSprite.gameObject, 8 );
			m_freeRightAnimationCtl.namePrefix = "free man";
			// Groups all seven animations so ClearAllEffect and SetSymbolDark can hide them in one
			// loop; a new animation must be added here to be hidden with the rest.
			m_animationCtl = new SpriteAnimation[] { m_bonusAnimationCtl, m_feature1LeftAnimationCtl, m_feature1RightAnimationCtl
				, m_feature2LeftAnimationCtl, m_feature2RightAnimationCtl, m_freeLeftAnimationCtl, m_freeRightAnimationCtl };

			foreach ( var i in m_animationCtl )
			{
				i.Show( false );
			}

			m_flashCtl = new SymbolFlashCtl( m_flashSprite.gameObject );

			var target = new GoAdaptor( m_spinPanel );

			var slotTw = new TweenLine( false );
			// Tweens the panel's y from one unit below its start back to the start; FakeSpinCtl
			// receives this tween with the symbol objects and the sprite whose frame names start
			// with fakeSpin_.
			slotTw.PushTween( 0, target, "y", target.y - 1.0f, target.y, 0, 1 );
			slotTw.PushEnd();
			m_spinCtl = new FakeSpinCtl( m_slotSymbols, m_fakeSpinSprite.gameObject, "fakeSpin_", slotTw, new int[] { 1 } );
		}

		/// <summary>
		/// True while a flash or sprite animation started by this cell has not finished; each
		/// effect's completion callback clears it.
		/// </summary>
		public bool bePlayingEffect { get { return m_bePlayingEffect; } }

		void Update()
		{
			// check slot ctl
			if ( m_spinCtl != null )
			{
				// Time.deltaTime is in seconds, and the spin controller is advanced only here, so
				// disabling this component freezes the reel.
				m_spinCtl.Update( Time.deltaTime );
			}
		}

		public SpinCtl spinCtl { get { return m_spinCtl; } }

		/// <summary>
		/// This method has no rolling check of its own, but the SetSymbolDark call inside it still
		/// returns early while rolling; it re-enables the spin panel that the feature, free and
		/// bonus animations hide.
		/// </summary>
		public void ClearAllEffect()
		{
			foreach ( var i in m_animationCtl )
			{
				i.Show( false );
			}
			m_flashCtl.Show( false );
			SetSymbolDark( false );
			m_bePlayingEffect = false;

			m_spinPanel.SetActive( true );
		}
		/// <summary>
		/// Hides every sprite animation, then darkens or hides the flash sprite, which doubles as
		/// the dark overlay through SymbolFlashCtl.SetDark.
		/// </summary>
		public void SetSymbolDark( bool beDark ) // 设置符号变暗色
		{
			if ( m_spinCtl.isRolling ) return;
			foreach ( var i in m_animationCtl )
			{
				i.Show( false );
			}
			m_flashCtl.SetDark( beDark );
			m_spinPanel.SetActive( true );
			m_bePlayingEffect = false;
		}

		/// <summary>
		/// SetSymbolDark(false) first removes any overlay or animation so the flash plays alone;
		/// _OnFlashSymbolFinish clears the flag and hides the flash when the tween ends.
		/// </summary>
		public void PlayLineSymbolAnimation() // 播放符号的动画
		{
			if ( m_spinCtl.isRolling ) return;
			SetSymbolDark( false );
			int symbolId = m_spinCtl.curSymbolId;
			m_playSymbolId = symbolId;
			m_bePlayingEffect = true;
			m_flashCtl.Show( true );
			m_flashCtl.PlayFlash( _OnFlashSymbolFinish );
		}
		void _OnFlashSymbolFinish()
		{
			m_bePlayingEffect = false;
			m_flashCtl.Show( false );
		}
		public void PlayFeature1SymbolAnimation() // 播放Feature1符号的动画
		{
			if ( m_spinCtl.isRolling ) return;
			ClearAllEffect();
			// ClearAllEffect has just re-activated the spin panel, so it must be hidden after that
			// call for the animation to show in place of the symbols.
			m_spinPanel.SetActive( false );
			int symbolId = m_spinCtl.curSymbolId;
			m_playSymbolId = symbolId;
			m_bePlayingEffect = true;
			// Only symbol ids 1 and 11 start an animation here; the completion callback of the
			// animation that plays is what clears bePlayingEffect.
			switch ( m_spinCtl.curSymbolId )
			{
				case 1:
					{
						m_feature1RightAnimationCtl.Show( true );

						m_feature1RightAnimationCtl.SetBeginIndex( 0 );
						m_feature1RightAnimationCtl.Play( 1, () =>
						{
							m_bePlayingEffect = false;
						} );
						break;
					}
				case 11:
					{
						m_feature1LeftAnimationCtl.Show( true );

						m_feature1LeftAnimationCtl.SetBeginIndex( 0 );
						m_feature1LeftAnimationCtl.Play( 1, () =>
						{
							m_bePlayingEffect = false;
						} );
						break;
					}
			}
		}

		public void PlayFeature2SymbolAnimation() // 播放Feature2符号的动画
		{
			if ( m_spinCtl.isRolling ) return;
			ClearAllEffect();
			m_spinPanel.SetActive( false );
			int symbolId = m_spinCtl.curSymbolId;
			m_playSymbolId = symbolId;
			m_bePlayingEffect = true;
			// Same pattern as the feature1 effect, with symbol 12 selecting the left animation
			// instead of 11.
			switch ( m_spinCtl.curSymbolId )
			{
				case 1:
					{
						m_feature2RightAnimationCtl.Show( true );

						m_feature2RightAnimationCtl.SetBeginIndex( 0 );
						m_feature2RightAnimationCtl.Play( 1, () =>
						{
							m_bePlayingEffect = false;
						} );
						break;
					}
				case 12:
					{
						m_feature2LeftAnimationCtl.Show( true );

						m_feature2LeftAnimationCtl.SetBeginIndex( 0 );
						m_feature2LeftAnimationCtl.Play( 1, () =>
						{
							m_bePlayingEffect = false;
						} );
						break;
					}
			}
		}

		public void PlayFreeSymbolAnimation() // 播放Free符号的动画
		{
			if ( m_spinCtl.isRolling ) return;
			ClearAllEffect();
			m_spinPanel.SetActive( false );
			int symbolId = m_spinCtl.curSymbolId;
			m_playSymbolId = symbolId;
			m_bePlayingEffect = true;
			// Symbol 10 selects the left animation here; symbol 1 again uses the right one.
			switch ( m_spinCtl.curSymbolId )
			{
				case 1:
					{
						m_freeRightAnimationCtl.Show( true );

						m_freeRightAnimationCtl.SetBeginIndex( 0 );
						m_freeRightAnimationCtl.Play( 1, () =>
						{
							m_bePlayingEffect = false;
						} );
						break;
					}
				case 10:
					{
						m_freeLeftAnimationCtl.Show( true );

						m_freeLeftAnimationCtl.SetBeginIndex( 0 );
						m_freeLeftAnimationCtl.Play( 1, () =>
						{
							m_bePlayingEffect = false;
						} );
						break;
					}
			}
		}

		public void PlayBonusAnimation() // 播放Bonus符号的动画
		{
			if ( m_spinCtl.isRolling ) return;
			m_playSymbolId = m_spinCtl.curSymbolId;
			ClearAllEffect();
			m_bePlayingEffect = true;
			// Each play first shows the shared intro from atlas 0, then swaps atlas and prefix on
			// the same sprite for a second sequence, so the array needs at least four atlases.
			m_bonusAnimationSprite.atlas = m_bonusAnimationAtlas[ 0 ];
			m_bonusAnimationCtl.namePrefix = "BonusGame_";
			m_bonusAnimationCtl.SetBeginIndex( 0 );
			m_spinPanel.SetActive( false );

			m_bonusAnimationCtl.Show( true );
			m_bonusAnimationCtl.Play( 1, () =>
			{
				// The second sequence is chosen by the result code of the latest main spin
				// acknowledgement; only the three listed results play one, and only that second
				// sequence clears bePlayingEffect.
				switch ( MG_GameApp.instance.m_cmdMainSpinAck.m_result )
				{
					case (int)SynevelGameProtocol.STATE3_WILD:
						{
							m_bonusAnimationSprite.atlas = m_bonusAnimationAtlas[ 1 ];
							m_bonusAnimationCtl.namePrefix = "b1_";
							m_bonusAnimationCtl.SetBeginIndex( 0 );
							m_bonusAnimationCtl.Play( 1, () =>
							{
								m_bePlayingEffect = false;
							} );
							break;
						}
					case (int)SynevelGameProtocol.STATE3_BONUS2:
						{
							m_bonusAnimationSprite.atlas = m_bonusAnimationAtlas[ 2 ];
							m_bonusAnimationCtl.namePrefix = "b2_";
							m_bonusAnimationCtl.SetBeginIndex( 0 );
							m_bonusAnimationCtl.Play( 1, () =>
							{
								m_bePlayingEffect = false;
							} );
							break;
						}
					case (int)SynevelGameProtocol.STATE3_BONUS3:
						{
							m_bonusAnimationSprite.atlas = m_bonusAnimationAtlas[ 3 ];
							m_bonusAnimationCtl.namePrefix = "b3_";
							m_bonusAnimationCtl.SetBeginIndex( 0 );
							m_bonusAnimationCtl.Play( 1, () =>
							{
								m_bePlayingEffect = false;
							} );
							break;
						}
				}
			} );
		}
	}
}
