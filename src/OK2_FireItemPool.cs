/*
 * Pools pickup items in two lists: idle and handed out. getItemFromPool takes from the front of
 * the idle list or creates a new item. setItemToPool moves an item back and deactivates it. init
 * must set the parent before any item is created.
 */
using UnityEngine;
using System.Collections.Generic;

public class OK2_FireItemPool : MonoBehaviour {

		public Transform			m_tfItemBase;

		private Transform			m_tfParent;

		public List<OK2_FireItemHnd> m_vecItemPool;
		public List<OK2_FireItemHnd> m_vecOutItem;

		private Transform			m_tf;

		readonly int DEF_POOL_NUM = 5;

		void Awake() {
				if(m_tfItemBase == null) {
						Debug.LogError("m_tfItemBase is null!!");
				}

				m_vecItemPool = new List<OK2_FireItemHnd>();
				m_vecOutItem = new List<OK2_FireItemHnd>();

				m_tf = this.transform;
		}

		void Start() {
				this.enabled = false;
		}

		public void init(int Num = 0, Transform tfParent = null) {
				if(tfParent == null) {
						tfParent = m_tf;
				}

				// A count of 0 means the default of 5.
				if(Num == 0) {
						Num = DEF_POOL_NUM;
				}

				m_tfParent = tfParent;

				for(int i = 0; i < Num; i++) {
						m_vecItemPool.Add(this.createItem());
				}
		}

		public void clear() {
				while(m_vecOutItem.Count > 0) {
						this.setItemToPool(m_vecOutItem[0]);
				}

				// Trims the idle list to 5 by removing entries from the front; only the list
				// changes.
				while(m_vecItemPool.Count > DEF_POOL_NUM) {
						m_vecItemPool.RemoveAt(0);
				}
		}

		public OK2_FireItemHnd createItem(bool bActive = false) {
				GameObject go = NGUITools.AddChild(m_tfParent.gameObject, m_tfItemBase.gameObject);

				OK2_FireItemHnd item = go.GetComponent<OK2_FireItemHnd>();

				if(item == null) {
						Debug.LogError("createItem null!!!!!!!!!!!");
				}

				item.init(this);
				go.SetActive(bActive);

				return item;
		}

		public OK2_FireItemHnd getItemFromPool(bool bActive = false) {
				OK2_FireItemHnd item = null;
				if(m_vecItemPool.Count > 0) {
						item = m_vecItemPool[0];
						m_vecItemPool.RemoveAt(0);

						item.gameObject.SetActive(bActive);
				}
				else {
						item = this.createItem(bActive);
				}

				m_vecOutItem.Add(item);

				return item;
		}

		public void setItemToPool(OK2_FireItemHnd Item) {
				// Guards make returning the same item twice harmless.
				if(!m_vecItemPool.Contains(Item)) {
						m_vecItemPool.Add(Item);
				}

				if(m_vecOutItem.Contains(Item)) {
						m_vecOutItem.Remove(Item);
				}

				Item.gameObject.SetActive(false);
		}
}
