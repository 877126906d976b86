/*
 * Stretches a background made for a 1024-unit-wide screen across the screen's width.
 */
using UnityEngine;

public class ExpandBG : MonoBehaviour
{
	private const float DESIGN_WIDTH = 1024f;

	public void UpdateLayout()
	{
		transform.localScale = new Vector3(Screen.width / Main.APP_SCALE / DESIGN_WIDTH, 1f, 1f);
	}
}
