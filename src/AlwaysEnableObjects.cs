/*
 * Forces the listed objects on or off at Start; an object in both lists ends up disabled, since
 * that loop runs second.
 */
using UnityEngine;

public class AlwaysEnableObjects : MonoBehaviour
{
    [SerializeField]
	private GameObject[] AlwaysEnable;
    [SerializeField]
	private GameObject[] AlwaysDisable;

	// Use this for initialization
	void Start ()
	{
		foreach (GameObject go in AlwaysEnable)
		{
			go.SetActive(true);
		}
		foreach (GameObject go in AlwaysDisable)
		{
			go.SetActive(false);
		}
	}
}
