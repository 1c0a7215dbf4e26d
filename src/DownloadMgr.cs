using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asset bundles the app has downloaded, by name. A bundle is opened from where LobbyDownloader
/// keeps it (Downloads/&lt;name&gt;/&lt;name&gt;.unity3d under the data folder, or under the
/// persistent folder on a device) the first time it is asked for, and kept open.
/// </summary>
public class DownloadMgr
{
	static readonly DownloadMgr s_instance = new DownloadMgr();

	Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();

	public static DownloadMgr Instance
	{
		get { return s_instance; }
	}

	public AssetBundle getAssetBundle(string sName)
	{
		AssetBundle bundle;
		if (m_bundles.TryGetValue(sName, out bundle) && bundle != null)
		{
			return bundle;
		}

		string sPath;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			sPath = Application.persistentDataPath + "/Downloads/" + sName;
		}
		else
		{
			sPath = Application.dataPath + "/Downloads/" + sName;
		}

		bundle = AssetBundle.CreateFromFile(sPath + "/" + sName + ".unity3d");
		m_bundles[sName] = bundle;
		return bundle;
	}
}
