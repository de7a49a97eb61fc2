/*
 * Drives an instruction screen's Animator. Start focuses the instruction1 object in the
 * EventSystem and shows type 1, and changeType picks a panel by setting the ShowType integer. If a
 * player sprite is assigned, its isMoving flag is held true every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class cs_HTPanim : MonoBehaviour
{
    Animator anim;
    public GameObject playerSprite;

    void Start()
    {
        GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(GameObject.Find("instruction1")); 
        anim = GetComponent<Animator>();
        if (playerSprite != null)
            playerSprite.GetComponent<Animator>().SetBool("isMoving", true);
        changeType(1);
    }
    
    void Update()
    {
        if (playerSprite != null)
            playerSprite.GetComponent<Animator>().SetBool("isMoving", true);
    }

    public void changeType(int numberSelected)
    {
        anim.SetInteger("ShowType", numberSelected);
        
        
    }

   
}
