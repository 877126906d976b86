/*
 * A popup that stays centred on the screen and holds the input while it is open; its own buttons
 * decide when it closes.
 */
using UnityEngine;

public class SnapCenterPopup : BasePopup
{
	public override void Start()
	{
		snapCenter();
	}

	public override void Update()
	{
		snapCenter();
	}

	public override bool ProcessInput(bool pressed, bool hold, bool released, Ray ray)
	{
		return true;
	}

	private void snapCenter()
	{
		transform.position = new Vector3(Screen.width / 2 / Main.APP_SCALE, Screen.height / 2 / Main.APP_SCALE, transform.position.z);
	}
}
