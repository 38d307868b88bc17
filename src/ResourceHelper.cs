/*
 * Loads an asset through Resources.Load; the type argument is ignored.
 */
using UnityEngine;

public class ResourceHelper
{
	public static Object Load( string path, string type )
	{
		return Resources.Load( path );
	}
}
