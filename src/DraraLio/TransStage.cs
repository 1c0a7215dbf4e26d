/*
 * Plays full-screen transitions as coroutines run through psJob: a black fade for BlackFadout, or
 * a closing and reopening cloth with a free-game or bonus-game title for Play. Each takes two
 * callbacks, the first fired while the screen is covered and the second when the transition is
 * over. m_state stops a new transition from starting until the current one returns to STATE_READY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DraraLio
{
	public class TransStage : MonoBehaviour
	{
		private const int STATE_READY = 0;
		private const int STATE_PLAYING= 1;

		[SerializeField] private GameObject m_src;
		[SerializeField] private MGSpriteAnimationEx m_clothAnimation;
		[SerializeField] private GoAdaptorEx[] m_bonusGame;
		[SerializeField] private GoAdaptorEx[] m_freeGame;
		[SerializeField] private UISprite m_blackTrans;

		private int m_state;

		void Start()
		{
			m_clothAnimation.Init();
		}

		private void _HideAll()
		{
			m_clothAnimation.gameObject.SetActive( false );
			foreach ( var i in m_freeGame )
			{
				i.gameObject.SetActive( false );
			}
			foreach ( var i in m_bonusGame )
			{
				i.gameObject.SetActive( false );
			}
			m_blackTrans.gameObject.SetActive( false );
		}

		public void BlackFadout( System.Action cb1, System.Action cb2 ) // 黑场保护
		{
			if ( m_state != STATE_READY ) return;
			m_state = STATE_PLAYING;
			_HideAll();
			psJob.AddJob( this._blackTrans( cb1, cb2 ), true );
		}

		private IEnumerator _blackTrans( System.Action cb1, System.Action cb2 )
		{
			m_blackTrans.gameObject.SetActive( true );
			var go = new GoAdaptor( m_blackTrans.gameObject );

			// 淡入
			TweenLine tw = TweenLine.Get( true );
			tw.Reset();
			// Fades the black sprite in over 0–1800 with an extra curve argument, so cb1 runs only
			// once the screen is fully black, before the 400 fade out.
			tw.PushTween( 0, go, "alpha", 0.0f, 1.0f, 0, 1800, null, new double[][] { new double[] { 0.5f, -0.3f } } );
			tw.PushEnd();
			tw.Start( null, 1 );
			while ( tw.isPlaying ) yield return 0;
			if ( cb1 != null ) cb1();

			tw = TweenLine.Get( true );
			tw.Reset();
			tw.PushTween( 0, go, "alpha", 1.0f, 0.0f, 0, 400 );
			tw.PushEnd();
			tw.Start( null, 1 );
			while ( tw.isPlaying ) yield return 0;

			m_state = STATE_READY;
			go.gameObject.SetActive( false );
			if ( cb2 != null ) cb2();
		}

		public void Play( bool freeGame, System.Action cb1, System.Action cb2 )
		{
			if ( m_state != STATE_READY ) return;
			_HideAll();
			var title = freeGame ? m_freeGame : m_bonusGame;
			psJob.AddJob( this._play( title, cb1, cb2 ), true );
		}

		private IEnumerator _play( GoAdaptorEx[] src, System.Action cb1, System.Action cb2 )
		{
			foreach ( var i in src )
			{
				i.gameObject.SetActive( false );
			}

			// The cloth frames are reversed so the cloth closes; _openCloth reverses the fetched
			// order again before opening it.
			var frameNames = m_clothAnimation.frameNames;
			System.Array.Reverse( frameNames );
			m_clothAnimation.ResetAnimationFrames( frameNames );

			m_state = STATE_PLAYING;
			base.gameObject.SetActive( true );
			m_clothAnimation.SetBeginIndex( 0 );
			m_clothAnimation.Show( true );
            
            yield return 0;
			m_clothAnimation.Play( 1, null );
			while ( m_clothAnimation.isPlaying )
			{
				yield return 0;
			}
            yield return new waitTime( 300 );
			foreach ( var i in src )
			{
				i.gameObject.SetActive( true );
				i.alpha = 0.0f;
			}
			var tw = TweenLine.Get( true );
			// Fades exactly the first two title objects together, so each title array needs at
			// least two entries.
			tw.PushTween( 0, src[0], "alpha", 0, 1.0f, 0, 800 );
			tw.PushTween( 0, src[1], "alpha", 0, 1.0f, 0, 800 );
			tw.PushEnd();
			tw.Start( null, 1 );
			while ( tw.isPlaying ) yield return 0;
            
            yield return new waitTime( 800 );
            
			// cb1 fires while the cloth still covers the screen; in _openCloth the cloth starts
			// reopening 400 after this, alongside the title fade out that begins after a 600 wait.
			if ( cb1 != null ) cb1();
			psJob.AddJob( this._openCloth(), true );
			yield return new waitTime( 600 );

            tw = TweenLine.Get(true);
			tw.PushTween( 0, src[ 0 ], "alpha", 1.0f, 0.0f, 0, 800 );
			tw.PushTween( 0, src[ 1 ], "alpha", 1.0f, 0.0f, 0, 800 );
			tw.PushEnd();
			tw.Start( null, 1 );
			while ( tw.isPlaying ) yield return 0;

			m_state = STATE_READY;
			if ( cb2 != null ) cb2();
			yield break;
		}

		private IEnumerator _openCloth()
		{
			yield return new waitTime( 400 );
			var frameNames = m_clothAnimation.frameNames;
			System.Array.Reverse( frameNames );
			m_clothAnimation.ResetAnimationFrames( frameNames );
			m_clothAnimation.SetBeginIndex( 0 );

            m_clothAnimation.Play( 1, () =>
			{
				// Hides the cloth once its opening animation ends, apart from when _play resets
				// the state.
				m_clothAnimation.Show( false );
			} );
		}
	}
}
