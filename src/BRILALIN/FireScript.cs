/*
 * Loops a rising, fading animation on each child whose name contains "Big". Start gathers those
 * children, Play resets them to a low starting pose and turns on the Update loop, and Stop freezes
 * them where they are. Each child i follows Big_Curve[i] on its own timer, so the curve array
 * needs at least as many entries as there are matching children, in child order.
 */
using System;
using System.Collections.Generic;
using BRILALIN;
using UnityEngine;

namespace BRILALIN
{
	public class FireScript : ControlToolBase {
		public AnimationCurve[]		Big_Curve;
		
		private bool 				bActive = false;
		
		private List<UISprite> 		m_BigUISpriteObjectList = new List<UISprite>();
		private List<GameObject>	m_BigObjectList			= new List<GameObject>();
		private List<GameObject>	m_EffectObjectList		= new List<GameObject>();

		
		private List<float> 		mEffectCountTime		= new List<float>();

		// Use this for initialization
		void Start()
		{
			Transform myTransform = this.gameObject.GetComponent<Transform>();
			foreach ( Transform t in myTransform ) 
			{
				// Only direct children are visited, and each match adds one entry to the sprite,
				// object and timer lists, which keeps the three lists aligned by index.
				if (t.gameObject.name.IndexOf("Big") != -1)
				{
					m_BigUISpriteObjectList.Add(t.gameObject.GetComponent<UISprite>());

					m_EffectObjectList.Add(t.gameObject);

					t.gameObject.SetActive(true);
					mEffectCountTime.Add(0.0f);
				}
			}
			
		}
		
		public override void Play()
		{
			for (int i = 0 ; i < mEffectCountTime.Count ; i++)
			{
				m_BigUISpriteObjectList[i].alpha = 0.1f;
				mEffectCountTime[i] = 0.02f;
				m_EffectObjectList[i].transform.localPosition = new Vector3( m_EffectObjectList[i].transform.localPosition.x , -150 , m_EffectObjectList[i].transform.localPosition.z );
				m_EffectObjectList[i].transform.localScale =  new Vector3( Big_Curve[i].Evaluate(mEffectCountTime[i]),Big_Curve[i].Evaluate(mEffectCountTime[i]),Big_Curve[i].Evaluate(mEffectCountTime[i]));
			}
			bActive = true;
		}
		
		public override void Stop()
		{
			bActive = false;
		}
		
		void Update()
		{
			if (bActive == false)
				return;
			
				for (int i  = 0 ; i < mEffectCountTime.Count ; i++)
				{
					mEffectCountTime[i] += Time.deltaTime;

					float fTemp = Big_Curve[i].Evaluate (mEffectCountTime[i]);

					// A negative curve value ends a cycle: the timer rewinds to 0.02 and the child
					// drops back to y = -150. Because fTemp was read before the rewind, the branch
					// below is skipped on that frame.
					if ( Big_Curve[i].Evaluate (mEffectCountTime[i]) < 0)
					{
						mEffectCountTime[i] = 0.02f;
						m_EffectObjectList[i].transform.localPosition = new Vector3( m_EffectObjectList[i].transform.localPosition.x , -150 , m_EffectObjectList[i].transform.localPosition.z );
						m_EffectObjectList[i].transform.localScale =  new Vector3( Big_Curve[i].Evaluate(mEffectCountTime[i]),Big_Curve[i].Evaluate(mEffectCountTime[i]),Big_Curve[i].Evaluate(mEffectCountTime[i]));
					}
					// A curve value v gives scale v, alpha 1 - v and height -150 + 300v. For
					// example, v = 0.5 gives half scale, half alpha and y = 0, while v = 1 gives
					// full scale, zero alpha and y = 150.
					if ( fTemp >= 0)
					{
						m_BigUISpriteObjectList[i].alpha = 1 - Big_Curve[i].Evaluate (mEffectCountTime[i]);

						m_EffectObjectList[i].transform.localScale =  new Vector3( fTemp , fTemp , fTemp );
						m_EffectObjectList[i].transform.localPosition  = new Vector3( m_EffectObjectList[i].transform.localPosition.x , -150 + fTemp * 300, m_EffectObjectList[i].transform.localPosition.z );
					}
				}
		}
	}
}
