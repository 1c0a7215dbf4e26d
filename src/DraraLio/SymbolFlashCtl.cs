/*
 * Controls one overlay sprite used either as a dark cover or as a flash. PlayFlash runs a two-step
 * alpha tween that a Call update hook advances, and hiding the sprite stops the tween.
 */
using System;

using UnityEngine;

namespace DraraLio
{
	public class SymbolFlashCtl
	{
		private GoAdaptor m_src;
		private Action m_cb;
		private TweenLine m_tw = new TweenLine( false );

		public SymbolFlashCtl( GameObject go )
		{
			m_src = new GoAdaptor( go );
			m_tw = new TweenLine( false );
			Show( false );
		}

		private static readonly Color DARK_COLOR = new Color(0.0f, 0.0f, 0.0f);

		public void Show( bool beShow )
		{
			m_src.gameObject.SetActive( beShow );
			if ( beShow == false )
			{
				m_tw.Stop();
			}
		}
		public void SetDark( bool beDark ) // 设置暗底下的符号状态
		{
			var sp = m_src.gameObject.GetComponent<UISprite> ();
			if( beDark )
			{
				sp.color = DARK_COLOR;
				sp.alpha = 0.6f;
				m_tw.Reset ();
				Show ( true );
			}
			else
				Show ( false );
		}
		public void PlayFlash( Action flashFinishCb ) // 播放普通闪光动画 ps:动画体是运行中展开
		{
			Show( true );

			m_src.gameObject.GetComponent<UISprite>().color = Color.white;
			m_tw.Reset();
			// Alpha rises from 0.2 to 1 over 0–200, then falls to 0 over 200–400, after which
			// _OnFlashFinish hides the sprite and calls the stored callback.
			m_tw.PushTween( 0, m_src, "alpha", 0.2, 1, 0, 200 );
			m_tw.PushTween( 0, m_src, "alpha", 1, 0, 200, 400 );
			m_tw.PushEnd();
			m_tw.Start( _OnFlashFinish, 2 );


			m_cb = flashFinishCb;
			Call.instance.AddUpdate( _Update );
		}
		void _Update( ICallItem item )
		{
			if ( m_tw.isPlaying )
			{
				m_tw.Update( item.passTime );
			}
			else
			{
				// Unregisters itself once the tween stops, so each PlayFlash adds an update hook
				// that lasts only for that flash.
				Call.instance.Remove( _Update );
			}
		}
		void _OnFlashFinish()
		{
			Show( false );
			if ( m_cb != null ) m_cb();
		}
	}
}
