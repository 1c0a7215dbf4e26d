/*
 * Plays an ice effect as a frame-driven state machine. Play, or the F4 key, enters SetIceDown;
 * Update then drops the "Ice" child, bursts the other children outward from a common point, fades
 * the ice out and settles in Stop. Start must run first: it records each shard's offset from
 * m_ZeroPos, parks the shards there hidden, and remembers the Ice child's start position. Each
 * Wait state advances m_CountTime and moves on only when its curve falls to zero or below, so
 * every curve must end at or below zero for the effect to reach Stop.
 */
using System.Collections.Generic;
using BRILALIN;
using UnityEngine;

namespace BRILALIN
{
	public class IceScript : ControlToolBase {
		public enum sWORKSTATE
		{
			Initial,
			SetIceDown,
			WaitIceDown,
			SetShowEffect,
			WaitShowEffect,
			SetIceFadeOut,
			WaitIceFadeOut,
			Stop,
		}
		
		public AnimationCurve	FadeIn_Curve;
		public AnimationCurve	Move_Curve;
		
		public AnimationCurve 	Ice_Down;
		public AnimationCurve 	Ice_FadeOut_Curve;
		
		private sWORKSTATE 	WorkStatus;
		
		private float 		m_CountTime;
		
		private GameObject	IceObject;
		private Vector3		IceStartPos;
		private List<Vector3> m_StartPos = new List<Vector3>();
		private List<GameObject> m_Gameobject = new List<GameObject>();
		/// <summary>
		/// This is the shared burst origin; shard offsets are measured from it, and the falling ice
		/// aims 120 units above it.
		/// </summary>
		private Vector3		m_ZeroPos = new Vector3(0,-80,0);

		private Vector3 	m_v3 = Vector3.zero;
		void Start()
		{
			Transform myTransform = this.gameObject.GetComponent<Transform>();
			foreach ( Transform t in myTransform ) 
			{
				Vector3 v3 = t.gameObject.transform.localPosition;
				if (t.gameObject.name != "Ice")
				{
					m_StartPos.Add(new Vector3( v3.x  - m_ZeroPos.x , v3.y - m_ZeroPos.y, v3.z- m_ZeroPos.z));
					m_Gameobject.Add(t.gameObject);

					t.gameObject.transform.localPosition = m_ZeroPos;
					t.gameObject.SetActive(false);
				}
				else
				{
					IceObject = t.gameObject;
					IceStartPos = new Vector3( v3.x , v3.y , v3.z );
				}
			}
			m_CountTime = 0;
			
		}
		
		public override void Play()
		{
			WorkStatus = sWORKSTATE.SetIceDown;
		}
		
		/// <summary>
		/// Only Stop reports false, so Initial, the starting value of WorkStatus, also counts as
		/// playing.
		/// </summary>
		public override bool IsPlay()
		{
			if (WorkStatus == sWORKSTATE.Stop)
			{
				return (false);
			}
			return true;
		}

		void _setPos(Transform tf , float x , float y, float z)
		{
			m_v3.x = x;
			m_v3.y = y;
			m_v3.z = z;

			tf.localPosition = m_v3;
		}

