/*
 * Runs the currency bar that several panels carry as a child, showing star, diamond and heart
 * counts from DataManager.instance.dataAI and routing its buttons to other panels. Awake caches
 * the labels and sets the static instance. Start wires only the buttons that are present and
 * active, then hides pieces according to the parent panel's name. Navigation reads and writes the
 * static CharacterListPanel.accessName and beforeAccessName, which hold the current panel and the
 * one Back returns to. updateUIMoney applies a change through DataManager and opens
 * BuyResourcePanel when it is refused, and every label refresh is mirrored to the copy under
 * CharacterListPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoneyPanel : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and again in OnEnable, so it points at the most recently enabled bar;
	/// UpdateCurrentShow refreshes only that one.
	/// </summary>
	public static MoneyPanel instance;

    // Money
	private UILabel m_labDiamond;
    private UILabel m_labStar;
    private UILabel m_labHeart;
	private UILabel m_labQuestNum;

	private UIButton m_btnRank;
	private UIButton m_btnBack;
	private UIButton m_btnBuyStar;
	private UIButton m_btnBuyDiamond;
	private UIButton m_btnQuest;
	private UIButton m_btnShop;
	private UIButton m_btnSetting;
    private UIButton m_btnBuyHeart;
	/// <summary>
	/// Stays true until the first OnEnable refresh has run; after that, negative changes in
	/// updateUIMoney play the pay sound.
	/// </summary>
	private bool m_bIsFirstStart = true;	// 用于处理coin变动时不能使用音效

    /// <summary>
    /// Result of the latest updateUIMoney call, which returns it.
    /// </summary>
    private bool deductMoney ; 

	void Awake ()
	{
		instance = this;

		// Money
		m_labDiamond = GameObject.Find ("MoneyDiamond").GetComponent<UILabel>();
		m_labStar = GameObject.Find ("MoneyStar").GetComponent<UILabel>();

		m_btnBuyStar = transform.Find ("TopLeftSprite1/Button1").GetComponent<UIButton>();
		m_btnBuyDiamond = transform.Find ("TopLeftSprite2/Button2").GetComponent<UIButton>();
        m_btnBuyHeart = transform.Find("TopLeftSprite0/Button0").GetComponent<UIButton>();
		m_btnQuest = transform.FindChild ("Sprite/QuestButton").GetComponent<UIButton>();
		m_btnSetting = transform.FindChild("Sprite/SettingButton").GetComponent<UIButton>();
		m_labQuestNum = m_btnQuest.transform.FindChild("Sprite/TaskNum").GetComponent<UILabel>();
        m_labHeart = m_btnBuyHeart.transform.parent.Find("MoneyEnergy").GetComponent<UILabel>();
	}

	void Start()
	{
		// Money

        EventDelegate.Add(m_btnBuyStar.onClick, onStarBtnEvent);
		EventDelegate.Add(m_btnBuyDiamond.onClick, onDiamondBtnEvent);
		EventDelegate.Add(m_btnBuyHeart.onClick, onHeartBtnEvent);

		Transform tRoot = transform;
		Transform t = tRoot.FindChild ("Btn_Back");
        // Optional buttons get a handler only if they exist and are active when Start runs; a
        // button activated later stays unwired.
        if (null != t && t.gameObject.activeInHierarchy )
        {
            m_btnBack = t.GetComponent<UIButton>();
            EventDelegate.Add(m_btnBack.onClick, onBackBtnCallBack);
        }

		t = tRoot.FindChild ("Sprite/RankButton");
        if (null != t && t.gameObject.activeInHierarchy )
        {
            m_btnRank = t.GetComponent<UIButton>();
            EventDelegate.Add(m_btnRank.onClick, onRankBtnCallBack);
        }

		t = tRoot.FindChild ("Sprite/QuestButton");
		if (null != t && t.gameObject.activeInHierarchy )
		{
			m_btnQuest = t.GetComponent<UIButton>();
			EventDelegate.Add(m_btnQuest.onClick, QuestBtnEvent);
		}

		t = tRoot.FindChild ("Sprite/ShopButton");
		if (null != t  && t.gameObject.activeInHierarchy )
		{
			m_btnShop = t.GetComponent<UIButton>();
			EventDelegate.Add(m_btnShop.onClick, ShopBtnEvent);
		}

		t = tRoot.Find ("Sprite/BoxButton");
		if (null != t  && t.gameObject.activeInHierarchy )
		{
			UIButton btn = t.GetComponent<UIButton>();
			EventDelegate.Add(btn.onClick, BoxBtnEvent);
		}

		EventDelegate.Add(m_btnSetting.onClick, SettingBtnEvent);
        NotYetPanelAction notYetAction = m_btnSetting.gameObject.GetComponent<NotYetPanelAction>();
        if (notYetAction)
        {
            UnityEngine.Object.Destroy(notYetAction);
        }

		HideUselessPieces ();

        OnUpdateWuXian();
	}

    public void OnUpdateWuXian()
    {
        // Only switches to the WuXian labels; when the flag is false nothing here changes, so a
        // bar that was already switched stays switched.
        if ( DataManager.instance.dataAI.m_bIsInfiniteResource )
        {
            UILabel labStar = transform.Find("TopLeftSprite1/MoneyStar").GetComponent<UILabel>();
            labStar.gameObject.SetActive(false);
            UILabel labStarWuXian = transform.Find("TopLeftSprite1/MoneyWuXian").GetComponent<UILabel>();
            labStarWuXian.gameObject.SetActive(true);
            UILabel labDiamond = transform.Find("TopLeftSprite2/MoneyDiamond").GetComponent<UILabel>();
            labDiamond.gameObject.SetActive(false);
            UILabel labDiaWuXian = transform.Find("TopLeftSprite2/MoneyDiamondWuXian").GetComponent<UILabel>();
            labDiaWuXian.gameObject.SetActive(true);
            UILabel labHeart = transform.Find("TopLeftSprite0/MoneyEnergy").GetComponent<UILabel>();
            labHeart.gameObject.SetActive(false);
            UILabel labHeartWuXian = transform.Find("TopLeftSprite0/EnergyWuXian").GetComponent<UILabel>();
            labHeartWuXian.gameObject.SetActive(true);
        }

        // A bar on any other panel forwards the update to the bar under CharacterListPanel. That
        // copy's parent is CharacterListPanel, so the forwarding stops there.
        // CharacterListPanel.instance must exist.
        if (transform.parent.name != "CharacterListPanel")
        {
            Transform parent = CharacterListPanel.instance.transform.Find("MoneyPanel");
            if (parent != null)
            {
                MoneyPanel moneypanel=parent.GetComponent<MoneyPanel>();
                moneypanel.OnUpdateWuXian();
            }
        }
    }

	void HideUselessPieces()
	{
		bool bBack = false;
		bool bShop = false;
		bool bRank = false;

		// Under CharacterListPanel the back button is hidden, and under the six panels listed
		// after it the Sprite button bar is hidden; any other parent keeps everything.
		switch( transform.parent.name )
		{
		case "CharacterListPanel":
            bBack = true;
			break;
		case "RankListPanel":
			bRank = true;
			break;
		case "MainMissionPanel":
			bRank = true;
			break;
		case "TaskPanel":
			bRank = true;
			break;
		case "AchievementPanel":
			bRank = true;
			break;
		case "PetPanel":
			bRank = true;
			break;
		case "MapListPanel":
			bRank = true;
			break;
		}

		if( bBack )
		{
			transform.FindChild("Btn_Back").gameObject.SetActive(false);
		}

		if( bShop )
		{
			transform.FindChild("TopLeftSprite1").gameObject.SetActive(false);
			transform.FindChild("TopLeftSprite2").gameObject.SetActive(false);
		}

		if( bRank )
		{
			transform.FindChild("Sprite").gameObject.SetActive(false);
		}
	}


    /// <summary>
    /// Deactivates the panel named by accessName before another opens, and records where Back
    /// should return. PetPanel and MainMissionPanel are remembered, the shop, rank and task panels
    /// keep the earlier value, and anything else resets it to CharacterListPanel.
    /// </summary>
    void disActiveUselessPanel()
    {
		if(CharacterListPanel.accessName.Equals("PetPanel")){
			CharacterListPanel.beforeAccessName = "PetPanel";
			UIManager.getInstance().activePanel(CharacterListPanel.accessName,false,false,true,true);
		}else if(CharacterListPanel.accessName.Equals("MainMissionPanel")){
			CharacterListPanel.beforeAccessName = "MainMissionPanel";
			UIManager.getInstance().activePanel(CharacterListPanel.accessName,false,false,true,true);
		}else{
			if (CharacterListPanel.accessName.Equals("ShopMarkPanel")
			    || CharacterListPanel.accessName.Equals("RankListPanel")
			    || CharacterListPanel.accessName.Equals("TaskPanel"))
			{
			} else {
				CharacterListPanel.beforeAccessName = "CharacterListPanel";
			}
			UIManager.getInstance().activePanel(CharacterListPanel.accessName,false,false,false,false);
		}
    }

    void onStarBtnEvent()
    {
		
        // The shop is activated only if it is not already current; either way
        // ShopMarkPanel.instance must exist to switch tabs.
        if (CharacterListPanel.accessName != "ShopMarkPanel")
		{
            UIManager.getInstance().activePanel("ShopMarkPanel",true,false,false,false);
        }
        ShopMarkPanel.instance.starBtnOn();
    }

	public void OnToolBtnEvent()
	{
		if (CharacterListPanel.accessName != "ShopMarkPanel")
		{
			UIManager.getInstance().activePanel("ShopMarkPanel",true,false,false,false);
		}
		ShopMarkPanel.instance.itemBtnOn();
	}

    void onDiamondBtnEvent()
    {
        if (CharacterListPanel.accessName != "ShopMarkPanel")
		{
            UIManager.getInstance().activePanel("ShopMarkPanel",true,false,false,false);
        }
        ShopMarkPanel.instance.diamondBtnOn();
    }

    void onHeartBtnEvent()
    {
        // The heart button opens the shop on the item tab, the same as the tool button.
        OnToolBtnEvent();
    }

    void onBackBtnCallBack()
    {
		// Closes the current panel, then reopens the one recorded in beforeAccessName, falling
		// back to CharacterListPanel for any other value.
		UIManager.getInstance ().activePanel (CharacterListPanel.accessName, false, true, false, false);
        string acstring = "CharacterListPanel";
        if (CharacterListPanel.beforeAccessName.Equals("PetPanel"))
        {
            acstring = "PetPanel";
        }
        else if (CharacterListPanel.beforeAccessName.Equals("MainMissionPanel"))
        {
            acstring = "MainMissionPanel";
        }
        // Decided before accessName is overwritten below: going from MainMissionPanel back to
        // CharacterListPanel picks a random character after the list is shown.
        bool bRand = false;
        if( acstring == "CharacterListPanel" && CharacterListPanel.accessName == "MainMissionPanel" )
        {
            bRand = true;
        }

		UIManager.getInstance ().activePanel (acstring, true, true, false, false);
        CharacterListPanel.accessName = acstring;
        // Both names are reset, so the next Back falls through to CharacterListPanel.
        CharacterListPanel.beforeAccessName = "CharacterListPanel";

        if( bRand )
        {
            CharacterListPanel.instance.OnRandOneCharacter();
        }

        //播放点击声音
        Sound.getInstance().Play("voice_click", 1, false);
    }

    void onRankBtnCallBack()
    {
        // Repeated presses while the rank list is current only play the click sound.
        if (CharacterListPanel.accessName != "RankListPanel")
        {
            disActiveUselessPanel();
            UIManager.getInstance().activePanel("RankListPanel",true,false,false,false);
            CharacterListPanel.accessName = "RankListPanel";
        }
        //播放点击声音
        Sound.getInstance().Play("voice_click", 1, false);
    }

	void QuestBtnEvent()
	{
		// Uses the same guard and order as the rank button: close the current panel, open
		// TaskPanel, then record it.
		if (CharacterListPanel.accessName != "TaskPanel")
		{
			disActiveUselessPanel();
			UIManager.getInstance().activePanel("TaskPanel",true,false,false,false);
			CharacterListPanel.accessName = "TaskPanel";
		}
		//播放点击声音
		Sound.getInstance().Play("voice_click", 1, false);
	}

	public void BoxBtnEvent()
	{
		UIManager.getInstance().activePanel ("LuckDrawPanel", true, false, false, false);
	}

	public void ShopBtnEvent()
	{
		// Unlike the currency buttons, this selects the item tab only when the shop is newly
		// opened, and it does not update accessName.
		if (CharacterListPanel.accessName != "ShopMarkPanel")
		{
			UIManager.getInstance().activePanel("ShopMarkPanel",true,false,false,false);

			ShopMarkPanel.instance.itemBtnOn();

		}
        //播放点击声音
        Sound.getInstance().Play("voice_click", 1, false);
	}

	public void SettingBtnEvent()
	{
		if (CharacterListPanel.accessName != "SettingPanel")
		{
			UIManager.getInstance().activePanel("SettingPanel",true,false,false,false);
		}
        //播放点击声音
        Sound.getInstance().Play("voice_click", 1, false);
	}

	void OnEnable()
	{
		UIManager.getInstance ().activeHeartPanel (true);

		// A zero diamond change routes through updateUIMoney to refresh the labels; with an amount
		// of 0, neither the pay sound nor the gain effect can start.
		updateUIMoney (DataManager.MoneyType.diamond, 0);

		m_bIsFirstStart = false;
		
		MoneyPanel.instance = this;

		StartCoroutine("updateNeedShow");
	}

	public static void UpdateCurrentShow()
	{
		// Does nothing when no bar has been created yet; BuyResourcePanel calls this after
		// crediting a purchase.
		if( instance )
		{
			instance.ShowStarLabel ();
			instance.ShowDiamondLabel ();
			instance.ShowEnergyLabel ();
		}
	}

	IEnumerator updateNeedShow()
	{
		yield return 0;
		yield return 0;
		
		UpdateQuestShow();
	}

	public void ShowStarLabel()
	{
		m_labStar.text = DataManager.instance.dataAI.star.ToString("n0");
	}

    public void ShowDiamondLabel()
    {
        m_labDiamond.text = DataManager.instance.dataAI.diamond.ToString("n0");
    }

    public void ShowEnergyLabel()
    {
        m_labHeart.text = DataManager.instance.dataAI.m_heartData.GetHeartCount().ToString("n0");
    }

	public void UpdateQuestShow ()
	{
		if (null == m_labQuestNum) 
		{
			return;
		}

        // The badge count is finished achievements plus finished tasks, so 2 and 1 show 3. At 0
        // the label's parent is hidden and its text is left unchanged.
        int nAchieNum = DataManager.instance.GetFinishedAchieve();
		int nTaskNum = DataManager.instance.GetFinishedTask ();
        int n_num = nAchieNum + nTaskNum;
		bool b_isShowTip=false ;
		if (n_num > 0) 
		{
			b_isShowTip=true ;
			m_labQuestNum.text = n_num.ToString ();
		}

        GameObject go = m_labQuestNum.transform.parent.gameObject;
        if (go.activeSelf != b_isShowTip) 
        {
            go.SetActive(b_isShowTip);
        }
	}

	IEnumerator showGetMoneyEffect(string targetPath)
	{
		Transform target = transform.Find(targetPath);

		string eName = "Effects-goumai";
		string path = "prefab/" + eName;

		// Nothing is shown if the prefab fails to load. A pooled copy is reused before a new one
		// is instantiated, and it goes back to the pool under its name after two seconds.
		if (ResourceHelper.Load(path,"prefab") != null)
		{
			GameObject effectA = ObjectPool.GetInstance().Get(eName);
			if(effectA == null){
				effectA = Instantiate(ResourceHelper.Load(path, "prefab")) as GameObject;
			}
			
			effectA.transform.localPosition = target.position;
			effectA.transform.localScale = Vector3.one;
			effectA.name = eName;

            yield return new WaitForSeconds(2f);

			ObjectPool.GetInstance().Add(effectA.name,effectA);
		}
	}

	public bool updateUIMoney (DataManager.MoneyType moneyType, float money)
	{
		// The amount is cast to int, so -2.7 is passed as -2; DataManager.upDataMoney decides
		// whether the change succeeds or is refused.
		if (DataManager.instance.upDataMoney (moneyType, (int) money)) 
		{
			ShowStarLabel ();
			ShowDiamondLabel ();
            ShowEnergyLabel();

			// Negative amounts play the pay sound once the first OnEnable refresh is done;
			// positive star or diamond amounts play the gain effect on their icon.
			if (!m_bIsFirstStart && money < 0)
			{
				Sound.getInstance().Play("voice_pay", 1, false);
			}

			switch (moneyType)
			{
			case DataManager.MoneyType.star:
				if (money > 0)
				{
					StartCoroutine(showGetMoneyEffect("TopLeftSprite1"));
				}
				break;
			case DataManager.MoneyType.diamond:
				if (money > 0)
				{
					StartCoroutine(showGetMoneyEffect("TopLeftSprite2"));
				}
				break;
			case DataManager.MoneyType.RMB:
				
				break;
			}
			
			deductMoney = true;
		} 
		else 
		{
            // A refused change of any type except cart opens the purchase offer with the shortfall
            // made positive: -80 becomes a need of 80, which BuyResourcePanel answers with the
            // 140-diamond pack.
            if (moneyType != DataManager.MoneyType.cart)
            {
                UIManager.getInstance().activePanel ("BuyResourcePanel", true, false, false, false);
                GameObject PaymentPanelUI = UIManager.getInstance ().GetUIByName ("BuyResourcePanel");
                BuyResourcePanel bPanel = PaymentPanelUI.GetComponent<BuyResourcePanel> ();
                bPanel.SetBuyTypeAndCount( moneyType, (int)money * -1 );
            } 
				deductMoney = false;
        }

		// Whatever the outcome, the bar under CharacterListPanel is refreshed too, so it stays in
		// step when this bar belongs to another panel; CharacterListPanel.instance must exist.
		Transform parent = CharacterListPanel.instance.transform.Find ("MoneyPanel");
		if (parent != null) 
		{
			MoneyPanel moneypanel=parent.GetComponent<MoneyPanel>();
			moneypanel.ShowStarLabel ();
			moneypanel.ShowDiamondLabel ();
            moneypanel.ShowEnergyLabel();
		}

		return deductMoney;
	}

    /// <summary>
    /// Shows or hides the same Sprite button bar that HideUselessPieces hides for most parents.
    /// </summary>
    public void ShowBtnBar(bool b_isShow)
    {
        Transform tLeftUpBar = transform.Find("Sprite");
        tLeftUpBar.gameObject.SetActive(b_isShow);
    }

}
