using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// GoAdaptor as a component: placed on a scene object so the inspector can link it, it exposes
	/// that object's position, scale, rotation and alpha as plain float properties for TweenLine.
	/// </summary>
	class GoAdaptorEx : MonoBehaviour
	{
		private GoAdaptor m_adaptor;

		private GoAdaptor adaptor
		{
			get
			{
				if( m_adaptor == null )
				{
					m_adaptor = new GoAdaptor( gameObject );
				}
				return m_adaptor;
			}
		}

		public float x
		{
			get { return adaptor.x; }
			set { adaptor.x = value; }
		}

		public float y
		{
			get { return adaptor.y; }
			set { adaptor.y = value; }
		}

		public float scaleX
		{
			get { return adaptor.scaleX; }
			set { adaptor.scaleX = value; }
		}

		public float scaleY
		{
			get { return adaptor.scaleY; }
			set { adaptor.scaleY = value; }
		}

		public float scale
		{
			get { return adaptor.scale; }
			set { adaptor.scale = value; }
		}

		public float rotation
		{
			get { return adaptor.rotation; }
			set { adaptor.rotation = value; }
		}

		public float alpha
		{
			get { return adaptor.alpha; }
			set { adaptor.alpha = value; }
		}
	}
}
