/*
 * A one-shot state step: OnEnter destroys the target passed to SetInitialData, if there is one,
 * and then exits in the same call. On exit it advances the manager when auto-advance is on, before
 * destroying this component.
 */
using System;
using BRILALIN;
using UnityEngine;

namespace BRILALIN
{
	public class State_Destory : State_Base {
		private GameObject	m_ControlObject;
		public State_Destory()
		{
		}
		public void SetInitialData(GameObject traget)
		{
			m_ControlObject = traget;
		}
		     
		public override void OnEnter()
		{
			isActive = true;
			if (m_ControlObject != null)
			{
				UnityEngine.Object.DestroyImmediate(m_ControlObject);
			}
			OnExit();
		}
		
		public override void OnExit()
		{
			isActive = false;
			if (bAutoNextModal == true)
			{
				NextStatus();  	//把狀態權限交給管理員
			}
			DestroyImmediate(this);	//把本身摧毀
		}
		
		public override string WhatStateYouAre()
		{
			return "State_Destory";
		}
	}
}
