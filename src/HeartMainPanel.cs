/*
 * The panel that shows the player's hearts; it is hidden during a level.
 */
using UnityEngine;

public class HeartMainPanel : MonoBehaviour
{
	public void HidePanel(bool hide)
	{
		gameObject.SetActive(!hide);
	}
}
