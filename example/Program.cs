// Plays Unity's part: lays out the scene that the scripts look up, runs frames, and clicks the buttons
// whose paths under "UI Root" are read from standard input.
using System;
using UnityEngine;

/// <summary>
/// Builds the scene the game scripts expect, warms it up, then turns each line of standard input
/// into a button click and prints the state after it.
/// </summary>
public class Program
{
	/// <summary>
	/// Seconds given to Engine.RunFrame for each of the ten warm-up frames and for the single frame
	/// after each click.
	/// </summary>
	const float FRAME = 0.1f;

	// The scene, with "UI Root" not yet active.
	public static GameObject BuildScene()
	{
		// Destroys every root left by an earlier scene, so tests can call BuildScene again without
		// old objects that Find or GameObject.Find could return first.
		Engine.NewScene();
		GameObject root = new GameObject( "UI Root" );
		// Kept inactive while the tree is built, so no script under it gets Awake or OnEnable
		// until the caller activates the root, by which time every child it looks up exists.
		root.SetActive( false );
		root.AddComponent<UIManager>();

		GameObject list = Node( root, "CharacterListPanel" );
		list.AddComponent<CharacterListPanel>();
		for( int i = 0; i < 3; i++ )
		{
			// Node splits on '/', so Characters is created once and Character0 to Character2 are
			// added under it.
			Node( list, "Characters/Character" + i );
		}
		MoneyBar( list );

		GameObject shop = Node( root, "ShopMarkPanel" );
		shop.AddComponent<ShopMarkPanel>();
		foreach( string page in new string[] { "StarPage", "DiamondPage", "ItemPage" } )
		{
			Node( shop, page );
		}

		GameObject buy = Node( root, "BuyResourcePanel" );
		buy.AddComponent<BuyResourcePanel>();
		Node( buy, "Spr_bg/Spr_word" ).AddComponent<UISprite>();
		foreach( string path in new string[] { "Lab_tips0", "Lab_tips0/Lab_tips1", "Lab_tips0/Lab_tips1/Lab_tips2" } )
		{
			Node( buy, "Spr_bg/" + path ).AddComponent<UILabel>();
		}
		Node( buy, "Spr_bg/Btn_buy" ).AddComponent<UIButton>();
		Node( buy, "Spr_bg/Btn_close" ).AddComponent<UIButton>();

		MoneyBar( Node( root, "TaskPanel" ) );
		foreach( string name in new string[] { "RankListPanel", "SettingPanel", "LuckDrawPanel", "PetPanel", "MainMissionPanel", "HeartPanel" } )
		{
			Node( root, name );
		}
		// Starts at 1 so only the first child, CharacterListPanel, is active when the root is
		// switched on; every other panel stays hidden until something opens it.
		for( int i = 1; i < root.transform.childCount; i++ )
		{
			root.transform.GetChild( i ).gameObject.SetActive( false );
		}

		// These objects are roots created active, so each script added here wakes at once, unlike
		// those under the still inactive UI Root.
		new GameObject( "Camera" ).AddComponent<Camera>().orthographicSize = 5;
		new GameObject( "SX" ).transform.localPosition = new Vector3( -5, 0, 0 );
		new GameObject( "SX2" ).transform.localPosition = new Vector3( -4, 0, 0 );
		// CenterCamera is attached before the Camera, so its Awake runs while the object has no
		// Camera yet.
		new GameObject( "MainCamera" ).AddComponent<CenterCamera>().gameObject.AddComponent<Camera>();
		new GameObject( "SmallCamera" ).AddComponent<CenterCamera_Small>().gameObject.AddComponent<Camera>();
		new GameObject( "Item" ).AddComponent<RotateAndMove>().rotate = new Vector3( 0, 0.5f, 0 );
		return root;
	}

