/*
 * Same as CenterCamera but anchored on SX2: after one frame the viewport starts at its screen x
 * fraction, with a matching right margin.
 */
using UnityEngine;
using System.Collections;

public class CenterCamera_Small : MonoBehaviour
{
	IEnumerator Start ()
	{
		yield return 0;
		GameObject sx = GameObject.Find ("SX2");
		Camera cam = GameObject.Find ("Camera").GetComponent<Camera> ();
		float cX = cam.WorldToScreenPoint (sx.transform.position).x / Screen.width;
		float cW = 1f - 2f * cX;
		
		camera.rect = new Rect (cX, 0, cW, 1);
	}
}
