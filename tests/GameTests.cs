/*
 * Drives the game scripts through the example's scene and checks balances, panel switching, the
 * buy panel, billing orders, the cameras and the turning item. Each test starts with Scene, which
 * replaces the shared DataManager and billing state and rebuilds the scene. Frames advances the
 * engine, Click fires a button's onClick list as the example does, and Active and Text read
 * objects by path under UI Root. Tests that need a second bar first open TaskPanel through
 * OnTaskPanel.
 */
using UnityEngine;
using Xunit;
using MoneyType = DataManager.MoneyType;
using MbType = SdkMgr.MbType;

// The scripts share static state: one test at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class GameTests
{
	const string BAR = "CharacterListPanel/MoneyPanel/", TASK_BAR = "TaskPanel/MoneyPanel/";
	const string BUY = "BuyResourcePanel/Spr_bg/", TIPS = BUY + "Lab_tips0/Lab_tips1";
	GameObject m_root;
	int m_nCalls;

	/// <summary>
	/// Replaces the static DataManager and SdkPay so balances and pay answers don't carry over
	/// between tests; the hearts count is what the bar shows as energy.
	/// </summary>
	void Scene( int diamond = 0, int star = 0, int hearts = 0 )
	{
		DataManager.instance = new DataManager();
		DataManager.instance.dataAI.diamond = diamond;
		DataManager.instance.dataAI.star = star;
		DataManager.instance.dataAI.m_heartData.m_nHeartCount = hearts;
		SdkMgr.GetMgr().Pay = new SdkMgr.SdkPay();
		Screen.width = 800;
		Screen.height = 480;
		m_root = Program.BuildScene();
		m_root.SetActive( true );
	}

	void Frames( int count, float deltaTime = 0.1f )
	{
		for( int i = 0; i < count; i++ )
			Engine.RunFrame( deltaTime );
	}

	/// <summary>
	/// The frame before the click starts the character list's scripts; the frame after starts those
	/// of the newly shown TaskPanel.
	/// </summary>
	void OnTaskPanel()
	{
		Scene();
		Frames( 1 );
		Click( BAR + "Sprite/QuestButton" );
		Frames( 1 );
	}

	void Click( string path )
	{
		// Throws when the path or its UIButton is missing, which fails the test at that step.
		EventDelegate.Execute( m_root.transform.Find( path ).GetComponent<UIButton>().onClick );
	}

	bool Active( string path )
	{
		// Reads activeSelf, so a child of a hidden panel still counts as active if its own flag is
		// set.
		return m_root.transform.Find( path ).gameObject.activeSelf;
	}

	string Text( string path )
	{
		return m_root.transform.Find( path ).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Clears the clip after reading it, so the next call reports only a sound played since then;
	/// null means none was played.
	/// </summary>
	static string TakeSound()
	{
		AudioSource audio = GameObject.Find( "Sound" ).GetComponent<AudioSource>();
		string name = audio.clip == null ? null : audio.clip.name;
		audio.clip = null;
		return name;
	}

	/// <summary>
	/// Spending more than the balance makes updateUIMoney fail and opens the buy panel; one frame
	/// runs before a callback that counts calls into m_nCalls is registered.
	/// </summary>
	void OpenBuyPanel( MoneyType type, int need )
	{
		MoneyPanel.instance.updateUIMoney( type, -need );
		Frames( 1 );
		UIManager.getInstance().GetUIByName( "BuyResourcePanel" ).GetComponent<BuyResourcePanel>().SetBuyCallBack( () => m_nCalls++ );
	}

	[Fact]
	public void CamerasCentreOnSXAndSX2()
	{
		Scene();
		Frames( 2 );
		Assert.Equal( "(x:0.20, y:0.00, width:0.60, height:1.00)", GameObject.Find( "MainCamera" ).GetComponent<Camera>().rect.ToString() );
		Assert.Equal( "(x:0.26, y:0.00, width:0.48, height:1.00)", GameObject.Find( "SmallCamera" ).GetComponent<Camera>().rect.ToString() );
	}

	[Fact]
	public void ItemTurns100DegreesInOneSecond()
	{
		Scene();
		// Four frames of 0.25 s add up to one second of Updates.
		Frames( 4, 0.25f );
		Assert.Equal( 100f, GameObject.Find( "Item" ).transform.eulerAngles.y, 3 );
	}

	[Fact]
	public void BarShowsBalances()
	{
		Scene( 12345, 678, 5 );
		Assert.Equal( "12,345", Text( BAR + "TopLeftSprite2/MoneyDiamond" ) );
		Assert.Equal( "678", Text( BAR + "TopLeftSprite1/MoneyStar" ) );
		Assert.Equal( "5", Text( BAR + "TopLeftSprite0/MoneyEnergy" ) );
		DataManager.instance.dataAI.star = 9;
		// UpdateCurrentShow is static, so it is called without a panel instance.
		MoneyPanel.UpdateCurrentShow();
		Assert.Equal( "9", Text( BAR + "TopLeftSprite1/MoneyStar" ) );
	}

	[Fact]
	public void SpendingAndEarning()
	{
		Scene( 0, 678 );
		MoneyPanel bar = MoneyPanel.instance;
		// cart starts at 0 and 0 - 1 is below 0, so the spend fails; unlike the star shortage
		// below, it leaves the buy panel hidden.
		Assert.False( bar.updateUIMoney( MoneyType.cart, -1 ) );
		Assert.False( Active( "BuyResourcePanel" ) );

		Assert.True( bar.updateUIMoney( MoneyType.star, -100 ) );
		Assert.Equal( "578", Text( BAR + "TopLeftSprite1/MoneyStar" ) );
		Assert.Equal( "voice_pay", TakeSound() );

		// 578 - 700 would go below 0, so the balance stays 578, and this time the buy panel opens.
		Assert.False( bar.updateUIMoney( MoneyType.star, -700 ) );
		Assert.Equal( 578, DataManager.instance.dataAI.star );
		Assert.True( Active( "BuyResourcePanel" ) );

		Assert.True( bar.updateUIMoney( MoneyType.diamond, 10 ) );
		// Earning spawns the effect at the diamond group's world position; eight frames of 0.25 s,
		// two seconds, see it hidden and back in the pool.
		GameObject effect = GameObject.Find( "Effects-goumai" );
		Assert.Equal( bar.transform.Find( "TopLeftSprite2" ).position, effect.transform.localPosition );
		Frames( 8, 0.25f );
		Assert.False( effect.activeSelf );
		// The pool pops the last object pushed, so the same effect comes back.
		Assert.Same( effect, ObjectPool.GetInstance().Get( "Effects-goumai" ) );
	}

	[Fact]
	public void BarButtonsOpenTheirPanels()
	{
		Scene();
		GameObject settings = m_root.transform.Find( BAR + "Sprite/SettingButton" ).gameObject;
		Assert.NotNull( settings.GetComponent<NotYetPanelAction>() );
		Frames( 1 );
		Assert.Null( settings.GetComponent<NotYetPanelAction>() );

		// Each currency button opens the shop on its own page; the energy button and the shop
		// button both land on ItemPage.
		string[] buttons = { "TopLeftSprite1/Button1", "TopLeftSprite2/Button2", "TopLeftSprite0/Button0", "Sprite/ShopButton" };
		string[] pages = { "StarPage", "DiamondPage", "ItemPage", "ItemPage" };
		for( int i = 0; i < buttons.Length; i++ )
		{
			Click( BAR + buttons[i] );
			Assert.True( Active( "ShopMarkPanel" ) );
			foreach( string page in new[] { "StarPage", "DiamondPage", "ItemPage" } )
				Assert.Equal( page == pages[i], Active( "ShopMarkPanel/" + page ) );
		}
		// After several clicks only the last sound is reported.
		Assert.Equal( "voice_click", TakeSound() );

		Click( BAR + "Sprite/BoxButton" );
		Assert.True( Active( "LuckDrawPanel" ) );
		Click( BAR + "Sprite/SettingButton" );
		Assert.True( Active( "SettingPanel" ) );
		Assert.Equal( "voice_click", TakeSound() );

		// Each panel needs a fresh scene, because opening one hides CharacterListPanel together
		// with its bar.
		foreach( string panel in new[] { "TaskPanel", "RankListPanel" } )
		{
			Scene();
			Frames( 1 );
			Click( BAR + ( panel == "TaskPanel" ? "Sprite/QuestButton" : "Sprite/RankButton" ) );
			Assert.True( Active( panel ) );
			Assert.False( Active( "CharacterListPanel" ) );
			Assert.Equal( panel, CharacterListPanel.accessName );
			Assert.Equal( "voice_click", TakeSound() );
		}
	}

	[Fact]
	public void BackReturnsToTheCharacterListOrPetPanel()
	{
		OnTaskPanel();
		// With both access names at their defaults, Back returns to the character list.
		Click( TASK_BAR + "Btn_Back" );
		Assert.False( Active( "TaskPanel" ) );
		Assert.True( Active( "CharacterListPanel" ) );

		OnTaskPanel();
		CharacterListPanel.beforeAccessName = "PetPanel";
		Click( TASK_BAR + "Btn_Back" );
		Assert.True( Active( "PetPanel" ) );
		Assert.False( Active( "CharacterListPanel" ) );

		OnTaskPanel();
		// With accessName changed, Back still returns to the character list, now with one of the
		// three characters shown, though all three were active when built.
		CharacterListPanel.accessName = "MainMissionPanel";
		Click( TASK_BAR + "Btn_Back" );
		Assert.True( Active( "CharacterListPanel" ) );
		int shown = 0;
		for( int i = 0; i < 3; i++ )
			shown += Active( "CharacterListPanel/Characters/Character" + i ) ? 1 : 0;
		Assert.Equal( 1, shown );
	}

	[Fact]
	public void BarLayoutFollowsItsPanel()
	{
		OnTaskPanel();
		// Two bars exist here. The character list's bar shows its button row and hides Back, the
		// task bar the reverse, and MoneyPanel.instance is the task bar, as ShowBtnBar's effect on
		// TASK_BAR shows.
		Assert.False( Active( BAR + "Btn_Back" ) );
		Assert.True( Active( BAR + "Sprite" ) );
		Assert.True( Active( TASK_BAR + "Btn_Back" ) );
		Assert.False( Active( TASK_BAR + "Sprite" ) );
		MoneyPanel.instance.ShowBtnBar( true );
		Assert.True( Active( TASK_BAR + "Sprite" ) );
		MoneyPanel.instance.ShowBtnBar( false );
		Assert.False( Active( TASK_BAR + "Sprite" ) );
	}

	[Fact]
	public void InfiniteResourcesShowWuXianAndSpendNothing()
	{
		OnTaskPanel();
		DataManager.instance.dataAI.m_bIsInfiniteResource = true;
		// Both bars switch to the WuXian labels, not only the instance the call went to.
		MoneyPanel.instance.OnUpdateWuXian();
		foreach( string bar in new[] { TASK_BAR, BAR } )
			foreach( string label in new[] { "TopLeftSprite0/MoneyEnergy", "TopLeftSprite0/EnergyWuXian", "TopLeftSprite1/MoneyStar",
				"TopLeftSprite1/MoneyWuXian", "TopLeftSprite2/MoneyDiamond", "TopLeftSprite2/MoneyDiamondWuXian" } )
				Assert.Equal( label.Contains( "WuXian" ), Active( bar + label ) );
		// With infinite resources the spend succeeds while star stays at 0.
		Assert.True( MoneyPanel.instance.updateUIMoney( MoneyType.star, -100 ) );
		Assert.Equal( 0, DataManager.instance.dataAI.star );
	}

	[Fact]
	public void QuestBadgeCountsFinishedTasksAndAchievements()
	{
		Scene();
		DataManager.instance.m_listTaskFinished.AddRange( new[] { true, false, true } );
		DataManager.instance.m_listAchieveFinished.Add( true );
		// After one frame the badge has no text yet; the second frame sets 3, the two finished
		// tasks plus one achievement.
		Frames( 1 );
		Assert.Null( Text( BAR + "Sprite/QuestButton/Sprite/TaskNum" ) );
		Frames( 1 );
		Assert.Equal( "3", Text( BAR + "Sprite/QuestButton/Sprite/TaskNum" ) );

		Scene();
		// With nothing finished, the badge's parent sprite is hidden.
		Frames( 2 );
		Assert.False( Active( BAR + "Sprite/QuestButton/Sprite" ) );
	}

	[Fact]
	public void BuyPanelOffersThePackForTheShortage()
	{
		Scene();
		// A shortage of 59 is met by the 60 pack priced 6, while a shortage of 60 moves up to the
		// 140 pack priced 10.
		OpenBuyPanel( MoneyType.diamond, 59 );
		Assert.Equal( "noEnough_diamond", m_root.transform.Find( BUY + "Spr_word" ).GetComponent<UISprite>().spriteName );
		Assert.Equal( "60钻石", Text( TIPS ) );
		Assert.Equal( "(6)元", Text( TIPS + "/Lab_tips2" ) );
		Scene();
		OpenBuyPanel( MoneyType.diamond, 60 );
		Assert.Equal( "140钻石", Text( TIPS ) );
		Assert.Equal( "(10)元", Text( TIPS + "/Lab_tips2" ) );
	}

	/// <summary>
	/// Each row gives a shortage and a carrier, then the goods, pay index and price expected on the
	/// order; the same pack gets a different index for Telecom than for Mobile or Unicom.
	/// </summary>
	[Theory]
	[InlineData( MoneyType.diamond, 60, MbType.Telecom, "diamond", 1, 10f )]
	[InlineData( MoneyType.diamond, 60, MbType.Mobile, "diamond", 2, 10f )]
	[InlineData( MoneyType.diamond, 59, MbType.Telecom, "diamond", 0, 6f )]
	[InlineData( MoneyType.diamond, 59, MbType.Unicom, "diamond", 1, 6f )]
	[InlineData( MoneyType.star, 1, MbType.Telecom, "star", 1, 6f )]
	[InlineData( MoneyType.star, 1, MbType.Mobile, "star", 2, 6f )]
	public void BuyOrdersByCarrierAndUnpaidChangesNothing( MoneyType type, int need, MbType carrier, string goods, int index, float price )
	{
		Scene();
		SdkMgr.GetMgr().Pay.m_enPayType = carrier;
		OpenBuyPanel( type, need );
		Click( BUY + "Btn_buy" );
		SdkMgr.SdkPay pay = SdkMgr.GetMgr().Pay;
		Assert.Equal( ( goods, index, price ), ( pay.m_strGoods, pay.m_nIndex, pay.m_fPrice ) );
		Assert.False( Active( "BuyResourcePanel" ) );
		// With no paid answer, nothing is added and the callback is not called, yet the panel
		// still closes.
		Assert.Equal( ( 0, 0, 0 ), ( DataManager.instance.dataAI.diamond, DataManager.instance.dataAI.star, m_nCalls ) );
	}

	[Fact]
	public void PaidBuyAddsThePackAndCallsBackOnce()
	{
		// A star balance of 10 against a need of 20 opens the panel; the paid answer adds a pack
		// of 50000, giving 50010.
		Scene( 0, 10 );
		OpenBuyPanel( MoneyType.star, 20 );
		SdkMgr.GetMgr().Pay.m_bAnswerPaid = true;
		Click( BUY + "Btn_buy" );
		Assert.Equal( 50010, DataManager.instance.dataAI.star );
		Assert.Equal( "50,010", Text( BAR + "TopLeftSprite1/MoneyStar" ) );
		Assert.Equal( 1, m_nCalls );
	}

	[Fact]
	public void CloseHidesTheBuyPanelAndChangesNothing()
	{
		Scene( 5 );
		OpenBuyPanel( MoneyType.diamond, 10 );
		// Closing places no order, so m_strGoods keeps the null of the fresh SdkPay from Scene.
		Click( BUY + "Btn_close" );
		Assert.False( Active( "BuyResourcePanel" ) );
		Assert.Equal( 5, DataManager.instance.dataAI.diamond );
		Assert.Null( SdkMgr.GetMgr().Pay.m_strGoods );
	}
}
