/*
 * Offers a fixed purchase when the player lacks diamonds or stars. A caller activates the panel,
 * then passes the currency and shortfall through SetBuyTypeAndCount and can pass a callback
 * through SetBuyCallBack. Start reads those values to pick the pack and wire the buttons. Buying
 * requests payment through SdkMgr and closes the panel at once. OnBuySuccessDo, which is given to
 * Pay as its callback, credits the pack and refreshes MoneyPanel.
 */
using UnityEngine;

public class BuyResourcePanel : PanelBase
{
	private CallBackEventHandler m_funcCallBack;
	private DataManager.MoneyType m_enBuyType;
	private int m_nBuyCount;
	private int m_nNeedCount;

	void Start()
	{
		if( DataManager.MoneyType.diamond == m_enBuyType )
		{
			UISprite uiSprite = transform.Find( "Spr_bg/Spr_word" ).GetComponent<UISprite>();
			uiSprite.spriteName = "noEnough_diamond";

			UILabel labCount = transform.Find( "Spr_bg/Lab_tips0/Lab_tips1" ).GetComponent<UILabel>();
			UILabel labPrice = transform.Find( "Spr_bg/Lab_tips0/Lab_tips1/Lab_tips2" ).GetComponent<UILabel>();

			// Picks the pack from the shortfall: a need of 80 gets the 140-diamond pack, and a
			// need of 30 gets the 60-diamond pack.
			if( 60 <= m_nNeedCount )
			{
				m_nBuyCount = 140;
				labCount.text = string.Format( "{0}钻石", m_nBuyCount );
				labPrice.text = "(10)元";
			}
			else
			{
				m_nBuyCount = 60;
				labCount.text = string.Format( "{0}钻石", m_nBuyCount );
				labPrice.text = "(6)元";
			}
		}
		else
		{
			// Every non-diamond type gets 50000, but OnBuySuccessDo credits it only for star.
			m_nBuyCount = 50000;
		}

		UIButton btnBuy = transform.Find( "Spr_bg/Btn_buy" ).GetComponent<UIButton>();
		EventDelegate.Add( btnBuy.onClick, OnClickBuyBtn );

		UIButton btnClose = transform.Find( "Spr_bg/Btn_close" ).GetComponent<UIButton>();
		EventDelegate.Add( btnClose.onClick, ClosePanel );

	}

	void OnBuySuccessDo()
	{
		if( m_enBuyType == DataManager.MoneyType.diamond )
		{
			DataManager.instance.dataAI.diamond += m_nBuyCount;
			
		}
		else if( m_enBuyType == DataManager.MoneyType.star )
		{
			DataManager.instance.dataAI.star += m_nBuyCount;
		}
		MoneyPanel.UpdateCurrentShow();

		if( m_funcCallBack != null )
		{
			m_funcCallBack();
			// Cleared after one call, so a repeated success notice cannot run the caller's
			// callback twice.
			m_funcCallBack = null;
		}

	}

	void OnClickBuyBtn()
	{
		if (m_enBuyType == DataManager.MoneyType.diamond)
		{
			// A count of 140 takes the 10.0 price branch and 60 takes the 6.0 one, matching the
			// labels set in Start.
			if (m_nBuyCount > 60)
			{
				if (SdkMgr.GetMgr().Pay.GetPayType() == SdkMgr.MbType.Telecom)
				{
					SdkMgr.GetMgr().Pay.Pay("diamond", false, 1, 10.0f, OnBuySuccessDo, string.Empty);
				}
				else
				{
					SdkMgr.GetMgr().Pay.Pay("diamond", false, 2, 10.0f, OnBuySuccessDo, string.Empty);
				}
			}
			else
			{
				if (SdkMgr.GetMgr().Pay.GetPayType() == SdkMgr.MbType.Telecom)
				{
					SdkMgr.GetMgr().Pay.Pay("diamond", false, 0, 6.0f, OnBuySuccessDo, string.Empty);
				}
				else
				{
					SdkMgr.GetMgr().Pay.Pay("diamond", false, 1, 6.0f, OnBuySuccessDo, string.Empty);
				}
			}


		}
		else
		{
			if (SdkMgr.GetMgr().Pay.GetPayType() == SdkMgr.MbType.Telecom)
			{
				SdkMgr.GetMgr().Pay.Pay("star", false, 1, 6.0f, OnBuySuccessDo, string.Empty);
			}else{
				SdkMgr.GetMgr().Pay.Pay("star", false, 2, 6.0f, OnBuySuccessDo, string.Empty);
			}
			
		}

        ClosePanel();
	}

	public void SetBuyTypeAndCount( DataManager.MoneyType en_type, int n_count )
	{
		m_enBuyType = en_type;
		m_nNeedCount = n_count;
	}

	public void SetBuyCallBack( CallBackEventHandler func_callBack )
	{
		m_funcCallBack = func_callBack;
	}

	void ClosePanel()
	{
		UIManager.getInstance().activePanel ("BuyResourcePanel", false, false, false, false);
	}
}
