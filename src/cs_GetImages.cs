/*
 * Maps a level's cheese progress value to one of four inspector-assigned sprites;
 * cs_FuncLevelSelect passes 0, 3, 6 or 10, and any other value yields null.
 */
using UnityEngine;
using UnityEngine.UI;

public class cs_GetImages : MonoBehaviour {

	// Use this for initialization
	void Start () {

	

		
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	
	public Sprite empty; 
	public Sprite oneThirds;
	public Sprite twoThirds;
	public Sprite full;


	public Sprite ChangeSprite(int Progress){
		switch (Progress)
		{
		case 0:
			return empty;
		case 3:
			return oneThirds;
		case 6:
			return twoThirds;           
		case 10:
			return full;                
		default:
			return null;
		}
	}

}
