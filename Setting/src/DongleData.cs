/*
 * Shared record of the dongle's ID, address and firmware version bytes, and of its paired pen IDs.
 */
using System;

namespace Setting 
{
	public class DongleData {
		public uint DongleID = 0xFFFFFFFF;// 子機固有ID
		public byte[] MacAddress = new byte[8];// ペン固有アドレス
		public byte[] Version = new byte[4];// ファームウェアバージョン
		public uint m_dwPairNum;// ペン個数
		public uint[] m_dwPairID;// ペン固有ID
	}
}
