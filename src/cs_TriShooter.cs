/*
 * Turns a turret toward the object tagged LightOrb each frame. While the static needleCount is
 * below 10, it starts a coroutine that waits three seconds, then fires a five-needle spread and
 * adds 5 to the count. Each needle subtracts one from needleCount when destroyed, so the cap
 * depends on needles leaving play. Start resets the count and caches the LightOrb object that
 * Update aims at.
 */
using UnityEngine;
using System.Collections;

public class cs_TriShooter : MonoBehaviour {
	public GameObject gBullet;
	public AudioClip needlelaunchSfx;

	private Quaternion bullet2Rot;
	private Quaternion bullet3Rot;
	private Quaternion bullet4Rot;
	private Quaternion bullet5Rot;

	public static int needleCount = 0;
	private GameObject lightOrb;

	
	private void Start()
	{
		needleCount = 0;
		lightOrb = GameObject.FindGameObjectWithTag("LightOrb");
	}

	
	/// <summary>
	/// Subtracting 90 points the turret's local up axis, which needles fly along, at the target;
	/// the other angles sit 60, 30, -30 and -60 degrees from that aim, giving a five-shot fan.
	/// </summary>
	private void Update()
	{
		// Direction of the Player
		Vector3 direction = lightOrb.transform.position - transform.position;
		
		// Rotating the Turret
		transform.rotation = Quaternion.Euler(0, 0, 
		                                      Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90);

		// BULLET 2 - 60 Degrees
		bullet2Rot = Quaternion.Euler(0, 0,
		                              Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 60);

		// BULLET 3 - 120 Degrees
		bullet3Rot = Quaternion.Euler(0, 0,
		                              Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 120);

		// BULLET 4 - 150 Degrees
		bullet4Rot = Quaternion.Euler(0, 0,
		                              Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 150);

		// BULLET 5 - 30 Degrees
		bullet5Rot = Quaternion.Euler(0, 0,
		                              Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 30);
		// Limits the number of needles
		if (needleCount < 10)
		{
			shootBullet();
		}
	}
	
	
	private void shootBullet()
	{
		StartCoroutine("DelayShot");
			
	}

	private IEnumerator DelayShot()
	{
		yield return new WaitForSeconds(3.0f);

			cs_Singleton<cs_AudioManager>.Instance.Play (needlelaunchSfx, cs_AudioManager.SFXVol);
			
			Instantiate (gBullet, transform.position, bullet2Rot);
			Instantiate (gBullet, transform.position, transform.rotation);
			Instantiate (gBullet, transform.position, bullet3Rot);
			Instantiate (gBullet, transform.position, bullet4Rot);
			Instantiate (gBullet, transform.position, bullet5Rot);
			needleCount += 5;
			StopCoroutine("DelayShot");
		
	}

}