		void Update()
		{
			switch (WorkStatus)
			{
			case sWORKSTATE.SetIceDown:
			{
				FightResourceManager.Instance.GetUIGameObject(UIObjList.Base).SetActive(true);
				
				IceObject.GetComponent<UISprite>().alpha = 1;
				IceObject.transform.localPosition = IceStartPos;

				m_CountTime = 0;

				for (int i = 0 ; i < m_Gameobject.Count ; i++)
				{
					m_Gameobject[i].SetActive(false);
				}
				WorkStatus = sWORKSTATE.WaitIceDown;
			}
				break;
			case sWORKSTATE.WaitIceDown:
			{
				m_CountTime += Time.deltaTime;
				float fTempTime = Ice_Down.Evaluate(m_CountTime);

				if (fTempTime > 0)
				{
					// Each axis moves from IceStartPos toward the target by the curve value. For
					// example, a start y of 300, a target y of -80 + 120 = 40 and a value of 0.5
					// give y = 300 - 260 * 0.5 = 170.
					_setPos(IceObject.transform, IceStartPos.x - (IceStartPos.x - m_ZeroPos.x) *fTempTime , IceStartPos.y - (IceStartPos.y-(m_ZeroPos.y+120))*fTempTime , IceStartPos.z- (IceStartPos.z - m_ZeroPos.z) * fTempTime);
					
				}
				else
				{
					WorkStatus = sWORKSTATE.SetShowEffect;
				}
			}
				break;
			case sWORKSTATE.SetShowEffect:
			{
				m_CountTime  = 0;
				for (int i = 0 ; i < m_Gameobject.Count ; i++)
				{
					Transform tempTransform = m_Gameobject[i].transform;
					tempTransform.localPosition = m_ZeroPos;
					tempTransform.GetComponent<UISprite>().alpha = 1;
				}
				for (int i = 0 ; i < m_Gameobject.Count ; i++)
				{
					m_Gameobject[i].SetActive(true);
				}
				WorkStatus = sWORKSTATE.WaitShowEffect;
			}
				break;
			case sWORKSTATE.WaitShowEffect:
			{
				m_CountTime += Time.deltaTime;

				float fTemp = 0;

				if (Move_Curve.Evaluate(m_CountTime) > 0)
				{
					fTemp = Move_Curve.Evaluate(m_CountTime);

					for (int i = 0 ; i < m_Gameobject.Count ; i++)
					{
						Transform tempTransform = m_Gameobject[i].transform;
						// Move_Curve scales each stored offset: a value of 1 puts a shard back at
						// its authored position at 1.5x size, and values near 0 keep it near
						// m_ZeroPos at about 1x.
						_setPos(tempTransform, m_ZeroPos.x + (m_StartPos[i].x * fTemp) , m_ZeroPos.y + (m_StartPos[i].y * fTemp) , m_ZeroPos.z + (m_StartPos[i].z * fTemp));
						tempTransform.localScale = new Vector3(1 + fTemp * 0.5f , 1 + fTemp * 0.5f , 1 + fTemp * 0.5f);
					}
				}

				if (FadeIn_Curve.Evaluate(m_CountTime) > 0)
				{
					fTemp = FadeIn_Curve.Evaluate(m_CountTime);

					for (int i = 0 ; i < m_Gameobject.Count ; i++)
					{
						Transform tempTransform = m_Gameobject[i].transform;
						tempTransform.GetComponent<UISprite>().alpha = fTemp;
						// Rotation is 5 degrees per frame, not per second, so spin speed follows
						// the frame rate; only the fade curve decides when this state ends.
						tempTransform.Rotate(Vector3.forward*5);
					}
				}
				else
				{
					WorkStatus = sWORKSTATE.SetIceFadeOut;
				}
			}
				break;
			case sWORKSTATE.SetIceFadeOut:
			{
				m_CountTime = 0;
				WorkStatus = sWORKSTATE.WaitIceFadeOut;
			}
				break;
			case sWORKSTATE.WaitIceFadeOut:
			{
				m_CountTime += Time.deltaTime;

				if (Ice_FadeOut_Curve.Evaluate(m_CountTime) > 0)
				{
					IceObject.GetComponent<UISprite>().alpha = Ice_FadeOut_Curve.Evaluate(m_CountTime);
				}
				else
				{
					IceObject.GetComponent<UISprite>().alpha = 0;
					WorkStatus = sWORKSTATE.Stop;
				}
			}
				break;
			}

			// F4 restarts the sequence from any state, and the reset takes effect on the next
			// Update.
			if (Input.GetKeyDown(KeyCode.F4))
			{
				WorkStatus = sWORKSTATE.SetIceDown;
			}
		}
	}
};
