/*
 * Acts as a static front for client requests. Each method makes one PhotonClient.send call: an
 * OperationCode followed by alternating ParameterCode keys and values. Login sends a token as the
 * password, together with the public IP text and the device identifier and model. Every profile
 * edit goes through SetUser, and all except the area edit tag it with a Code byte. Shop, order and
 * receipt calls map their arguments straight onto keys. The only state involved is the two static
 * strings and the logout flag set on Game.game.
 */
using System;

using System.Collections;
using System.Net;
using ALMETRA.Operations;
using garnotix.units;
using TestIP;
using UnityEngine;

namespace com.spring.paohuzi.socket
{
	public class UserClient
	{
        /// <summary>
        /// The parameterless login overload reads this field. It stays null until something assigns
        /// it, and in that case null is sent as the password.
        /// </summary>
        public static string token;

		public UserClient ()
		{
		}

        public static string deviceToken = string.Empty;
		public static void  sendToken(Hashtable hashToken)
		{
			// The table travels as one Properties value, so the caller must fill it before this
			// call.
			PhotonClient.send( OperationCode.SetProperties,ParameterCode.Properties,hashToken);		
		}
        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="token"></param>
        public static void login(string token)
        {

            IPAddress ipAddress = IPAddressReader.GePublicIpAddress();
            // The token parameter, not the static field of the same name, goes out under Password.
            // The values 6 and 4 are sent unchanged on every login.
            PhotonClient.send(OperationCode.Login,
                            ParameterCode.Password, token,
                            ParameterCode.ItemId, 6,
                            ParameterCode.ItemId2, 4,
                            ParameterCode.Ip,ipAddress!=null?ipAddress.ToString():"127.0.0.1",
                            ParameterCode.IMEI, SystemInfo.deviceUniqueIdentifier,
                            ParameterCode.Name, SystemInfo.deviceModel
                            );
        }
        public static void loginOut()
        {
            // The flag is raised before LogOut is sent and is not cleared by this method.
            Game.game.isLogout = true;
            PhotonClient.send(OperationCode.LogOut);
        }
        public static void checkNickName(String nickName)
        {
        }
        public static void randomNickName()
        {
        }

        public static void eidtNickName(String nickName,int sex)
		{
			// Sub-command 0x04 goes with nickname, sex, avatar and area sent together.
			byte code=0x04;
			// Avatar reuses the sex number as text, so sex 1 gives "1", and Area is always "0".
			PhotonClient.send( OperationCode.SetUser,ParameterCode.Code,code,ParameterCode.NickName,nickName,ParameterCode.Sex,sex,
				ParameterCode.Avatar,sex+string.Empty,ParameterCode.Area,"0"
			                  );
		}

		public static void eidAvatar(byte avatarId)
		{
			LogManager.info("修改头像:",avatarId);
			// Sub-command 0x00 goes with the avatar id sent as text, so avatar 12 becomes "12".
			byte code=0x00;
			PhotonClient.send( OperationCode.SetUser,ParameterCode.Code,code,ParameterCode.Avatar,avatarId+string.Empty);
		}
        
		public static void eidtArea(String area)
		{
			// Unlike the other SetUser calls, this one sends no Code byte with the area.
			PhotonClient.send( OperationCode.SetUser,ParameterCode.Area,area);
        }
		public static void eidLanguge(int languge)
		{
			byte Code= 0x05;
			// Sub-command 0x05. The language number travels under the Count key.
			PhotonClient.send( OperationCode.SetUser,ParameterCode.Code,Code,ParameterCode.Count,languge);
        }
        public static void eidSex(int sex)
        {
			byte Code= 0x02;
			// Sub-command 0x02, with sex sent as an int rather than as text.
			PhotonClient.send( OperationCode.SetUser,ParameterCode.Code,Code,ParameterCode.Sex,sex);
        }

        public static void joinMatch(byte type)
        {
        }
        /// <summary>
        /// 获取商品
        /// </summary>
        public static void getProduct()
        {
        }
        /// <summary>
        /// 获取房间列表
        /// </summary>
        public static void getListRoom()
        {
        }
        /// <summary>
        /// 获取排行
        /// </summary>
        public static void getListRank(byte code, byte amount, byte count)
        {
        }
        /// <summary>
        /// 频道聊天
        /// </summary>
        /// <param name="data"></param>
        public static void chat(String data)
        {

		}
		public static void buyAvatar(int code)
		{
		}
		public static void getPackage()
		{
		}
		/// <summary>
		/// 创建购买订单 iOS
		/// </summary>
		/// <param name="payId"></param>
		/// <param name="productId"></param>
		public static void createOrder(int payId,int productId)
		{
			// Both ids go out as ints, under PayId and ProductId.
			PhotonClient.send(OperationCode.CreateOrder,ParameterCode.PayId,payId,ParameterCode.ProductId,productId);
		}
        /// <summary>
        /// 验证收据 iOS
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="receiptData"></param>
        public static void verifyReceipt(string productId,byte[] receiptData)
		{
			// The product id string goes under ItemId and the raw receipt bytes under Data.
			PhotonClient.send(OperationCode.VerifyReceipt,ParameterCode.ItemId,productId,ParameterCode.Data,receiptData);
		}
		/// <summary>
		/// 通知后台已购买付款
		/// </summary>
		/// <param name="payId"></param>
		/// <param name="productId"></param>
		/// <param name="orderId"></param>
		public static void notifyOrder(int payId,int productId,string orderId)
		{
			PhotonClient.send(OperationCode.NotifyOrder,ParameterCode.PayId,payId,ParameterCode.ProductId,productId,ParameterCode.OrderId,orderId);
		}

		/// <summary>
		/// 登录
		/// </summary>
		public static void login()
		{
			// This passes the static token field, so that field must be set before this overload
			// is used.
			login(token);
		}

		/// <summary>
		/// 获取商店
		/// </summary>
		public static void GetShop()
		{
            PhotonClient.send(OperationCode.GetShop);
		}
		/// <summary>
		/// 购买商品
		/// </summary>
		/// <param name="shopid"></param>
		public static void BuyShop(int shopid)
		{
			PhotonClient.send(OperationCode.BuyShop,ParameterCode.ShopId,shopid);
		}

		/// <summary>
		/// 查询背包
		/// </summary>
		public static void GetItems()
		{
			PhotonClient.send(OperationCode.GetItems);
		}

		/// <summary>
		/// 发送邮件
		/// </summary>
		/// <param name="text"></param>
		/// <param name="data"></param>
		public static void SendMail(string text, string data)
		{
			// Here Data carries a string, unlike the byte array that verifyReceipt sends.
			PhotonClient.send(OperationCode.SendMail,ParameterCode.Text,text,ParameterCode.Data,data);
		}


		/// <summary>
		/// 请求昵称
		/// </summary>
		public static void GetNickName()
		{
			// Sent with no parameters, like GetShop and GetItems.
			PhotonClient.send(OperationCode.GetNickName);
		}
	}
}
