/*
 * A rectangular button of Size around its position. It reports a click when the pointer is pressed
 * and released inside it while it is enabled.
 */
using UnityEngine;

public class Button2D : MonoBehaviour
{
	public Vector2 Size = new Vector2(100f, 100f);

	private bool isEnabled = true;
	private bool isPressed;

	public void Start()
	{
		Initialize();
	}

	public void EnableButton(bool enable)
	{
		isEnabled = enable;
	}

	public void Initialize()
	{
		isPressed = false;
	}

	public virtual bool ProcessInput(bool pressed, bool hold, bool released, Ray ray)
	{
		if (!isEnabled) { return false; }
		Vector3 offset = ray.origin - transform.position;
		bool inside = Mathf.Abs(offset.x) <= Size.x / 2 && Mathf.Abs(offset.y) <= Size.y / 2;
		if (pressed) { isPressed = inside; }
		if (!released) { return false; }
		bool clicked = isPressed && inside;
		isPressed = false;
		return clicked;
	}
}
