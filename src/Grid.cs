/*
 * Draws editor grid lines in the scene view around the current camera. Each row and column is
 * snapped to a multiple of height or width and stretched far past the view so the grid looks
 * endless.
 */
using UnityEngine;

public class Grid : MonoBehaviour {
	public Transform tilePrefab;
	public TileSet tileSet;
	public float width = 32f;
	public float height = 32f;
	public Color color = Color.white;

	private float OffSetY = 60;
	private float OffSetX = 80;
	private float LineLength = -1e+08f;

	
	void OnDrawGizmos(){
		Vector3 position = Camera.current.transform.position;
		
		Gizmos.color = this.color;
		
		// Each y is floored to a multiple of height. With height 32, a y of -50 gives
		// floor(-1.5625) = -2, so the line sits at -64.
		for (float y = position.y - OffSetX; y < position.y + OffSetY; y += this.height) {
			Gizmos.DrawLine (new Vector3 (-LineLength, Mathf.Floor (y / this.height) * this.height, 0.0f), 
			                 new Vector3 (LineLength, Mathf.Floor (y / this.height) * this.height, 0.0f));
		}
		
		for (float x = position.x - OffSetY; x < position.x + OffSetX; x += this.width) {
			Gizmos.DrawLine (new Vector3 (Mathf.Floor (x / this.width) * this.width, -LineLength, 0.0f), 
			                 new Vector3 (Mathf.Floor (x / this.width) * this.width, LineLength, 0.0f));
		}
	}
}
