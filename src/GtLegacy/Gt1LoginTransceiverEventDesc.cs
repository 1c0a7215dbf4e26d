/*
 * Holds the values passed with a game one login transceiver event: username, password, a check
 * key, central server status and a permit message.
 */
namespace GtLegacy
{
	using System;
	using GtLegacy.Protocols;

	/// <summary>
	/// 用來傳遞遊戲一登入收發器事件的資料。
	/// </summary>
	public class Gt1LoginTransceiverEventDesc
	{
		/// <summary>
		/// Both strings start empty and centralStatus starts as a new instance, so a default object
		/// has no null members.
		/// </summary>
		public Gt1LoginTransceiverEventDesc()
		{
			username = String.Empty;
			password = String.Empty;
			checkKey = 0;
			centralStatus = new CentralServerStatus();
			permitMessage = String.Empty;
		}

		public string username { get; set; }
		public string password { get; set; }
		public uint checkKey { get; set; }
		public CentralServerStatus centralStatus { get; set; }
		public string permitMessage { get; set; }
	}
}
