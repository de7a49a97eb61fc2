using UnityEngine;

public class cs_CollectableCheese : MonoBehaviour
{

	/// <summary>
	/// The enum value is used as an index into cheeseSprite, so the array needs at least as many
	/// entries as the cheese used.
	/// </summary>
	public enum CheeseType
	{
		Mozzarella,
		Parmesan,
		Cheddar,
		Counter
	};
	
	public AudioClip cheeseSFX;
	public CheeseType theCheese;
	public Sprite[] cheeseSprite;

	GameObject rat;
	private GameObject controller;
	public GameObject particleSys;
	private GameObject hudPanel;

	private UnityEngine.UI.Image imageComponent;					//Stores references

	// Use this for initialization
	void Start ()
	{
		rat = GameObject.FindWithTag ("Player");
		controller = GameObject.FindWithTag ("GameController");
		
		SpriteIndivCheeseData ((int)theCheese);			//sets the sprite of the desired cheese

	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.gameObject == rat) 
		{
			cs_AudioManager.Instance.Play (cheeseSFX, cs_AudioManager.SFXVol);
			controller.GetComponent<cs_Gamecontroller> ().CollectCheese((int) theCheese);
			hudPanel = GameObject.Find("HUD-Panel");
			// The HUD receives a one-based slot, while the controller receives the zero-based
			// value.
			hudPanel.GetComponent<cs_HUD>().cheeseGrow((int) theCheese+1);
			Instantiate (particleSys, gameObject.transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
		
	}

	
	/// <summary>
	/// An index outside the range of cheeseSprite throws here.
	/// </summary>
	public void SpriteIndivCheeseData (int slot)
	{
		GetComponent <SpriteRenderer> ().sprite =  cheeseSprite[slot]; //sets the image to the sprite data
	}
}
