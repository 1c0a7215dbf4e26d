/************************************************************************************
 * 啟動狀態機命令
*************************************************************************************/
using BRILALIN;
using UnityEngine;

namespace BRILALIN
{
	/// <summary>
	/// Common base for state machine steps: subclasses mark themselves active in OnEnter and call
	/// NextStatus to hand control back to their State_Manager.
	/// </summary>
	public class State_Base : MonoBehaviour {

		private State_Manager	Manager = null;
		protected bool bAutoNextModal = true;
		protected bool bPlayPointSound = false;
		protected bool bPauseModal 	= false;
		protected bool isActive 	= false;

		public void SetAutoModal(bool kind)
		{
			bAutoNextModal = kind;
		}
		/// <summary>
		/// Pausing only toggles while the state is active; a call on an inactive state is ignored.
		/// </summary>
		public void SetPause()
		{
			if (isActive == true)
				bPauseModal = !bPauseModal;
		}

		public virtual void Start()
		{
		}
		void Update()
		{
		}

		public void Initial( State_Manager script )
		{
			Manager = script;
		}

		public void NextStatus()
		{
			//假如忘記設定Manager時
			if (Manager == null)
			{
				// The fallback is the manager held by the FightGameFlow singleton.
				Manager =  FightGameFlow.Instance().GetState_Manager();
			}
			Manager.NextState();
		}
		
		public virtual void OnEnter()
		{
		}
		public virtual void OnExit()
		{
			isActive = false;
		}

		public bool isNowActive()
		{
			return isActive;
		}
		
		public virtual string WhatStateYouAre()
		{
			return "State_Base";
		}

		public void Enable() {

		}

		public virtual void Disable() {
			isActive = false;
		}
	}
}
