/*
 * Tweens the UITexture color of a target object from its color on entry toward m_TragetColor,
 * driven by a curve, as one state machine step. SetInitialData must supply the target and the
 * curve before OnEnter, which captures the start color and activates the step. FixedUpdate then
 * blends on each step and calls OnExit once the curve reaches zero or below. OnExit advances the
 * manager when auto-advance is on and destroys this component.
 */
using BRILALIN;
using UnityEngine;

namespace BRILALIN
{
	public class State_ChangeColor : State_Base {
		public enum ColorKind
		{
			Green
		}
		public GameObject m_ControlObject;
		public Color	  m_StartColor;
		public Color	  m_TragetColor = Color.green;
		
		private AnimationCurve m_Curve;
		private float			m_CountTime = 0;
		
		// Use this for initialization
		void Start () {
			
		}
		
		void FixedUpdate () {
			if (isActive == false)
				return;
			
			m_CountTime += Time.deltaTime;
			float fTempValue = m_Curve.Evaluate(m_CountTime);
			
			if (fTempValue > 0)
			{
				// Each channel is start + (target - start) * value; for example, blending red
				// (1,0,0,1) toward green with a value of 0.5 gives (0.5,0.5,0,1).
				m_ControlObject.GetComponent<UITexture>().color = new Color(m_StartColor.r + (m_TragetColor.r - m_StartColor.r) * fTempValue,
				                                                          	m_StartColor.g + (m_TragetColor.g - m_StartColor.g) * fTempValue,
				                                                          	m_StartColor.b + (m_TragetColor.b - m_StartColor.b) * fTempValue,
				                                                          	m_StartColor.a + (m_TragetColor.a - m_StartColor.a) * fTempValue);
			}
			else
			{
				OnExit();	 
			}
		}
		public void SetInitialData(GameObject traget,AnimationCurve curve)
		{
			m_ControlObject = traget;
			m_Curve = curve;
		}
		public override void OnEnter()
		{
			m_StartColor = new Color (m_ControlObject.GetComponent<UITexture>().color.r,m_ControlObject.GetComponent<UITexture>().color.g,m_ControlObject.GetComponent<UITexture>().color.b,m_ControlObject.GetComponent<UITexture>().color.a);
			m_CountTime = 0;
			this.enabled = true;
			isActive = true;
		}
		
		public override void OnExit()
		{
			isActive = false;
			if (bAutoNextModal == true)
			{
				NextStatus();  	//把狀態權限交給管理員
			}
			DestroyImmediate(this);
		}
		
		public override string WhatStateYouAre()
		{
			return "State_ChangeColor";
		}
	}
}
