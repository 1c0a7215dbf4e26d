/*
 * Exposes a GameObject's local position, scale, z rotation and NGUI widget alpha as plain float
 * properties. Each setter changes only its own component and leaves the others as they were. A
 * null object is refused at construction.
 */
using System;
using UnityEngine;

using lannelio;
namespace DraraLio
{
	internal class GoAdaptor
	{
		private GameObject m_go;
		private float m_rotation;
		public GoAdaptor(GameObject go)
		{
			if(go == null)
			{
				throw new System.Exception("goAdaptor src go is null!");
			}
			
			m_go = go;
			m_rotation = 0;
		}
		
		public GameObject gameObject
		{
			get
			{
				return m_go;
			}
		}
		
		public float x
		{
			get
			{
				return m_go.transform.localPosition.x;
			}
			set
			{
				// localPosition returns a copy, so the vector is read, changed and written back.
				var v = m_go.transform.localPosition;
				v.x = value;
				m_go.transform.localPosition = v;
			}
		}
		
		public float y
		{
			get
			{
				return m_go.transform.localPosition.y;
			}
			set
			{
				var v = m_go.transform.localPosition;
				v.y = value;
				m_go.transform.localPosition = v;
			}
		}
		
		public float z
		{
			get
			{
				return m_go.transform.localPosition.z;
			}
			set
			{
				var v = m_go.transform.localPosition;
				v.z = value;
				m_go.transform.localPosition = v;
			}
		}
		
		public float scaleX
		{
			get
			{
				return m_go.transform.localScale.x;
			}
			set
			{
				var v = m_go.transform.localScale;
				v.x = value;
				m_go.transform.localScale = v;
			}
		}

		public float scaleY
		{
			get
			{
				return m_go.transform.localScale.y;
			}
			set
			{
				var v = m_go.transform.localScale;
				v.y = value;
				m_go.transform.localScale = v;
			}
		}
		
		public float scale
		{
			get
			{
				// The uniform scale reads x only; its setter writes x and y and leaves z.
				return m_go.transform.localScale.x;
			}
			set
			{
				var v = m_go.transform.localScale;
				v.x = value;
				v.y = value;
				m_go.transform.localScale = v;
			}
		}
		
		public float rotation 
		{
			set{
				// The angle is cached, so the getter returns the last value set, starting at 0
				// whatever the object's actual rotation. Setting it also clears any x or y
				// rotation.
				m_rotation = value;
				var angle = Quaternion.Euler(0,0,m_rotation);
				m_go.transform.localRotation = angle;
			}
			
			get{
				return m_rotation;
			}
		}
		
		public float alpha
		{
			get
			{
				UIWidget widget = m_go.GetComponent<UIWidget>();
				if(widget != null)
				{
					return widget.alpha;
				}
				
				// Without a UIWidget, alpha reads as 1 and writes are ignored.
				return 1.0f;
			}
			set
			{
				UIWidget widget = m_go.GetComponent<UIWidget>();
				if(widget != null)
				{
					widget.alpha = value;
				}
			}
		}
	}
}
