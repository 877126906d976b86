// Stand-in for the 2D Toolkit text mesh. There is no renderer, so Commit has nothing to rebuild; the text is
// kept as set.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text;

	public void Commit() { }
}