	/// <summary>
	/// Builds a full money bar under the given panel; CharacterListPanel and TaskPanel each get
	/// their own copy with identical relative paths.
	/// </summary>
	static void MoneyBar( GameObject panel )
	{
		GameObject bar = Node( panel, "MoneyPanel" );
		foreach( string path in new string[] { "TopLeftSprite0/Button0", "TopLeftSprite1/Button1", "TopLeftSprite2/Button2", "Sprite/QuestButton",
			"Sprite/SettingButton", "Sprite/RankButton", "Sprite/ShopButton", "Sprite/BoxButton", "Btn_Back" } )
		{
			Node( bar, path ).AddComponent<UIButton>();
		}
		foreach( string path in new string[] { "TopLeftSprite0/MoneyEnergy", "TopLeftSprite0/EnergyWuXian", "TopLeftSprite1/MoneyStar",
			"TopLeftSprite1/MoneyWuXian", "TopLeftSprite2/MoneyDiamond", "TopLeftSprite2/MoneyDiamondWuXian", "Sprite/QuestButton/Sprite/TaskNum" } )
		{
			GameObject label = Node( bar, path );
			label.AddComponent<UILabel>();
			// Hides the three WuXian labels and shows the four plain count labels; Contains
			// matches every name with WuXian in it.
			label.SetActive( !path.Contains( "WuXian" ) );
		}
		for( int i = 0; i < 3; i++ )
		{
			// Places the three top-left groups 150 apart: x is -300, -150 and 0, all at y 220.
			Node( bar, "TopLeftSprite" + i ).transform.localPosition = new Vector3( -300 + 150 * i, 220, 0 );
		}
		Node( bar, "Sprite/SettingButton" ).AddComponent<NotYetPanelAction>();
		bar.AddComponent<MoneyPanel>();
	}

	/// <summary>
	/// Walks the path one name at a time, reusing an existing child or creating one, so overlapping
	/// paths share their nodes; returns the last node. A new node starts as a root and is then
	/// moved under the parent.
	/// </summary>
	static GameObject Node( GameObject parent, string path )
	{
		foreach( string name in path.Split( '/' ) )
		{
			Transform t = parent.transform.Find( name );
			if( t == null )
			{
				t = new GameObject( name ).transform;
				t.parent = parent.transform;
			}
			parent = t.gameObject;
		}
		return parent;
	}

	static void Print( GameObject root )
	{
		foreach( string label in new string[] { "TopLeftSprite2/MoneyDiamond", "TopLeftSprite1/MoneyStar", "TopLeftSprite0/MoneyEnergy" } )
		{
			// Substring(15) drops the 15-character "TopLeftSpriteN/" prefix, leaving MoneyDiamond,
			// MoneyStar or MoneyEnergy.
			Console.Write( label.Substring( 15 ) + " " + MoneyPanel.instance.transform.Find( label ).GetComponent<UILabel>().text + "  " );
		}
		Console.Write( "\npanels:" );
		for( int i = 0; i < root.transform.childCount; i++ )
		{
			GameObject panel = root.transform.GetChild( i ).gameObject;
			// Only panels whose own flag is set are named; an inactive panel adds nothing to the
			// line.
			Console.Write( panel.activeSelf ? " " + panel.name : "" );
		}
		foreach( string name in new string[] { "MainCamera", "SmallCamera" } )
		{
			Console.Write( "\n{0} rect {1}", name, GameObject.Find( name ).GetComponent<Camera>().rect );
		}
		Console.WriteLine( "\nItem rotation y {0:F1}", GameObject.Find( "Item" ).transform.eulerAngles.y );
	}

	public static void Main()
	{
		// Set before the scene runs, since Camera.WorldToScreenPoint scales by the screen size.
		Screen.width = 800;
		Screen.height = 480;
		GameObject root = BuildScene();
		root.SetActive( true );
		// Ten frames of 0.1 s give each active script its Start and one second of Update calls
		// before the first print.
		for( int i = 0; i < 10; i++ )
		{
			Engine.RunFrame( FRAME );
		}
		Print( root );
		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			// Each input line is a path under UI Root; a missing, hidden or buttonless target is
			// reported and skipped.
			Transform t = root.transform.Find( line.Trim() );
			UIButton button = t != null && t.gameObject.activeInHierarchy ? t.GetComponent<UIButton>() : null;
			if( button == null )
			{
				Console.WriteLine( "no button at " + line );
				continue;
			}
			Console.WriteLine( "click " + line );
			EventDelegate.Execute( button.onClick );
			// One frame after the click lets scripts shown by it start and update before the state
			// is printed.
			Engine.RunFrame( FRAME );
			Print( root );
		}
	}
}
