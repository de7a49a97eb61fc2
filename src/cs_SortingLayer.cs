/*
 * Applies layerName once at start, either to the Canvas or to the particle system's renderer,
 * depending on type.
 */
using UnityEngine;

public class cs_SortingLayer : MonoBehaviour {

	public string layerName;
	public Typing type;

	public enum Typing
	{
		canvas,
		partSystem
	}

	// Use this for initialization
	void Start () {

		switch(type)
		{
		case Typing.canvas:
			GetComponent<Canvas>().sortingLayerName = layerName;
			break;
		case Typing.partSystem:
			particleSystem.renderer.sortingLayerName = layerName;
			break;
		}
	}
}
