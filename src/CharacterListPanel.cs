/*
 * Records itself and its two access names when it wakes; both names start as the panel's own name.
 * OnRandOneCharacter shows one random child under Characters and hides the rest.
 */
using UnityEngine;

public class CharacterListPanel : MonoBehaviour
{
	public static CharacterListPanel instance;
	public static string accessName;
	public static string beforeAccessName;

	void Awake()
	{
		instance = this;
		accessName = "CharacterListPanel";
		beforeAccessName = "CharacterListPanel";
	}

	public void OnRandOneCharacter()
	{
		Transform tCharacters = transform.Find( "Characters" );
		// Range excludes its upper bound, so nPick runs from 0 to childCount - 1; with the
		// example's three characters exactly one stays active.
		int nPick = Random.Range( 0, tCharacters.childCount );
		for( int i = 0; i < tCharacters.childCount; i++ )
		{
			tCharacters.GetChild( i ).gameObject.SetActive( i == nPick );
		}
	}
}
