// Stand-in for the carrier billing SDK, which can't be had here. Pay keeps the order and answers unpaid:
// the success callback is not called. Only a test's own call sets m_bAnswerPaid.
public class SdkMgr
{
	public enum MbType { Mobile, Unicom, Telecom }

	public class SdkPay
	{
		public MbType m_enPayType = MbType.Mobile;
		public bool m_bAnswerPaid;
		public string m_strGoods;
		public int m_nIndex;
		public float m_fPrice;

		public MbType GetPayType()
		{
			return m_enPayType;
		}

		public void Pay( string goods, bool flag, int index, float price, CallBackEventHandler onSuccess, string extra )
		{
			m_strGoods = goods;
			m_nIndex = index;
			m_fPrice = price;
			if( m_bAnswerPaid )
				onSuccess();
		}
	}

	private static SdkMgr m_instance = new SdkMgr();

	public SdkPay Pay = new SdkPay();

	public static SdkMgr GetMgr()
	{
		return m_instance;
	}
}
