/*
 * Creates one Sound object with an AudioSource on first use and plays through it. Play loads
 * sound/name from Resources, replacing the previous clip, so only the latest sound is held; a
 * missing file leaves the clip null.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
	private static Sound m_instance;
	private AudioSource m_audio;

	public static Sound getInstance()
	{
		if( !m_instance )
		{
			GameObject go = new GameObject( "Sound" );
			m_instance = go.AddComponent<Sound>();
			m_instance.m_audio = go.AddComponent<AudioSource>();
		}
		return m_instance;
	}

	public void Play( string name, float volume, bool loop )
	{
		m_audio.clip = ResourceHelper.Load( "sound/" + name, "sound" ) as AudioClip;
		m_audio.volume = volume;
		m_audio.loop = loop;
		m_audio.Play();
	}
}
