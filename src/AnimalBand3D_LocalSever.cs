using UnityEngine;
using lannelio.CSVDataFormat;
using igaming;
using We5CsvReader;
using Bralefen.Common;
using Bralefen.Core.Net.Tcp;
using Bralefen.Mgw.ServerClientInterface;
using lannelio;
using Bralefen.Mgw.Network.Client;

/// <summary>
/// 為了給 fuckgame 的js內連測試用, 在此要模擬server轉換端來進行這些動作
/// 用 any cpu
/// </summary>
public class AnimalBand3D_LocalSever
{
    private iG_cmdSender m_cmdSender;

    /// <summary>
    /// The sender is grabbed only while the static instance is still null, which is during the
    /// static field's own construction.
    /// </summary>
    public AnimalBand3D_LocalSever()
    {
        if (m_Instance == null)
        {
            m_cmdSender = iG_cmdSender.Instance;
        }
    }

    #region SINGLETON
    // 缺點：競態
    private static AnimalBand3D_LocalSever m_Instance = new AnimalBand3D_LocalSever();
    public static AnimalBand3D_LocalSever Instance
    {
        get { return m_Instance; }
    }
    
    #endregion

    #region Client->Server cmd
    /// <summary>
    /// Test hook that gets each outgoing client command and logs the known request types. It sends
    /// no reply.
    /// </summary>
    public void OnRecvClientCommand(Command cmd)
    {
        uint uiType = cmd.type;
        switch (uiType)
        {
            case (uint)CEnumType.MT.ANIMAL_U2G_JOIN_ROOM_REQ:
                _showLog("ANIMAL_U2G_JOIN_ROOM_REQ", false);
                break;
            case (uint)CEnumType.MT.ANIMAL_U2G_BET_REQ:
                _showLog("ANIMAL_U2G_BET_REQ", false);
                break;
            case (uint)CEnumType.MT.ANIMAL_U2G_GAME_DRAWING_ACK:
                _showLog("ANIMAL_U2G_GAME_DRAWING_ACK", false);
                break;
            case (uint)CEnumType.MT.ANIMAL_U2G_GAME_RESULTING_ACK:
                _showLog("ANIMAL_U2G_GAME_RESULTING_ACK", false);
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// bRes picks the marker: the filled diamond marks received commands and the hollow one marks
    /// sent commands.
    /// </summary>
    void _showLog(string msg, bool bRes = true)
    {
        if (bRes)
        {
            UnityEngine.Debug.LogWarning("◇ send " + msg);
        }
        else
        {
            UnityEngine.Debug.LogWarning("◆ recv " + msg);
        }
    }
}
