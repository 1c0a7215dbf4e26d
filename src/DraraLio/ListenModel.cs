/*
 * Runs a staged "listen" effect on m_frames as reels report their stops through OnReelStoped. It
 * walks through the STATE_ constants, from a first target symbol to a second one, then a listening
 * stage, and ends in success or failure. Reset returns it to STATE_READY for a new round. Release
 * parks it in STATE_RELEASE, where every stop is ignored until Reset is called.
 */
using UnityEngine;
using lannelio;

namespace DraraLio
{
	public class ListenModel : MonoBehaviour 
	{
		public const int STATE_NONE = 0;
		public const int STATE_READY = 1;
		public const int STATE_HIT_1 = 2;
		public const int STATE_HIT_2 = 3;
		public const int STATE_LISTENING = 4;
		public const int STATE_LISTEN_SUCCESSED = 5;
		public const int STATE_RELEASE = 6;
		public const int STATE_FAILED = 7;

		/// <summary>
		/// Indexed by reel id, so it needs an entry for every id passed to OnReelStoped; entry 4
		/// also carries the listening animation.
		/// </summary>
		[SerializeField] ListenFrame[] m_frames;

		int m_hitCounter;
		int m_state = STATE_READY;
		/// <summary>
		/// Counts stops since the last Release, which is the only place that clears it; the
		/// listening stage can fail only once it reaches 15.
		/// </summary>
		int m_stopCounts;
	
		void Start()
		{
		}

		public int state { get { return m_state; } }

		public void Reset()
		{
			m_state = STATE_READY;
			foreach( var i in m_frames ) i.Show( false );
			m_hitCounter = 0;
		}

		public void Release()
		{
			// Only the success branch has already stopped the looping sound started on entering
			// STATE_LISTENING, so Release stops it in every other state.
			if( m_state != STATE_LISTEN_SUCCESSED )
				lannelio.SoundPlayer.Stop( Sound.instance.SD_x001_07Wheel3_01 );
			
			m_stopCounts = 0;
			m_state = STATE_RELEASE;
			SoundPlayer.StopSound();
			foreach( var i in m_frames ) i.Show( false );
			m_hitCounter = 0;
		}

		public void OnReelStoped( int id )
		{
			if( m_state == STATE_RELEASE )
				return;

			m_stopCounts++;

			int iconId = MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols[ id ];
			bool isDestIcon = MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols[ id ] == 9;
			// Column is id modulo 5, e.g. ids 7 and 12 both give column 2.
			int colIndex = id % 5;

			switch( m_state )
			{
				case STATE_NONE: return;
				case STATE_READY:
				{
					// The sequence starts only on symbol 9 in column 0; any other stop leaves the
					// state unchanged.
					if( ( isDestIcon == false ) || ( colIndex != 0 ) ) break;
					m_state = STATE_HIT_1;
					m_frames[ id ].Show( true );
					m_frames[ id ].Play1();

					m_hitCounter++;
					SoundPlayer.Play( Sound.instance.SD_x001_08Stop8_1_01 );
				}
				break;
				case STATE_HIT_1:
				{
					if( colIndex >= 3 ) // 看來1、4沒出現而2出現，直接失敗
					{
						foreach( var i in m_frames ) { i.Stop(); i.Show( false ); }
						m_state = STATE_FAILED;
						break;
					}
					if( ( isDestIcon == false ) || ( colIndex != 2 ) ) break;

					m_state = STATE_HIT_2;
					m_frames[ id ].Show( true );
					m_frames[ id ].Play1();

					m_hitCounter++;
					SoundPlayer.Play( Sound.instance.SD_x001_08Stop8_1_01 );
				}
				break;
				case STATE_HIT_2:
				{
					// Waits for reel id 3 whatever symbol it shows, then switches frame 4 to its
					// listening animation with a looping sound.
					if( id == 3 )
					{
						m_state = STATE_LISTENING;
						m_frames[ 4 ].Show( true );
						m_frames[ 4 ].Play2();
						lannelio.SoundPlayer.PlaySound( 0, Sound.instance.SD_x001_07Wheel3_01, 1.0f, true );
					}
				}
				break;
				case STATE_LISTENING:
				{
					if( isDestIcon == false )
					{
						// A non-target stop while listening fails only once at least 15 stops have
						// been counted; a target symbol outside column 4 is simply ignored.
						if( m_stopCounts >= 15 )
						{
							foreach( var i in m_frames ) { i.Stop(); i.Show( false ); }
							lannelio.SoundPlayer.Stop( Sound.instance.SD_x001_07Wheel3_01 );
							m_state = STATE_FAILED;
						}
						break;
					}

					if( colIndex != 4 ) break;
					
					m_state = STATE_LISTEN_SUCCESSED;
					m_frames[ id ].Show( true );
					m_frames[ id ].Play1();

					m_hitCounter++;
					lannelio.SoundPlayer.Stop( Sound.instance.SD_x001_07Wheel3_01 );
					SoundPlayer.Play( Sound.instance.SD_x001_09Line_S2_01 );
					m_frames[ 4 ].Play3();
				}
				break;
				case STATE_LISTEN_SUCCESSED: break;
			}
		}

	}
}
