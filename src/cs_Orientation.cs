using UnityEngine;

public class cs_Orientation : MonoBehaviour
{
    //Orientation facing
    public orient Orientation;
    public enum orient
    {
        Right = 0, Left
    }

    void Start() 
    {
        if (Orientation == orient.Left)
        {
            // flip sprite texture when orientation is set to left
            transform.Rotate(new Vector3(0, -180, 0));
        }
    }
}
