/*
 * In the Init state, checks once per frame until FightResourceManager.Instance exists. It then
 * collects the direct children of the LeftRift and RightRift UI objects into lists and switches to
 * InitFinish, where Update does nothing further.
 */
using System.Collections.Generic;
using BRILALIN;
using UnityEngine;

namespace BRILALIN
{
	public class RiftControl : MonoBehaviour {
		public enum sWorkDfine
		{
			Init,
			
			InitFinish
		}

		public enum LeftRift
		{
			One,
			Two,
			Three,
			Four,
			Five,
			Six,
			Serven,
			Total
		}
		public enum RightRift
		{
			One,
			Two,
			Three,
			Four,
			Five,
			Six,
			Serven,
			Total
		}

		/// <summary>
		/// WorkStatus starts as Init, the enum's first value, so collection begins on the first
		/// Update with no call needed.
		/// </summary>
		private sWorkDfine WorkStatus;

		private List<GameObject> LeftGameObjectList = new List<GameObject>();

		private List<GameObject> RightGameobjectList = new List<GameObject>();
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			switch (WorkStatus)
			{
			case sWorkDfine.Init:
			{
				if (FightResourceManager.Instance != null)
				{
					GameObject LeftRift = FightResourceManager.Instance.GetUIGameObject(UIObjList.LeftRift);
					Transform myTransform = LeftRift.GetComponent<Transform>();
					foreach ( Transform t in myTransform ) 
					{
						LeftGameObjectList.Add(t.gameObject);
					}

					GameObject RightRift = FightResourceManager.Instance.GetUIGameObject(UIObjList.RightRift);
					myTransform = RightRift.GetComponent<Transform>();
					foreach ( Transform t in myTransform ) 
					{
						LeftGameObjectList.Add(t.gameObject);
					}
					WorkStatus = sWorkDfine.InitFinish;
				}
			}
				break;
			case sWorkDfine.InitFinish:
				break;
			}
		}
	}
}
