/*
 * Runs the current scene: initialises it on the first frame after it registers, and hands it the
 * messages pushed since the last frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour
{
	public static SceneManager inst;

	private BaseScene currentScene;
	private bool isSceneInitialized;
	private readonly List<MessageData> messages = new List<MessageData>();

	void Awake()
	{
		inst = this;
	}

	public void SetScene(BaseScene scene)
	{
		currentScene = scene;
		isSceneInitialized = false;
	}

	public void PushMessageData(MessageData data)
	{
		messages.Add(data);
	}

	void Update()
	{
		if (currentScene == null) { return; }
		if (!isSceneInitialized)
		{
			isSceneInitialized = true;
			currentScene.Init();
		}
		List<MessageData> pending = new List<MessageData>(messages);
		messages.Clear();
		foreach (MessageData data in pending)
		{
			currentScene.MessageReciever(data);
		}
	}
}
