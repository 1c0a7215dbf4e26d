/*
 * Downloads a scene asset bundle or an APK that a server stores as several split files, checks
 * each part with CRC32, keeps the parts on disk and joins them into one file. A Start call chooses
 * the mode, and Update then moves a state machine on by one step per frame, starting coroutines
 * that read a compressed XML manifest, try each part from the local download folder first, fall
 * back to the web, and then combine. Coroutines report back by writing m_DownloadState directly,
 * or, for web retries, by writing m_fixedDownloadState, which FixedUpdate copies over on its next
 * tick. Callers poll GetProcess for a 0 to 1 progress value and IsDownloadFinished, which becomes
 * true at STATE_COMBINED; in bundle mode the loaded bundle is kept in a static field.
 */
using System.IO;
using System.Xml;
using System;
using System.IO.Compression;
using lannelio;
using UnityEngine;

/// <summary>
/// A component does nothing until StartAssetbundleDownload or StartAPKDownload sets its mode flag.
/// The bundle flag is checked first in Update, so bundle mode wins if both are set.
/// </summary>
public class LobbyDownloader : MonoBehaviour
{
    /// <summary>
    /// Each step that starts work has a paired "-ING" state. Update moves into that state before it
    /// starts the coroutine, so the coroutine is started only once while it runs. The coroutine
    /// then writes the next state itself.
    /// </summary>
    private enum DOWNLOAD_STATE
    {
        STATE_NONE = 0,
        STATE_DOWNLOAD_XML,    //下載下載資訊xml檔
        STATE_DOWNLOADING_XML,
        STATE_INIT_LOAD_ASSETBUNDLE,        //判斷是否可從本機直接開啟Assetbundle
        STATE_INIT_LOADING_ASSETBUNDLE,
        STATE_DOWNLOAD_FROM_LOCAL,
        STATE_DOWNLOADING_FROM_LOCAL,
        STATE_DOWNLOAD_FROM_WEB,
        STATE_DOWNLOADING_FROM_WEB,
        STATE_DOWNLOADED,
        STATE_COMBINE,
        STATE_COMBINING,
        STATE_COMBINED
    };


    /// <summary>
    /// Holds the request in flight. It is shared by every coroutine, and Update reads its progress
    /// to compute the progress bar, so only one request is active at a time.
    /// </summary>
    private WWW m_downloader;
    /// <summary>
    /// Manifest name for APK mode. In bundle mode the manifest name is built from the scene name by
    /// StartAssetbundleDownload.
    /// </summary>
    private string m_sAPKVersionXml = "apk_version.bin";
    private string m_sAssetbundleVersionXml = string.Empty;
    private string m_sDownloadFolder = "Downloads";


    /// <summary>
    /// These two arrays are parallel and filled from the manifest's SplitFile nodes in document
    /// order. Entry i is the file name and the expected CRC32 of part i, and the combine step
    /// appends the parts in this order.
    /// </summary>
    private string[] m_sSplitFileNames;
    private uint[] m_iSplitFileCrcs;
    private string m_sAPKName;
    private string m_sTargetAPKVersion;
    private string m_sProductName;

    private string m_sSceneName;
    /// <summary>
    /// CRC32 of the whole joined bundle, taken from the manifest node's crc attribute. It is
    /// checked after combining, against the info file, and again when the bundle is loaded.
    /// </summary>
    private uint m_iAssetbundleCrc;

    /// <summary>
    /// The part count and the index of the part being fetched. The index starts at -1, is set to 0
    /// when a run begins, and equals m_iFileNumber once every part is present.
    /// </summary>
    private int m_iFileNumber;
    private int m_iCurrentIndex = -1;
    private bool m_bInitAssetbundle;
    private bool m_bInitApk;
    /// <summary>
    /// Progress from 0 to 1 that GetProcess returns. While parts download it is only ever raised,
    /// so the bar does not jump back when a new request starts from zero.
    /// </summary>
    private float m_fProcess;
    private bool m_bAllDownloadSplitFilesFinished;

    private int m_iRetryCount;
    /// <summary>
    /// Set by FixedUpdate when the network client is found disconnected in bundle mode. While it is
    /// true, deferred retry states are never applied, and nothing in this class clears it.
    /// </summary>
    private bool m_bDownloadFailed;
    /// <summary>
    /// True when the existing combined bundle on disk passed IsLoaclAssetbundleOK. Update then
    /// shows progress of at least 0.95 while that bundle loads.
    /// </summary>
    private bool m_bLaunchAssetbundleFromLocal;

