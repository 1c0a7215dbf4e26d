/*
 * Registers with the network client, or joins the local server when no network instance exists,
 * then waits for the join-lobby command (type 0). On arrival it stores the ack globally, seeds the
 * main and fever reel faces and the bet levels from it, and syncs money. It then picks the next
 * stage from the recover state: 0 goes to the main game, 2 to the fever round, and 3 to 5 to the
 * three bonus stages.
 */
using UnityEngine;
using Bralefen.Common;

namespace SeasonsGreetings
{
    public class LoginStage : BaseStage
    {
        const int STATE_NONE = 0;
        const int STATE_WAIT_JOINED_LOBBY_CMD = 1;
        const int STATE_LOGINED = 2;

        /// <summary>
        /// Only STATE_WAIT_JOINED_LOBBY_CMD lets OnCommand act, and Start sets it last.
        /// </summary>
        private int m_state;

        public LoginStage()
        {

        }

        public void Start()
        {
            m_state = STATE_NONE;
            // Without a network (local mode) the game joins its local server instead.
            if (ClientNetwork.IsInstanceExist())
                ClientNetwork.Instance.RegistGameClient(SGGameClient.Instance, 3205, "IG_SeasonsGreetings");
            else
                SGCmdSender.instance.JoinLocalServer();
            m_state = STATE_WAIT_JOINED_LOBBY_CMD;         
        }

        public void End()
        {
        }

        public void Update()
        {
        }

        public void OnCommand(Bralefen.Common.Command cmd)
        {
            if(m_state == STATE_WAIT_JOINED_LOBBY_CMD)
            {
                switch (cmd.type)
                {
                    case 0:
                            SGGameLog.Log("recv joined lobby cmd!");
                            var ack = new CMD_JoinLobbyComplete();
                            ack.Unserialize(cmd);
                            SGGameLog.Log(string.Format("-- recv joined lobby, data{0}", TraceLog.toStr(ack)));

                            SG_GameApp.instance.m_cmdJoinLobbyComplete = ack;

                            // The fever stage reads these reel faces when it recovers into state
                            // 2, and the main slot manager shows the recovered main face right
                            // away.
                            SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace = ack.m_recoverData.m_mainReelFace;
                            SG_GameApp.instance.m_cmdFeverSpinAck.m_feverReelFace = ack.m_recoverData.m_feverReelFace;
                            SG_GameApp.instance.mainGameStage.m_slotMgt.SetReelFace(Utility.ConvertArrayType<int>(ack.m_recoverData.m_mainReelFace.ToArray()));

                            SG_GameApp.instance.btnBarCtl.SetBetLevel(Utility.ConvertArrayType<int>(ack.m_themeInfo.m_betLevel.ToArray()));

                            SG_GameApp.instance.lockSyncMoney = false;
                            SG_GameApp.instance.SynncMoneyUI(true);
                            
                            // Recovery into a fever or bonus stage locks money sync again, right
                            // after the sync above. An unlisted state changes no stage but still
                            // marks loading as ready.
                            switch (ack.m_recoverData.m_recoverState)
                            {
                                case 0:
                                    SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.mainGameStage);
                                    break;
                                case 2:
                                    SG_GameApp.instance.lockSyncMoney = true;
                                    SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.feverGameStage);
                                    break;
                                case 3:
                                    SG_GameApp.instance.lockSyncMoney = true;
                                    SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.bonusXmasStage);
                                    break;
                                case 4:
                                    SG_GameApp.instance.lockSyncMoney = true;
                                    SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.bonusLionStage);
                                    break;
                                case 5:
                                    SG_GameApp.instance.lockSyncMoney = true;
                                    SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.bonusKitchenStage);
                                    break;
                            }
                            LoadingBar.SetGameReady();
                        break;
                    default:
                        break;
                }

            }
        }

    }

}
