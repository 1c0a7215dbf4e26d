/*
 * A one-shot state step that sets the target's active flag and, when a sprite name was given,
 * swaps the target's UISprite to that sprite. It then exits at once, advancing the manager if
 * auto-advance is on and destroying itself. If the target is missing, it logs an error and still
 * exits.
 */
using BRILALIN;
using UnityEngine;

namespace BRILALIN
{
	public class State_Enable : State_Base {
		private GameObject	m_Target;
		private bool		m_kind;
		private string 		m_name;

		public State_Enable()
		{

		}

		public void SetInitialData(GameObject traget , bool kind , string name = "")
		{
			m_Target = traget;
			m_kind   = kind;
			m_name   = name;
		}
		
		public override void OnEnter()
		{
			isActive = true;
			if (m_Target != null)
			{
				m_Target.SetActive(m_kind);
				if (m_name.Length != 0)
				{
					UISprite uisprite = m_Target.GetComponent<UISprite>();
					if ( uisprite != null)
					{
						// The scale is saved before MakePixelPerfect and written back after it, so
						// the transform scale stays as it was while the sprite itself changes.
						Vector3 vecScale = new Vector3(m_Target.transform.localScale.x , m_Target.transform.localScale.y , m_Target.transform.localScale.z);
						uisprite.spriteName = m_name;
						uisprite.MakePixelPerfect();

						m_Target.transform.localScale = vecScale;
					}
				}

			}
			else
			{
				Debug.LogError("State_Enable Setting Error");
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
			return "State_Enable";
		}
	}
}
