using UnityEngine;

/// <summary>
/// Colour of a centipede piece: Recolor puts scx, scy, scz on its renderer's material.
/// </summary>
public class MeshColor : MonoBehaviour {
	public float scx = 1;
	public float scy = 1;
	public float scz = 1;

	public void Recolor () {
		renderer.material.color = new Color(scx, scy, scz);
	}
}
