/*
 * Checks the connection before a purchase and answers "connected" or "disconnected".
 */
using UnityEngine;

public class BuyGoldReconnectPopup : BasePopup
{
	public override void Start()
	{
		Close(Application.internetReachability != NetworkReachability.NotReachable ? "connected" : "disconnected");
	}
}
