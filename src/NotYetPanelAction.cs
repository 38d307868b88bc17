using UnityEngine;

// Placeholder on a button whose panel is not ready yet; the panel's script removes it.
public class NotYetPanelAction : MonoBehaviour
{
}
