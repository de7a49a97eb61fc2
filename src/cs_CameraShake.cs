/*
 * Camera Manager that carries out camera shake when function is called.
 * Simple Camera shake effect.
 */
using UnityEngine;
using System.Collections;
 
/// <summary>
/// Shakes the main camera for duration seconds, then puts it back where it was.
/// </summary>
public class cs_CameraShake : MonoBehaviour {
	public static cs_CameraShake camshakeController; //Static Object.
	public float duration = 2f; //Duration of camera shake(Aka timer).
	public float magnitude = 3f; //Magnitude of camera shake.

	/// <summary>
	/// Lower-case "start" is not a Unity message, so this method never runs on its own and
	/// camshakeController stays unset unless something else assigns it.
	/// </summary>
	void start()//Set Static instance to this object.
	{
		camshakeController = this;	
	}
	
	public void screenShake()
	{//Called to carry out screenshake.
		StartCoroutine( "Shake");
	}
	
    IEnumerator Shake() 
	{
        float elapsed = 0.0f;
 
        Vector3 originalCamPos = Camera.main.transform.position
		;		
        while (elapsed < duration) 
		{
 
            elapsed += Time.deltaTime;          
 
            float percentComplete = elapsed / duration;        
            // The damper stays at 1 for the first 75% of the shake, then falls linearly to 0, e.g.
            // 0 at 100% and 0.5 at 87.5%.
            float damper = 1.0f - Mathf.Clamp( 4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
 
            // Gives a random value in the range -1 to 1.
            float x = Random.value * 2.0f - 1.0f;//Clamps the number.
            float y = Random.value * 2.0f - 1.0f;//Clamps the number.
			
			//Increase camera movement based on the time - Which increases it's magnitude.
            x *= magnitude * damper;
            y *= magnitude * damper;
			
           
			//Set Camera position offset by x and y from where it was.
            Camera.main.transform.position = new Vector3( originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
 
            yield return null;
        }
 		//Reset camera back to it's original position.
        Camera.main.transform.position = originalCamPos;
		StopCoroutine("Shake");

    }

}
