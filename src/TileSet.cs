/*
 * Asset that holds a list of tile prefabs, empty until filled.
 */
using UnityEngine;

public class TileSet : ScriptableObject {
	public Transform[] prefabs = new Transform[0];
}