    //狀態
    private DOWNLOAD_STATE m_DownloadState;
    //下個FixedUpdate要設定的狀態
    private DOWNLOAD_STATE m_fixedDownloadState;

	/// <summary>
	/// Static, so the loaded bundle outlives this component and is shared by every instance.
	/// LoadAssetbundleFromLocal unloads the previous bundle before it stores a new one.
	/// </summary>
	static private AssetBundle m_bundle=null;

	// Use this for initialization
	void Start () 
    {
   
	}
	
	// Update is called once per frame
	void Update () 
    {
        // One branch runs per frame. Each state either moves on at once or starts a coroutine and
        // waits in its "-ING" state until that coroutine writes a new state.
        if (m_bInitAssetbundle)
        {
            if (m_DownloadState == DOWNLOAD_STATE.STATE_NONE)
            {
                m_iCurrentIndex = 0;
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_XML;
            }
            else if (m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOAD_XML)
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADING_XML;
                StartCoroutine(DownloadAssetbundleXml());
            }
            else if(m_DownloadState == DOWNLOAD_STATE.STATE_INIT_LOAD_ASSETBUNDLE)
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_INIT_LOADING_ASSETBUNDLE;
                // The local check compares the combined file with the saved info file. If it
                // passes, the combined file is loaded at once; otherwise the run goes through
                // every part, starting with the local folder.
                m_bLaunchAssetbundleFromLocal = IsLoaclAssetbundleOK();
                if(!m_bLaunchAssetbundleFromLocal)
                {
                    m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_LOCAL;
                }
                else
                {
                    StartCoroutine(LoadAssetbundleFromLocal());
                }
            }
            else if (m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_LOCAL)
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADING_FROM_LOCAL;
                StartCoroutine(DownloadFileFromLocal());
            }
            else if(m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB)
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADING_FROM_WEB;
                StartCoroutine(DownloadFileFromWeb());
            }
            else if(m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOADED)
            {
                // Counts one more finished part. Example with 4 parts: after the third part the
                // index is 3 and progress is 3/4 = 0.75. After the fourth the index is 4, which
                // equals the count, so the run moves to combining.
                m_iCurrentIndex++;
                m_fProcess = (float)m_iCurrentIndex / (float)m_iFileNumber;
                //全部檔案都下載過了
                if(m_iCurrentIndex == m_iFileNumber)
                {
                    m_DownloadState = DOWNLOAD_STATE.STATE_COMBINE;
                }
                else
                {
                    m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_LOCAL;
                }
            }

            if (m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOADING_FROM_WEB)
            {
                // Adds the current request's share to the parts already finished. Example: 4
                // parts, index 1, request at 50% gives 1/4 + 0.5/4 = 0.375.
                float fProcess = (float)m_iCurrentIndex / (float)m_iFileNumber + m_downloader.progress / (float)m_iFileNumber;
                if (fProcess > m_fProcess)
                {
                    m_fProcess = fProcess;
                }
            }
            else if (m_bLaunchAssetbundleFromLocal)
            {
                // Resets progress to 0.95 on every frame of a local launch, so the bar sits near
                // the end and rises only if the load request reports more.
                m_fProcess = 0.95f;

                float fProcess=m_downloader.progress;
                if (fProcess >m_fProcess)
                {
                    m_fProcess = fProcess;
                }
            }

            //要合併檔案了
            if(m_DownloadState == DOWNLOAD_STATE.STATE_COMBINE)
            {
                // This check follows the chain above, so combining starts in the same frame that
                // the last part reached STATE_DOWNLOADED. After joining, the bundle is loaded from
                // the combined file, and that load sets STATE_COMBINED.
                m_DownloadState = DOWNLOAD_STATE.STATE_COMBINING;
                _CombineAssetbundle();
                StartCoroutine(LoadAssetbundleFromLocal());
            }
        }
        else if (m_bInitApk)
        {
            // Follows the bundle flow, but with no local-launch check. The manifest leads straight
            // to the per-part loop, and combining ends the run on its own.
            if (m_DownloadState == DOWNLOAD_STATE.STATE_NONE)
            {
                m_iCurrentIndex = 0;
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_XML;
            }
            else if (m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOAD_XML)
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADING_XML;
                StartCoroutine(DownloadAPKXml());
            }
            else if (m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_LOCAL)
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADING_FROM_LOCAL;
                StartCoroutine(DownloadAPKFileFromLocal());
            }
            else if (m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB)
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADING_FROM_WEB;
                StartCoroutine(DownloadAPKFileFromWeb());
            }
            else if (m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOADED)
            {
                m_iCurrentIndex++;
                m_fProcess = (float)m_iCurrentIndex / (float)m_iFileNumber;
                //全部檔案都下載過了
                if (m_iCurrentIndex == m_iFileNumber)
                {
                    m_DownloadState = DOWNLOAD_STATE.STATE_COMBINE;
                }
                else
                {
                    m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_LOCAL;
                }
            }

            if (m_DownloadState == DOWNLOAD_STATE.STATE_DOWNLOADING_FROM_WEB)
            {
                float fProcess = (float)m_iCurrentIndex / (float)m_iFileNumber + m_downloader.progress / (float)m_iFileNumber;
                if (fProcess > m_fProcess)
                {
                    m_fProcess = fProcess;
                }
            }

            //要合併檔案了
            if (m_DownloadState == DOWNLOAD_STATE.STATE_COMBINE)
            {
                // Combining here runs synchronously in this frame and involves no load step, so
                // the state goes straight to STATE_COMBINED.
                m_DownloadState = DOWNLOAD_STATE.STATE_COMBINING;
                _CombineAPK();
                m_DownloadState = DOWNLOAD_STATE.STATE_COMBINED;
            }
        }
	}

    /// <summary>
    /// Applies retry states that coroutines deferred through m_fixedDownloadState. A state is taken
    /// over only on a FixedUpdate tick, and only when no failure has been flagged.
    /// </summary>
    void FixedUpdate()
    {
        if(m_fixedDownloadState != DOWNLOAD_STATE.STATE_NONE)
        {
            if (!m_bDownloadFailed)
            {
                if (m_bInitAssetbundle)
                {
                    // In bundle mode a retry needs a live network client. With no client, or a
                    // disconnected one, the run is marked failed and the pending state is left
                    // unapplied.
                    bool socketState = false;
                    if (ClientNetwork.Instance.m_userClient != null)
                    {
                        socketState = !ClientNetwork.Instance.m_userClient.IsDisconnected();
                    }

                    if (!socketState)
                    {
                        m_bDownloadFailed = true;
                        return;
                    }
                    else
                    {
                        // Clearing the pending state after copying it makes each deferred retry
                        // apply once.
                        m_DownloadState = m_fixedDownloadState;
                        m_fixedDownloadState = DOWNLOAD_STATE.STATE_NONE;
                    }
                }
                else if (m_bInitApk)
                {
                    m_DownloadState = m_fixedDownloadState;
                    m_fixedDownloadState = DOWNLOAD_STATE.STATE_NONE;
                }


            }
        }
    }

    /// <summary>
    /// Only the first call takes effect. Later calls are ignored, even if they pass another scene
    /// name.
    /// </summary>
    public void StartAssetbundleDownload(string sSceneName)
    {
        if (!m_bInitAssetbundle)
        {
            m_bInitAssetbundle = true;
            m_sSceneName = sSceneName;
            // Example: scene "Lobby" gives the manifest name "Lobby_version.bin". The scene name
            // also names the manifest's XML node and the local folder.
            m_sAssetbundleVersionXml = m_sSceneName + "_version.bin";
        }
    }

    public void StartAPKDownload(string sFileName,string sTargetVersion,string sProductName)
    {
        if (!m_bInitApk)
        {
            m_bInitApk = true;

            // Cuts the name at the first ".apk" and drops the rest. Example: "Game.apk" becomes
            // "Game". A name without ".apk" is kept whole.
            int iPostfix=sFileName.IndexOf(".apk");
            if (iPostfix >= 0)
            {
                sFileName = sFileName.Substring(0, iPostfix);
            }

            m_sAPKName = sFileName;
            m_sTargetAPKVersion = sTargetVersion;
            m_sProductName = sProductName;
        }
    }

    public float GetProcess()
    {
        return m_fProcess;
    }

    /// <summary>
    /// True only after the bundle has loaded and passed its CRC check, or after the APK parts have
    /// been joined.
    /// </summary>
    public bool IsDownloadFinished()
    {
        if (m_DownloadState == DOWNLOAD_STATE.STATE_COMBINED) return true;
        return false;
    }

    /// <summary>
    /// Fetches this scene's manifest from the versioned bundle folder on the configured server. It
    /// reads the whole-bundle CRC and the part list, then sets STATE_INIT_LOAD_ASSETBUNDLE.
    /// </summary>
    System.Collections.IEnumerator DownloadAssetbundleXml()
    {
        // Random.Range with integers excludes the upper bound, so this yields 100000 to 999998.
        // Added as a query string, it gives each request a distinct URL so that a cached response
        // to an earlier URL is not reused.
        int iRandNum = UnityEngine.Random.Range(100000, 999999);
        string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP() + ":" + GameConfig_IG.instance.GetAssetbundlePort();
        string sAssetbundleFolder = GameConfig_IG.instance.GetAssetbundleFolder();
        m_downloader = new WWW("http://" + sAssetbundleIP_Port + "/" + sAssetbundleFolder + "/" + lannelio.Version.MB_VERSION + "/" + m_sAssetbundleVersionXml +"?"+ iRandNum.ToString());
        yield return m_downloader;

        if (m_downloader.error != null)
        {
            Debug.LogError(m_downloader.error);
            // Deferred retry: FixedUpdate later sets STATE_DOWNLOAD_XML again, and Update then
            // refetches the manifest.
            m_fixedDownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_XML;
        }
        else
        {
            // The manifest is CLZF2-compressed text. Anything before the "<IGGameConfig>" root tag
            // is cut off before XML parsing.
            byte[] decompressText = CLZF2.Decompress(m_downloader.bytes);
            string xmlString = IG_StringConvert.GetString(decompressText);

            xmlString = xmlString.Substring(xmlString.IndexOf("<IGGameConfig>"));
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlString);

            // The node is named after the scene, and its crc attribute is parsed as an unsigned
            // 32-bit number.
            XmlNode node = xmlDoc.SelectSingleNode("/IGGameConfig/" + m_sSceneName);
            m_iAssetbundleCrc = System.UInt32.Parse(node.Attributes["crc"].Value);

            XmlNodeList fileList = node.SelectNodes("SplitFile");
            m_iFileNumber = fileList.Count;
            m_sSplitFileNames = new string[m_iFileNumber];
            m_iSplitFileCrcs = new uint[m_iFileNumber];

            int j = 0;
            foreach (XmlNode subNode in fileList)
            {
                m_sSplitFileNames[j] = subNode.Attributes["file"].Value;
                m_iSplitFileCrcs[j] = System.UInt32.Parse(subNode.Attributes["crc"].Value);
                j++;
            }

            // Written directly rather than deferred, so Update acts on it on the next frame
            // without waiting for FixedUpdate.
            m_DownloadState = DOWNLOAD_STATE.STATE_INIT_LOAD_ASSETBUNDLE;
        }
    }

    /// <summary>
    /// Tries to use part m_iCurrentIndex from the scene's local download folder. A missing file or
    /// a CRC mismatch sends the run to the web for that part. A match marks the part as done
    /// without any network request.
    /// </summary>
    System.Collections.IEnumerator DownloadFileFromLocal()
    {
        string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP() + ":" + GameConfig_IG.instance.GetAssetbundlePort();
        string sPath=string.Empty;

        // Mobile players store parts under persistentDataPath, while other platforms use a
        // Downloads folder under dataPath. Every method that touches scene parts builds this same
        // path.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            sPath = Application.persistentDataPath + "/"+m_sDownloadFolder+"/" + m_sSceneName;
        }
        else
        {
            sPath = Application.dataPath + "/" + m_sDownloadFolder + "/" + m_sSceneName;
        }
        
        m_downloader=new WWW("file://"+sPath+"/"+m_sSplitFileNames[m_iCurrentIndex]);
        yield return m_downloader;
        
        if(m_downloader.error!=null)
        {
            m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB;
        }
        else
        {


            uint iCrc = Crc32.CountCrc(m_downloader.bytes);

            if (iCrc == m_iSplitFileCrcs[m_iCurrentIndex])
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADED;
            }
            else
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB;
            }
        }
    }

    /// <summary>
    /// Fetches part m_iCurrentIndex from the server folder for this scene and version. The part is
    /// written to the local folder only when its CRC32 matches the manifest, so the folder holds
    /// only parts that passed the check.
    /// </summary>
    System.Collections.IEnumerator DownloadFileFromWeb()
    {
        string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP() + ":"+GameConfig_IG.instance.GetAssetbundlePort();
        string sAssetbundleFolder = GameConfig_IG.instance.GetAssetbundleFolder();
        // Yields 0 to 999999 as a query value, which makes each part request URL unique.
        int iRnd = UnityEngine.Random.Range(0, 1000000);
        m_downloader = new WWW("http://" + sAssetbundleIP_Port + "/" + sAssetbundleFolder + "/" + lannelio.Version.MB_VERSION + "/" + m_sSceneName + "/"+ m_sSplitFileNames[m_iCurrentIndex] + "?"+iRnd.ToString());
        yield return m_downloader;

        if (m_downloader.error != null)
        {
	        Debug.LogError( m_downloader.error );
            // A failed request or a CRC mismatch defers a retry of the same part to FixedUpdate.
            // The index is unchanged, so the same part is fetched again.
            m_fixedDownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB;
        }
        else
        {
            uint iCrc = Crc32.CountCrc(m_downloader.bytes);

            if (iCrc == m_iSplitFileCrcs[m_iCurrentIndex])
            {
                string sPath=string.Empty;

                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    sPath = Application.persistentDataPath + "/"+m_sDownloadFolder+"/" + m_sSceneName;
                }
                else
                {
                    sPath = Application.dataPath + "/" + m_sDownloadFolder + "/" + m_sSceneName;    
                }

                // Creates the scene folder, and any missing parents, on first use. File.Create
                // overwrites an older copy of the same part.
                System.IO.Directory.CreateDirectory(sPath);
                using (Stream output = File.Create(sPath + "/" + m_sSplitFileNames[m_iCurrentIndex]))
                {

                    // Writes bytesDownloaded bytes of the response body as the part file.
                    output.Write(m_downloader.bytes, 0, m_downloader.bytesDownloaded);
                }
                
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADED;
            }
            else
            {
                m_fixedDownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB;
            }
        }
        
    }

    /// <summary>
    /// Joins the parts in manifest order into "&lt;scene&gt;.unity3d" and deletes each part once it
    /// has been read. If the joined data matches the manifest CRC, it also saves an info file that
    /// IsLoaclAssetbundleOK uses on later runs.
    /// </summary>
    private void _CombineAssetbundle()
    {
        string sPath = string.Empty;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            sPath = Application.persistentDataPath + "/"+m_sDownloadFolder+"/" + m_sSceneName;
        }
        else
        {
            sPath = Application.dataPath + "/" + m_sDownloadFolder + "/" + m_sSceneName;
        }



        // Example: scene "Lobby" gives ".../Downloads/Lobby/Lobby.unity3d" next to its parts.
        string sCombineFileName = sPath + "/" + m_sSceneName + ".unity3d";

        int iReadSize = 512000;

        int iTotalRealSize = 0;

        using (Stream output = File.Create(sCombineFileName))
        {
            for (int i = 0; i < m_iFileNumber; i++)
            {
                string sFileName = sPath + "/" + m_sSplitFileNames[i];
                using (Stream input = File.OpenRead(sFileName))
                {

                    byte[] chunkBuffer = new byte[512000];
                    // The remaining budget starts at 512000 bytes for each part, so each part adds
                    // at most 512000 bytes to the joined file.
                    int iResidentSize = iReadSize;
                    int iRead = 0;
                    // Each chunk read is reversed before it is written. Example: read bytes 01 02
                    // 03 are written as 03 02 01. A part read in one chunk is therefore stored
                    // fully reversed.
                    while (iResidentSize > 0 && (iRead = input.Read(chunkBuffer, 0, System.Math.Min(iResidentSize, 512000))) > 0)
                    {
                        byte[] reverseBuffer = new byte[512000];
                        for (int c = 0; c < iRead; c++)
                        {
                            reverseBuffer[c] = chunkBuffer[iRead - c - 1];
                        }
                        output.Write(reverseBuffer, 0, iRead);
                        iResidentSize -= iRead;
                        iTotalRealSize += iRead;
                    }
                    input.Close();

                    // Parts are deleted once read, and a delete that throws IOException is
                    // ignored. After combining, the local-first step finds no parts and refetches
                    // them from the web.
                    FileInfo f = new FileInfo(sFileName);
                    if (f.Exists)
                    {
                        try
                        {
                            f.Delete();
                        }
                        catch (IOException)
                        {
                        }
                    }

                }
            }
        }

        // Reads back the bytes just written and checks them against the whole-bundle CRC. When
        // they do not match, no info file is written, and the later load fails its own CRC check
        // and restarts at part 0.
        if (iTotalRealSize != 0)
        {
            bool crcMatch = false;
            using (Stream input = File.OpenRead(sCombineFileName))
            {

                byte[] resultBuffer = new byte[iTotalRealSize];
                input.Read(resultBuffer, 0, iTotalRealSize);

                uint iCrc = Crc32.CountCrc(resultBuffer);
                if (iCrc == m_iAssetbundleCrc)
                {
                    crcMatch = true;
                }


            }

            if (crcMatch) //存檔案資訊
            {
                string sDate = string.Empty;
                string sFileSize = string.Empty;
                FileInfo f = new FileInfo(sCombineFileName);
                if(f.Exists)
                {
                    // Saves the combined file's last write time and length as text.
                    // IsLoaclAssetbundleOK compares these strings exactly, so any rewrite of the
                    // file makes the check fail.
                    sDate = f.LastWriteTime.ToString();
                    sFileSize = f.Length.ToString();
                }
                

                // Example: scene "Lobby" gives "Lobby_info.bin", which sits beside the combined
                // file.
                string infoFilePath = sPath + "/" + m_sSceneName+"_info.bin";

                FileInfo extFile = new FileInfo(infoFilePath);
                //刪除舊檔
                if (extFile.Exists)
                {
                    try
                    {
                        extFile.Delete();
                    }
                    catch(IOException)
                    {
                    }
                }

                // Three lines, each ending in "\n": date, size, CRC. The trailing newline matters
                // to the reader's split.
                string sInfo = string.Empty;
                sInfo += sDate + "\n";      //修改日期
                sInfo += sFileSize + "\n";    //檔案大小
                sInfo += m_iAssetbundleCrc.ToString() + "\n";  //檔案CRC
                    
                byte[] sInfoBuffer = IG_StringConvert.GetBytes(sInfo);

                // The info text is stored CLZF2-compressed, the same way the manifest is, and
                // IsLoaclAssetbundleOK decompresses it.
                byte[] compressInfoBuffer = CLZF2.Compress(sInfoBuffer);

                File.WriteAllBytes(infoFilePath,compressInfoBuffer);

            }

        }
      
    }

    /// <summary>
    /// Returns true only when the info file exists, the combined file exists, and its last write
    /// time, length and the manifest CRC all match the saved text. Otherwise the run falls back to
    /// checking parts.
    /// </summary>
    private bool IsLoaclAssetbundleOK()
    {
        bool bLocalPreparedOK = false;
        string sPath = string.Empty;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            sPath = Application.persistentDataPath + "/" + m_sDownloadFolder + "/" + m_sSceneName;
        }
        else
        {
            sPath = Application.dataPath + "/" + m_sDownloadFolder + "/" + m_sSceneName;
        }
        string sCombineFileName = sPath + "/" + m_sSceneName + ".unity3d";

        int iInfoSize = 0;
        string sInfoString = string.Empty;
        string infoFilePath = sPath + "/" + m_sSceneName+"_info.bin";
        FileInfo infoFile = new FileInfo(infoFilePath);
        if (infoFile.Exists)
        {
            // Reads the whole info file into a buffer sized from its length, then decompresses it.
            iInfoSize = (int)infoFile.Length;
            using (Stream input = File.OpenRead(infoFilePath))
            {
                byte[] compressInfo = new byte[iInfoSize];
                input.Read(compressInfo, 0, iInfoSize);
                byte[] decompressInfo = CLZF2.Decompress(compressInfo);
                sInfoString = IG_StringConvert.GetString(decompressInfo);

            }

            char delimitor = '\n';

            // Splits into at most 4 parts. Example: "d\ns\nc\n" gives "d", "s", "c" and an empty
            // fourth entry, so the Length > 3 test passes only when all three lines were present.
            string[] infoArry=sInfoString.Split(new char[] { delimitor },4);
            if(infoArry.Length>3)
            {

                string fileDate = infoArry[0];
                string fileSize = infoArry[1];
                string fileCrc = infoArry[2];

                FileInfo assetbundleFile = new FileInfo(sCombineFileName);
                if (assetbundleFile.Exists)
                {

                    // Time and size are compared as strings, in the same format that
                    // _CombineAssetbundle wrote them.
                    if (assetbundleFile.LastWriteTime.ToString() == fileDate)
                    {
                        if (assetbundleFile.Length.ToString() == fileSize && m_iAssetbundleCrc.ToString() == fileCrc)
                        {
                            bLocalPreparedOK = true;
                        }
                    }
                }

            }
        }

        return bLocalPreparedOK;
    }

    System.Collections.IEnumerator LoadAssetbundleFromLocal()
    {
        string sPath = string.Empty;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            sPath = Application.persistentDataPath + "/" + m_sDownloadFolder + "/" + m_sSceneName;
        }
        else
        {
            sPath = Application.dataPath + "/" + m_sDownloadFolder + "/" + m_sSceneName;
        }
        string sAssetbundleFilePath = sPath + "/" + m_sSceneName + ".unity3d";

        m_downloader = new WWW("file://" + sAssetbundleFilePath);
        yield return m_downloader;

        if (m_downloader.error != null)
        {
            // The error is not logged on the first attempt from STATE_INIT_LOADING_ASSETBUNDLE; it
            // is logged when the load follows a combine.
            if (m_DownloadState != DOWNLOAD_STATE.STATE_INIT_LOADING_ASSETBUNDLE)
            {
                Debug.LogError(m_downloader.error);
            }

            m_iCurrentIndex = 0;
            m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_LOCAL;
        }
        else
        {
            uint iCrc = Crc32.CountCrc(m_downloader.bytes);

            if (iCrc == m_iAssetbundleCrc)
            {
				// The previous bundle is unloaded with its loaded objects before the new one is
				// kept, since the static field holds a single bundle.
				if(m_bundle)
				{
		            m_bundle.Unload(true);
		            m_bundle = null;
				}
                // Setting progress to 1 along with STATE_COMBINED makes GetProcess report
                // completion in the same frame that IsDownloadFinished turns true.
                m_bundle = m_downloader.assetBundle;
                m_DownloadState = DOWNLOAD_STATE.STATE_COMBINED;
                m_fProcess = 1;
            }
            else
            {
                m_iCurrentIndex = 0;
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_LOCAL;
            }
           
        }
    }


    /// <summary>
    /// Same steps as DownloadAssetbundleXml, but the URL uses the target APK version and APK name
    /// rather than the lobby version. No whole-file CRC is read, and the run then goes straight to
    /// STATE_DOWNLOAD_FROM_LOCAL.
    /// </summary>
    System.Collections.IEnumerator DownloadAPKXml()
    {
        int iRandNum = UnityEngine.Random.Range(100000, 999999);
        string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP() + ":" + GameConfig_IG.instance.GetAssetbundlePort();
        string sAssetbundleFolder = GameConfig_IG.instance.GetAssetbundleFolder();
        m_downloader = new WWW("http://" + sAssetbundleIP_Port + "/" + sAssetbundleFolder + "/" + m_sTargetAPKVersion + "/" + m_sAPKName + "/" + m_sAPKVersionXml + "?" + iRandNum.ToString());
        yield return m_downloader;

        if (m_downloader.error != null)
        {
            Debug.LogError(m_downloader.error);
            m_fixedDownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_XML;
        }
        else
        {
            byte[] decompressText = CLZF2.Decompress(m_downloader.bytes);
            string xmlString = IG_StringConvert.GetString(decompressText);

            xmlString = xmlString.Substring(xmlString.IndexOf("<IGGameConfig>"));
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlString);

            // The manifest node is named after the APK name with ".apk" stripped, as
            // StartAPKDownload stored it.
            XmlNode node = xmlDoc.SelectSingleNode("/IGGameConfig/" + m_sAPKName);

            XmlNodeList fileList = node.SelectNodes("SplitFile");
            m_iFileNumber = fileList.Count;
            m_sSplitFileNames = new string[m_iFileNumber];
            m_iSplitFileCrcs = new uint[m_iFileNumber];

            int j = 0;
            foreach (XmlNode subNode in fileList)
            {
                m_sSplitFileNames[j] = subNode.Attributes["file"].Value;
                m_iSplitFileCrcs[j] = System.UInt32.Parse(subNode.Attributes["crc"].Value);
                j++;
            }

            m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_LOCAL;
        }
    }

    /// <summary>
    /// Checks part m_iCurrentIndex in the APK's local folder. It sends the run to the web when the
    /// part is missing or fails its CRC, and marks the part done when the CRC matches.
    /// </summary>
    System.Collections.IEnumerator DownloadAPKFileFromLocal()
    {
        string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP() + ":" + GameConfig_IG.instance.GetAssetbundlePort();
        string sPath = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            sPath = Application.persistentDataPath + "/" + m_sDownloadFolder + "/" + m_sAPKName;
        }
        else
        {
            sPath = Application.dataPath + "/" + m_sDownloadFolder + "/" + m_sAPKName;
        }

        m_downloader = new WWW("file://" + sPath + "/" + m_sSplitFileNames[m_iCurrentIndex]);
        yield return m_downloader;

        if (m_downloader.error != null)
        {
            m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB;
        }
        else
        {


            uint iCrc = Crc32.CountCrc(m_downloader.bytes);

            if (iCrc == m_iSplitFileCrcs[m_iCurrentIndex])
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADED;
            }
            else
            {
                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB;
            }
        }
    }

    /// <summary>
    /// Fetches an APK part, writes it locally only if its CRC matches, and otherwise defers a retry
    /// of the same part to FixedUpdate. This URL has no random query string.
    /// </summary>
    System.Collections.IEnumerator DownloadAPKFileFromWeb()
    {
        string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP() + ":" + GameConfig_IG.instance.GetAssetbundlePort();
        string sAssetbundleFolder = GameConfig_IG.instance.GetAssetbundleFolder();
        m_downloader = new WWW("http://" + sAssetbundleIP_Port + "/" + sAssetbundleFolder + "/" + m_sTargetAPKVersion + "/" + m_sAPKName + "/" + m_sSplitFileNames[m_iCurrentIndex]);
        yield return m_downloader;

        if (m_downloader.error != null)
        {
            Debug.LogError(m_downloader.error);
            m_fixedDownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB;
        }
        else
        {
            uint iCrc = Crc32.CountCrc(m_downloader.bytes);

            if (iCrc == m_iSplitFileCrcs[m_iCurrentIndex])
            {
                string sPath = string.Empty;

                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    sPath = Application.persistentDataPath + "/" + m_sDownloadFolder + "/" + m_sAPKName;
                }
                else
                {
                    sPath = Application.dataPath + "/" + m_sDownloadFolder + "/" + m_sAPKName;
                }

                System.IO.Directory.CreateDirectory(sPath);
                using (Stream output = File.Create(sPath + "/" + m_sSplitFileNames[m_iCurrentIndex]))
                {

                    output.Write(m_downloader.bytes, 0, m_downloader.bytesDownloaded);
                }

                m_DownloadState = DOWNLOAD_STATE.STATE_DOWNLOADED;
            }
            else
            {
                m_fixedDownloadState = DOWNLOAD_STATE.STATE_DOWNLOAD_FROM_WEB;
            }
        }

    }

    /// <summary>
    /// Joins the APK parts the same way as the bundle parts: each part is capped at 512000 bytes,
    /// each chunk is reversed, and each part is deleted once read. No whole-file CRC check or info
    /// file follows.
    /// </summary>
    private void _CombineAPK()
    {
        string sPath = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            sPath = Application.persistentDataPath + "/" + m_sDownloadFolder + "/" + m_sAPKName;
        }
        else
        {
			sPath = Application.dataPath + "/" + m_sDownloadFolder + "/" + m_sAPKName;
        }

        // The joined APK goes to persistentDataPath on every platform, named from the product
        // name. Example: product "Game" gives "Game_Update.apk".
        string sCombineFileName = Application.persistentDataPath+"/"+m_sProductName+"_Update.apk";

        int iReadSize = 512000;

        using (Stream output = File.Create(sCombineFileName))
        {
            int iTotalRealSize = 0;
            for (int i = 0; i < m_iFileNumber; i++)
            {
                string sFileName = sPath + "/" + m_sSplitFileNames[i];
                using (Stream input = File.OpenRead(sFileName))
                {

                    byte[] chunkBuffer = new byte[512000];
                    int iResidentSize = iReadSize;
                    int iRead = 0;
                    // As in _CombineAssetbundle, each chunk is written with its byte order
                    // reversed, with at most 512000 bytes per part.
                    while (iResidentSize > 0 && (iRead = input.Read(chunkBuffer, 0, System.Math.Min(iResidentSize, 512000))) > 0)
                    {
                        byte[] reverseBuffer = new byte[512000];
                        for (int c = 0; c < iRead; c++)
                        {
                            reverseBuffer[c] = chunkBuffer[iRead-c-1];
                        }
                        output.Write(reverseBuffer, 0, iRead);
                        iResidentSize -= iRead;
                        iTotalRealSize += iRead;
                    }
                    input.Close();


                    // A part file is deleted once read, and a delete that throws IOException is
                    // ignored.
                    FileInfo f = new FileInfo(sFileName);
                    if (f.Exists)
                    {
                        try
                        {
                            f.Delete();
                        }
                        catch (IOException)
                        {
                        }
                    }

                }
            }
        }
    }
}
