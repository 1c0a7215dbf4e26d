using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// The drawing of one pay line over the reels; hidden at Start and shown by LinePatternModel.
	/// </summary>
	public class LineCtl : MonoBehaviour
	{
		void Start()
		{
			Show(false);
		}

		public void Show(bool beShow)
		{
			gameObject.SetActive(beShow);
		}
	}
}
