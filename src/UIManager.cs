/*
 * Records itself as the shared instance on Awake, so getInstance gives null before then. Panels
 * are shown or hidden by name among the root's direct children; activePanel uses only the name and
 * the visibility, and its three flags have no effect.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	private static UIManager m_instance;

	public static UIManager getInstance()
	{
		return m_instance;
	}

	void Awake()
	{
		m_instance = this;
	}

	public void activePanel( string name, bool b_isShow, bool b_flag1, bool b_flag2, bool b_flag3 )
	{
		GetUIByName( name ).SetActive( b_isShow );
	}

	public GameObject GetUIByName( string name )
	{
		return transform.Find( name ).gameObject;
	}

	public void activeHeartPanel( bool b_isShow )
	{
		activePanel( "HeartPanel", b_isShow, false, false, false );
	}
}
