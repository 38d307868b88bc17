// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts call,
// with Unity's life cycle (Awake, OnEnable, Start, Update, coroutines). It draws nothing; positions add up the
// parents' offsets without their rotation or scale, a rotation is kept as Euler angles added axis by axis,
// and Instantiate copies an object's name, active flag and place, not its children or components.
// Engine.RunFrame and Engine.NewScene are not Unity's: they let the example play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;

		public virtual string name { get; set; }

		public static implicit operator bool( Object o )
		{
			return (object)o != null && !o.m_bDestroyed;
		}

		/// <summary>
		/// Destruction takes effect at once here and neither OnDisable nor OnDestroy is called;
		/// Unity delays it until after the current Update loop and calls OnDestroy.
		/// </summary>
		public static void Destroy( Object o )
		{
			o.m_bDestroyed = true;
			Component c = o as Component;
			if( c != null )
			{
				c.gameObject.m_components.Remove( c );
				Engine.m_routines.RemoveAll( r => r.m_owner == c );
				return;
			}
			GameObject go = (GameObject)o;
			if( go.transform.parent != null )
				go.transform.parent.m_children.Remove( go.transform );
			Engine.m_roots.Remove( go );
			Engine.Destroyed( go );
		}

		public static Object Instantiate( Object original )
		{
			GameObject src = (GameObject)original;
			GameObject go = new GameObject( src.name + "(Clone)", true );
			go.m_bActive = src.m_bActive;
			go.transform.localPosition = src.transform.localPosition;
			if( go.activeInHierarchy )
				Engine.Propagate( go, true );
			return go;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_bAwake, m_bLive, m_bStarted;

		/// <summary>
		/// Returns nothing here; Unity returns a Coroutine that can be passed to StopCoroutine.
		/// </summary>
		public void StartCoroutine( IEnumerator routine )
		{
			Engine.Routine r = new Engine.Routine { m_owner = this, m_routine = routine };
			Engine.m_routines.Add( r );
			Engine.Step( r );
		}

		public void StartCoroutine( string methodName )
		{
			StartCoroutine( (IEnumerator)Call( methodName ) );
		}

		internal object Call( string method )
		{
			MethodInfo m = GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes );
			return m == null ? null : m.Invoke( this, null );
		}
	}

	public class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_bActive = true, m_bInScene;

		public Transform transform { get; private set; }
		public bool activeSelf { get { return m_bActive; } }
		public bool activeInHierarchy
		{
			get { return m_bActive && ( transform.parent == null ? m_bInScene : transform.parent.gameObject.activeInHierarchy ); }
		}

		public GameObject( string name ) : this( name, true )
		{
		}

		internal GameObject( string name, bool inScene )
		{
			this.name = name;
			transform = new Transform();
			Attach( transform );
			m_bInScene = inScene;
			if( inScene )
				Engine.m_roots.Add( this );
		}

		/// <summary>
		/// Deactivating here only stops scripts and their coroutines, with no OnDisable call; Unity
		/// calls OnDisable on each enabled script.
		/// </summary>
		public void SetActive( bool value )
		{
			bool before = activeInHierarchy;
			m_bActive = value;
			if( before != activeInHierarchy )
				Engine.Propagate( this, !before );
		}

		public T GetComponent<T>() where T : Component
		{
			foreach( Component c in m_components )
				if( c is T )
					return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach( c );
			return c;
		}

		internal void Attach( Component c )
		{
			c.m_gameObject = this;
			m_components.Add( c );
			if( c is MonoBehaviour && activeInHierarchy )
				Engine.Enable( (MonoBehaviour)c );
		}

		public static GameObject Find( string name )
		{
			foreach( GameObject go in Engine.All() )
				if( go.name == name && go.activeInHierarchy )
					return go;
			return null;
		}
	}

	public class Transform : Component
	{
		internal List<Transform> m_children = new List<Transform>();
		private Transform m_parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return m_parent; }
			// The local position is kept, so the world position moves with the new parent; Unity's
			// parent setter keeps the world position and changes the local one.
			set
			{
				GameObject go = gameObject;
				bool before = go.activeInHierarchy;
				if( m_parent != null )
					m_parent.m_children.Remove( this );
				Engine.m_roots.Remove( go );
				m_parent = value;
				if( value != null )
					value.m_children.Add( this );
				else if( go.m_bInScene )
					Engine.m_roots.Add( go );
				if( before != go.activeInHierarchy )
					Engine.Propagate( go, !before );
			}
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild( int index )
		{
			return m_children[index];
		}

		public Transform Find( string path )
		{
			Transform t = this;
			foreach( string name in path.Split( '/' ) )
			{
				t = t.m_children.Find( c => c.name == name );
				if( t == null )
					return null;
			}
			return t;
		}

		public Transform FindChild( string path )
		{
			return Find( path );
		}

		/// <summary>
		/// relativeTo is ignored and the remainder can leave negative angles; Unity rotates about
		/// self or world axes as asked and reports eulerAngles between 0 and 360.
		/// </summary>
		public void Rotate( Vector3 eulers, Space relativeTo )
		{
			eulerAngles = new Vector3( ( eulerAngles.x + eulers.x ) % 360, ( eulerAngles.y + eulers.y ) % 360, ( eulerAngles.z + eulers.z ) % 360 );
		}
	}

	public class Camera : MonoBehaviour
	{
		public Rect rect = new Rect( 0, 0, 1, 1 );
		public float orthographicSize = 5;

		// Orthographic, looking along +z.
		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			Vector3 d = position + transform.position * -1;
			return new Vector3( rect.x * Screen.width + ( d.x * h / ( orthographicSize * w ) + 1 ) / 2 * w,
				rect.y * Screen.height + ( d.y / orthographicSize + 1 ) / 2 * h, d.z );
		}
	}

	public class AudioClip : Object
	{
	}

	// Plays nothing audible.
	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play()
		{
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public static readonly Vector3 one = new Vector3( 1, 1, 1 );

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +( Vector3 a, Vector3 b )
		{
			return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		}

		public static Vector3 operator *( Vector3 a, float d )
		{
			return new Vector3( a.x * d, a.y * d, a.z * d );
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return string.Format( "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height );
		}
	}

	public enum Space { World, Self }

	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute( string menuName )
		{
		}
	}

	public class WaitForSeconds
	{
		internal float m_fSeconds;

		public WaitForSeconds( float seconds )
		{
			m_fSeconds = seconds;
		}
	}

	public static class Time
	{
		/// <summary>
		/// A settable field written by Engine.RunFrame; in Unity it is read-only.
		/// </summary>
		public static float deltaTime;
	}

	public static class Screen
	{
		/// <summary>
		/// Zero until assigned here; in Unity these are read-only and give the window's size.
		/// </summary>
		public static int width, height;
	}

	public static class Random
	{
		private static System.Random m_random = new System.Random();

		public static int Range( int min, int max )
		{
			return m_random.Next( min, max );
		}
	}

	// Assets are files under Resources/ beside the program; each loads as a blank placeholder.
	public static class Resources
	{
		public static Object Load( string path )
		{
			string dir = Path.Combine( AppContext.BaseDirectory, "Resources", Path.GetDirectoryName( path ) );
			string name = Path.GetFileName( path );
			string file = Directory.Exists( dir ) ? Array.Find( Directory.GetFiles( dir ), f => Path.GetFileNameWithoutExtension( f ) == name ) : null;
			if( file == null )
				return null;
			return Path.GetExtension( file ) == ".prefab" ? new GameObject( name, false ) : new AudioClip { name = name };
		}
	}

	// Not Unity's: the engine's loop, driven by the example.
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour m_owner;
			public IEnumerator m_routine;
			public int m_nFrame;
			public double m_dWake;
		}

		internal static List<GameObject> m_roots = new List<GameObject>();
		internal static List<Routine> m_routines = new List<Routine>();
		private static int m_nFrame;
		private static double m_dTime;

		public static void RunFrame( float deltaTime )
		{
			Time.deltaTime = deltaTime;
			m_dTime += deltaTime;
			m_nFrame++;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach( GameObject go in All() )
				foreach( Component c in go.m_components )
					if( c is MonoBehaviour && go.activeInHierarchy )
						live.Add( (MonoBehaviour)c );
			foreach( MonoBehaviour mb in live )
				if( mb.m_bLive && !mb.m_bStarted )
				{
					mb.m_bStarted = true;
					IEnumerator routine = mb.Call( "Start" ) as IEnumerator;
					if( routine != null )
						mb.StartCoroutine( routine );
				}
			foreach( MonoBehaviour mb in live )
				if( mb.m_bLive )
					mb.Call( "Update" );
			foreach( Routine r in m_routines.ToArray() )
				if( m_routines.Contains( r ) && r.m_nFrame < m_nFrame && r.m_dWake <= m_dTime )
					Step( r );
		}

		public static void NewScene()
		{
			foreach( GameObject go in m_roots.ToArray() )
				Object.Destroy( go );
		}

		internal static void Step( Routine r )
		{
			if( !r.m_routine.MoveNext() )
			{
				m_routines.Remove( r );
				return;
			}
			WaitForSeconds wait = r.m_routine.Current as WaitForSeconds;
			r.m_nFrame = m_nFrame;
			r.m_dWake = wait == null ? 0 : m_dTime + wait.m_fSeconds;
		}

		// Depth first, in the scene's order.
		internal static List<GameObject> All()
		{
			List<GameObject> all = new List<GameObject>();
			foreach( GameObject go in m_roots )
				Collect( go.transform, all );
			return all;
		}

		static void Collect( Transform t, List<GameObject> all )
		{
			all.Add( t.gameObject );
			foreach( Transform child in t.m_children )
				Collect( child, all );
		}

		internal static void Enable( MonoBehaviour mb )
		{
			if( mb.m_bLive )
				return;
			mb.m_bLive = true;
			if( !mb.m_bAwake )
			{
				mb.m_bAwake = true;
				mb.Call( "Awake" );
			}
			mb.Call( "OnEnable" );
		}

		// Parents before children; on deactivation the object's coroutines stop.
		internal static void Propagate( GameObject go, bool active )
		{
			if( go.activeInHierarchy != active )
				return;
			foreach( Component c in go.m_components.ToArray() )
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if( mb == null )
					continue;
				if( active )
					Enable( mb );
				else
				{
					mb.m_bLive = false;
					m_routines.RemoveAll( r => r.m_owner == mb );
				}
			}
			foreach( Transform child in go.transform.m_children.ToArray() )
				if( child.gameObject.m_bActive )
					Propagate( child.gameObject, active );
		}

		internal static void Destroyed( GameObject go )
		{
			go.m_bDestroyed = true;
			foreach( Component c in go.m_components )
			{
				c.m_bDestroyed = true;
				m_routines.RemoveAll( r => r.m_owner == c );
			}
			foreach( Transform child in go.transform.m_children )
				Destroyed( child.gameObject );
		}
	}
}
