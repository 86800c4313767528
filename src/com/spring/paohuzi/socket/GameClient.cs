using System.Collections;
using ALMETRA.Operations;

namespace com.spring.paohuzi.socket
{
    /// <summary>
    /// Room and task requests, one operation each (the name says which).
    /// </summary>
    public class GameClient
    {
        public static void JoinRoom()
        {
            PhotonClient.send(OperationCode.Join);
        }

        public static void LeaveRoom()
        {
            PhotonClient.send(OperationCode.Leave);
        }

        public static void PutCard(byte id)
        {
            PhotonClient.send(OperationCode.PutCard, ParameterCode.ItemId, id);
        }

        /// <summary>action is the eGameAction; ids the cards it uses, or null for none.</summary>
        public static void ConfirmActoin(byte action, ArrayList ids)
        {
            if (ids == null)
            {
                PhotonClient.send(OperationCode.ConfirmActoin, ParameterCode.GameAction, action);
            }
            else
            {
                PhotonClient.send(OperationCode.ConfirmActoin, ParameterCode.GameAction, action, ParameterCode.Cards, ids);
            }
        }

        public static void CancelAction(byte code)
        {
            PhotonClient.send(OperationCode.CancelAction, ParameterCode.ItemId, code);
        }

        public static void CancelUseAI()
        {
            PhotonClient.send(OperationCode.CancelUseAI);
        }

        /// <summary>Asks for the running game after a reconnect (RoomPanelOL's getCurrentGame).</summary>
        public static void Reconnect()
        {
            PhotonClient.send(OperationCode.GetCurrentGame);
        }

        public static void GetQuest()
        {
            PhotonClient.send(OperationCode.GetQuest);
        }

        /// <summary>Claims the reward of task id.</summary>
        public static void GetQuest(int id)
        {
            PhotonClient.send(OperationCode.GetQuest, ParameterCode.QuestId, id);
        }

        /// <summary>Type 0 the daily login reward, 1 the room's chest.</summary>
        public static void GetReward(byte type)
        {
            PhotonClient.send(OperationCode.GetReward, ParameterCode.Type, type);
        }

        public static void FindReward()
        {
            PhotonClient.send(OperationCode.FindReward);
        }

        public static void RaiseChatText(string text)
        {
            PhotonClient.send(OperationCode.RaiseEvent, ParameterCode.Data, new Hashtable() { { (byte)ParameterCode.Age, text } });
        }

        public static void RaiseChatFace(int id)
        {
            PhotonClient.send(OperationCode.RaiseEvent, ParameterCode.Data, new Hashtable() { { (byte)ParameterCode.Type, id } });
        }
    }
}
