using System.Collections.Generic;

public class DataManager
{
	public enum MoneyType { diamond, star, RMB, cart }

	public class HeartData
	{
		public int m_nHeartCount;

		public int GetHeartCount()
		{
			return m_nHeartCount;
		}
	}

	// The player's data.
	public class DataAI
	{
		public int diamond;
		public int star;
		public int cart;
		public bool m_bIsInfiniteResource;
		public HeartData m_heartData = new HeartData();
	}

	public static DataManager instance = new DataManager();

	public DataAI dataAI = new DataAI();
	public List<bool> m_listTaskFinished = new List<bool>();
	public List<bool> m_listAchieveFinished = new List<bool>();

	// A negative n spends; a count never falls below 0. RMB is paid through the billing SDK and kept by no count.
	public bool upDataMoney( MoneyType type, int n )
	{
		if( dataAI.m_bIsInfiniteResource || MoneyType.RMB == type )
		{
			return true;
		}
		ref int nCount = ref ( MoneyType.diamond == type ? ref dataAI.diamond : ref ( MoneyType.star == type ? ref dataAI.star : ref dataAI.cart ) );
		if( nCount + n < 0 )
		{
			return false;
		}
		nCount += n;
		return true;
	}

	public int GetFinishedTask()
	{
		return m_listTaskFinished.FindAll( b => b ).Count;
	}

	public int GetFinishedAchieve()
	{
		return m_listAchieveFinished.FindAll( b => b ).Count;
	}
}
