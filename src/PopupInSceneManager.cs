/*
 * Spawns popups over the current scene and keeps them in order, the latest on top. A popup is made
 * from the prefab of the same name, or else from the popup class of that name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PopupInSceneManager : MonoBehaviour
{
	public static PopupInSceneManager inst;

	public Transform[] PopupPrefabs;

	private readonly List<BasePopup> popups = new List<BasePopup>();

	void Awake()
	{
		inst = this;
	}

	public BasePopup SpawnPopup(string popupType, string param, Action<string> callback = null)
	{
		Transform prefab = PopupPrefabs == null ? null : PopupPrefabs.FirstOrDefault(p => p.name == popupType);
		BasePopup popup;
		if (prefab != null)
		{
			popup = ((Transform)Instantiate(prefab)).GetComponent<BasePopup>();
		}
		else
		{
			Type type = Type.GetType(popupType);
			if (type == null || !typeof(BasePopup).IsAssignableFrom(type))
			{
				type = typeof(BasePopup);
			}
			popup = (BasePopup)new GameObject(popupType).AddComponent(type);
		}
		popup.name = popupType;
		popup.Param = param;
		popup.Callback = callback;
		popups.Add(popup);
		Debug.Log("[popup] " + popupType + " " + param);
		return popup;
	}

	public BasePopup SpawnSpecialPopup(string popupType, string param)
	{
		return SpawnPopup(popupType, param);
	}

	public void DespawnPopup(BasePopup popup, bool playOutAnimation, bool fadeOverlay)
	{
		popups.Remove(popup);
		Destroy(popup.gameObject);
	}

	/// <summary>True once no popup of the given type is open.</summary>
	public bool CheckIsGameCanPause(string popupType)
	{
		return !popups.Any(p => p.name == popupType);
	}

	public string GetLatestPopupName()
	{
		return popups.Count > 0 ? popups[popups.Count - 1].name : string.Empty;
	}

	/// <summary>The top popup takes the input; with none open it is not consumed.</summary>
	public bool ProcessInput(bool pressed, bool hold, bool released, Ray ray)
	{
		return popups.Count > 0 && popups[popups.Count - 1].ProcessInput(pressed, hold, released, ray);
	}
}

public static class PopupType
{
	public const string IntroFlyerPopup = "IntroFlyerPopup";
	public const string HeartRefillPopup = "HeartRefillPopup";
	public const string OptionPopup = "OptionPopup";
	public const string DebriefPopup = "DebriefPopup";
	public const string FailConfirmPopup = "FailConfirmPopup";
	public const string GiveupConfirmPopup = "GiveupConfirmPopup";
	public const string BonusPopup = "BonusPopup";
	public const string BuyGoldReconnectPopup = "BuyGoldReconnectPopup";
	public const string BuyGoldRewardPopup = "BuyGoldRewardPopup";
}
