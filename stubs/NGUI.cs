// Stand-in for the NGUI widget kit, which can't be had here: only the members that the game's scripts call.
// Nothing is drawn; EventDelegate.Execute is how the example clicks a button.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class EventDelegate
{
	public delegate void Callback();

	private Callback m_callback;

	public static void Add( List<EventDelegate> list, Callback callback )
	{
		list.Add( new EventDelegate { m_callback = callback } );
	}

	public static void Execute( List<EventDelegate> list )
	{
		foreach( EventDelegate d in list.ToArray() )
			d.m_callback();
	}
}
