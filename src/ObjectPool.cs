/*
 * Keeps inactive GameObjects in one stack per name and returns them last in, first out.
 * GetInstance makes the pool's own GameObject on first use, or again once it has been destroyed,
 * since a destroyed instance tests false. Add deactivates and pushes an object; Get pops and
 * reactivates one, or gives null when that name has none.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
	private static ObjectPool m_instance;
	private Dictionary<string, Stack<GameObject>> m_pool = new Dictionary<string, Stack<GameObject>>();

	public static ObjectPool GetInstance()
	{
		if( !m_instance )
		{
			m_instance = new GameObject( "ObjectPool" ).AddComponent<ObjectPool>();
		}
		return m_instance;
	}

	public GameObject Get( string name )
	{
		Stack<GameObject> pooled;
		if( !m_pool.TryGetValue( name, out pooled ) || 0 == pooled.Count )
		{
			return null;
		}
		GameObject go = pooled.Pop();
		go.SetActive( true );
		return go;
	}

	public void Add( string name, GameObject go )
	{
		go.SetActive( false );
		if( !m_pool.ContainsKey( name ) )
		{
			m_pool[name] = new Stack<GameObject>();
		}
		m_pool[name].Push( go );
	}
}
