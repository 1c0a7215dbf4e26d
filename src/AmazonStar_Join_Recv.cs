/*
 * Decodes the game's server replies. Each Recv method reads a leading error code and stops on any
 * non-zero value. Otherwise it reads its payload objects into AmazonStar_GameData and then invokes
 * its callback if one is set. Replies carrying data call Check_iRatio with the theme setting's
 * m_iRatio, so Recv_JoinLobbyComplete must have succeeded before the others. On an error, stored
 * data stays as it was and no callback runs.
 */
using System.Reflection;
using UnityEngine;

public class AmazonStar_Join_Recv
{

    #region Instance
    /// <summary>
    /// Created when the type loads. Instance always returns this object.
    /// </summary>
    static AmazonStar_Join_Recv m_Instance = new AmazonStar_Join_Recv();
    public static AmazonStar_Join_Recv Instance
    {
        get { return m_Instance; }
    }
    #endregion Instance

    public delegate void dgCallback();
    public dgCallback dgRecv_JoinLobbyComplete;
    public dgCallback dgRecv_MainGameSpinAck;
    public dgCallback dgRecv_MainGameSpinSettleAck;
    public dgCallback dgRecv_FreeGame;
    public dgCallback dgRecv_FreeGameSettle;
    public dgCallback dgRecv_SunTemple;
    public dgCallback dgRecv_SunTempleSettle;

    public void Recv_JoinLobbyComplete(Bralefen.Common.Command data)
    {
        int iGameErrorCode = data.ReadInt32();
        if (iGameErrorCode != 0)
        {
            // Only this handler reports its error through LogError; the others use Log.
            Debug.LogError(MethodBase.GetCurrentMethod().Name + " Error!!!! : " + iGameErrorCode);
            return;
        }

        // The three objects are read in this order from one reply. The recover data takes its
        // ratio from the theme setting just read.
        AmazonStar_GameData.m_ThemeSetting = data.ReadObject<iG16_ThemeSetting>();
        AmazonStar_GameData.m_ThemeSetting.Check_iRatio();
        Debug.Log(AmazonStar_GameData.m_ThemeSetting.toString());

        AmazonStar_GameData.m_gameSetting = data.ReadObject<iG16_GameSetting>();
        Debug.Log(AmazonStar_GameData.m_gameSetting.toString());

        AmazonStar_GameData.m_recoverData = data.ReadObject<iG16_RecoverData>();
        AmazonStar_GameData.m_recoverData.Check_iRatio(AmazonStar_GameData.m_ThemeSetting.m_iRatio);
        Debug.Log(AmazonStar_GameData.m_recoverData.toString());

        // The send side is initialised only after a successful join reply, and before the callback
        // runs.
        AmazonStar_Join_Send.Instance.init();

        if (dgRecv_JoinLobbyComplete != null)
            dgRecv_JoinLobbyComplete.Invoke();
    }

    public void Recv_MainGameSpinAck(Bralefen.Common.Command data)
    {
        int iGameErrorCode = data.ReadInt32();
        if (iGameErrorCode != 0)
        {
            Debug.Log(MethodBase.GetCurrentMethod().Name + " Error!!!! : " + iGameErrorCode);
            return;
        }

        AmazonStar_GameData.m_MainGameSpin = data.ReadObject<iG16_MainGameSpin>();
        AmazonStar_GameData.m_MainGameSpin.Check_iRatio(AmazonStar_GameData.m_ThemeSetting.m_iRatio);
        Debug.Log(AmazonStar_GameData.m_MainGameSpin.toString());

        if (dgRecv_MainGameSpinAck != null)
            dgRecv_MainGameSpinAck.Invoke();
    }

    public void Recv_MainGameSpinSettleAck(Bralefen.Common.Command data)
    {
        // The settle replies carry nothing after the error code; they only confirm and invoke
        // their callback.
        int iGameErrorCode = data.ReadInt32();
        if (iGameErrorCode != 0)
        {
            Debug.Log(MethodBase.GetCurrentMethod().Name + " Error!!!! : " + iGameErrorCode);
            return;
        }

        Debug.Log(MethodBase.GetCurrentMethod().Name + " Done!!!!!!!");

        if (dgRecv_MainGameSpinSettleAck != null)
            dgRecv_MainGameSpinSettleAck.Invoke();
    }

    public void Recv_FreeGame(Bralefen.Common.Command data)
    {
        int iGameErrorCode = data.ReadInt32();
        if (iGameErrorCode != 0)
        {
            Debug.Log(MethodBase.GetCurrentMethod().Name + " Error!!!! : " + iGameErrorCode);
            return;
        }

        AmazonStar_GameData.m_FreeGame = data.ReadObject<iG16_FreeGame>();
        AmazonStar_GameData.m_FreeGame.Check_iRatio(AmazonStar_GameData.m_ThemeSetting.m_iRatio);
        Debug.Log(AmazonStar_GameData.m_FreeGame.toString());
        Debug.Log(MethodBase.GetCurrentMethod().Name + " Done!!!!!!!");

        if (dgRecv_FreeGame != null)
            dgRecv_FreeGame.Invoke();
    }

    public void Recv_FreeGameSettle(Bralefen.Common.Command data)
    {
        int iGameErrorCode = data.ReadInt32();
        if (iGameErrorCode != 0)
        {
            Debug.Log(MethodBase.GetCurrentMethod().Name + " Error!!!! : " + iGameErrorCode);
            return;
        }

        Debug.Log(MethodBase.GetCurrentMethod().Name + " Done!!!!!!!");

        if (dgRecv_FreeGameSettle != null)
            dgRecv_FreeGameSettle.Invoke();
    }

    public void Recv_SunTemple(Bralefen.Common.Command data)
    {
        int iGameErrorCode = data.ReadInt32();
        if (iGameErrorCode != 0)
        {
            Debug.Log(MethodBase.GetCurrentMethod().Name + " Error!!!! : " + iGameErrorCode);
            return;
        }

        // Replaces the shared sun temple object that AmazonStar_BounsManager.After_Recv_SunTemple
        // reads.
        AmazonStar_GameData.m_SunTemple = data.ReadObject<iG16_SunTemple>();
        AmazonStar_GameData.m_SunTemple.Check_iRatio(AmazonStar_GameData.m_ThemeSetting.m_iRatio);
        Debug.Log(AmazonStar_GameData.m_SunTemple.toString());
        Debug.Log(MethodBase.GetCurrentMethod().Name + " Done!!!!!!!");

        if (dgRecv_SunTemple != null)
            dgRecv_SunTemple.Invoke();
    }


    public void Recv_SunTempleSettle(Bralefen.Common.Command data)
    {
        int iGameErrorCode = data.ReadInt32();
        if (iGameErrorCode != 0)
        {
            Debug.Log(MethodBase.GetCurrentMethod().Name + " Error!!!! : " + iGameErrorCode);
            return;
        }

        Debug.Log(MethodBase.GetCurrentMethod().Name + " Done!!!!!!!");

        if (dgRecv_SunTempleSettle != null)
            dgRecv_SunTempleSettle.Invoke();
    }
}
