/*
 * Records itself as the shared instance on Awake. Each button method shows one of StarPage,
 * DiamondPage or ItemPage and hides the other two.
 */
using UnityEngine;

public class ShopMarkPanel : MonoBehaviour
{
	public static ShopMarkPanel instance;

	void Awake()
	{
		instance = this;
	}

	public void starBtnOn()
	{
		ShowPage( "StarPage" );
	}

	public void diamondBtnOn()
	{
		ShowPage( "DiamondPage" );
	}

	public void itemBtnOn()
	{
		ShowPage( "ItemPage" );
	}

	void ShowPage( string name )
	{
		foreach( string page in new string[] { "StarPage", "DiamondPage", "ItemPage" } )
		{
			transform.Find( page ).gameObject.SetActive( page == name );
		}
	}
}
