/*
 * A popup spawned by PopupInSceneManager with a parameter and an optional callback. While it is on
 * top it takes all input; a tap closes it, and the callback gets the popup's result.
 */
using UnityEngine;
using System;

public class BasePopup : MonoBehaviour
{
	public string Param;
	public Action<string> Callback;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual bool ProcessInput(bool pressed, bool hold, bool released, Ray ray)
	{
		if (released)
		{
			Close(string.Empty);
		}
		return true;
	}

	public void Close(string result)
	{
		PopupInSceneManager.inst.DespawnPopup(this, true, true);
		if (Callback != null)
		{
			Callback(result);
		}
	}
}
