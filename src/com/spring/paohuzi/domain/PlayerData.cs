/*
 * Holds the player's profile figures and fills them from server replies. parse sets each field
 * only when its parameter is present, so a partial reply updates just what it carries; callers
 * then call broadcast to redraw listeners. Several fields are read from parameters with other
 * names, e.g. Lost from Fail and Prestige from Score.
 */
using ALMETRA.Operations;
using com.spring.paohuzi.socket;

namespace com.spring.paohuzi.domain
{
	/// <summary>
	/// A player's figures; listeners redraw on broadcast().
	/// </summary>
	public class PlayerData : DataBase
	{
		public int UserId;
		public string NickName = string.Empty;
		/// <summary>
		/// A long; LobbyPanel requires at least 300 to enter a room.
		/// </summary>
		public long Gold;
		public byte Avatar;
		public int Sex;
		public int VIP;
		public int Grade;
		public int Win;
		public int Lost;
		public int Charm;
		public int Coupon;
		public int Diamond;
		public int Prestige;
		public int stageId;
		public int language;
		/// <summary>The running game's room; non-empty after a drop means go back into it.</summary>
		public string RoomId;

		/// <summary>
		/// Sets the figures present in data and leaves the others as they are.
		/// </summary>
		public void parse(PhotonData data)
		{
			// UserId is read from ActorNr, which matches the actor numbers RoomUi uses to look up
			// seat frames.
			if (data.has(ParameterCode.ActorNr)) UserId = data.getInt(ParameterCode.ActorNr);
			if (data.has(ParameterCode.NickName)) NickName = data.getString(ParameterCode.NickName);
			if (data.has(ParameterCode.Money)) Gold = data.getLong(ParameterCode.Money);
			if (data.has(ParameterCode.Avatar)) Avatar = data.getByte(ParameterCode.Avatar);
			if (data.has(ParameterCode.Sex)) Sex = data.getInt(ParameterCode.Sex);
			if (data.has(ParameterCode.Vip)) VIP = data.getInt(ParameterCode.Vip);
			if (data.has(ParameterCode.Grade)) Grade = data.getInt(ParameterCode.Grade);
			if (data.has(ParameterCode.Win)) Win = data.getInt(ParameterCode.Win);
			if (data.has(ParameterCode.Fail)) Lost = data.getInt(ParameterCode.Fail);
			if (data.has(ParameterCode.Smile)) Charm = data.getInt(ParameterCode.Smile);
			if (data.has(ParameterCode.Coupon)) Coupon = data.getInt(ParameterCode.Coupon);
			if (data.has(ParameterCode.Diamond)) Diamond = data.getInt(ParameterCode.Diamond);
			if (data.has(ParameterCode.Score)) Prestige = data.getInt(ParameterCode.Score);
			if (data.has(ParameterCode.Ranking)) stageId = data.getInt(ParameterCode.Ranking);
			// language is read from the Count parameter, and stageId above it from Ranking.
			if (data.has(ParameterCode.Count)) language = data.getInt(ParameterCode.Count);
			// RoomId is read from GameId; when GameId is absent, the previous room id stays in
			// place.
			if (data.has(ParameterCode.GameId)) RoomId = data.getString(ParameterCode.GameId);
		}
	}
}
