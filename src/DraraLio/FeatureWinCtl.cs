using UnityEngine;

namespace DraraLio
{
	/// <summary>
	/// The title a feature win (the dart or the money wheel pair) shows beside the reels; the
	/// stages hide it whenever the reels are made ready.
	/// </summary>
	public class FeatureWinCtl : MonoBehaviour
	{
	}
}
