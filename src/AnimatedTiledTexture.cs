using UnityEngine;

/// <summary>
/// Steps a segment's texture along its tiles in time, starting place tiles along, so the body
/// moves in a wave.
/// </summary>
public class AnimatedTiledTexture : MonoBehaviour {
	public int place; //index in the chain
	public int columns = 4;
	public float framesPerSecond = 10;

	public void Update () {
		int index = ((int)(Time.time * framesPerSecond) + place) % columns;
		renderer.material.mainTextureOffset = new Vector2((float)index / columns, 0);
	}
	// Sent to the old segments when the chain is rebuilt.
	public void Rebirthai () {
		Destroy(gameObject);
	}
}
