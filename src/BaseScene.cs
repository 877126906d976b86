/*
 * A scene of the game. It registers with SceneManager on Start, which then calls Init and hands it
 * messages; each frame it reads the pointer and passes it to its ProcessInput overload.
 */
using UnityEngine;

public abstract class BaseScene : MonoBehaviour
{
	public virtual void Start()
	{
		SceneManager.inst.SetScene(this);
	}

	public virtual void Init()
	{
	}

	public virtual void Update()
	{
	}

	protected void ProcessInput()
	{
		ProcessInput(Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0), Input.mousePosition, 0);
	}

	/// <summary>Returns true when the input was consumed.</summary>
	public virtual bool ProcessInput(bool pressed, bool hold, bool released, Vector2 inputPosition, int fingerId)
	{
		return false;
	}

	/// <summary>Returns true when the message was for this scene.</summary>
	public virtual bool MessageReciever(MessageData data)
	{
		return false;
	}

	public virtual void Destroy()
	{
	}

	protected Ray GetRay(Vector2 inputPosition)
	{
		return Camera.main.ScreenPointToRay(inputPosition);
	}

	void OnDestroy()
	{
		Destroy();
	}
}
