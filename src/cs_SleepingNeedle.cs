/*
 * Flies a needle along its local up axis by setting its 2D rigidbody velocity each physics step
 * and counts needleTimer down. When the timer runs out, the needle destroys itself, decrements
 * cs_TriShooter.needleCount, spawns gSmokePuff and plays needleExplodeSfx. A hit on a
 * Player-tagged object puts that player to sleep and does the same cleanup, while any other hit
 * sets needleSpeed to zero.
 */
using UnityEngine;
using System.Collections;

public class cs_SleepingNeedle : MonoBehaviour {
	
	public ParticleSystem gSmokePuff;
	public float needleSpeed = 5;
	public float needleTimer = 3;
	public AudioClip needleExplodeSfx;

	private bool playedOnce;


	private void FixedUpdate()
	{
		// Needle Flying
		rigidbody2D.velocity = transform.up * needleSpeed;
	}

	private void Update()
	{

		// Delayed start required to avoid auto-collisions
		StartCoroutine("startPolygonCollider");

		if (needleTimer > 0)
		{
			needleTimer -= Time.deltaTime;
		}

		// Destroy
		if (needleTimer <= 0)
		{
			Destroy(this.gameObject);
			cs_TriShooter.needleCount--;
			Instantiate(gSmokePuff, gameObject.transform.position, Quaternion.identity);
			cs_Singleton<cs_AudioManager>.Instance.Play (needleExplodeSfx, cs_AudioManager.SFXVol);
		}

		// Destroy by impact
		if (gameObject == null)
		{
			Instantiate(gSmokePuff, gameObject.transform.position, Quaternion.identity);
			cs_Singleton<cs_AudioManager>.Instance.Play (needleExplodeSfx, cs_AudioManager.SFXVol);
		}
	}


	private void OnCollisionEnter2D(Collision2D collisionVar)
	{
		if (collisionVar.gameObject.tag == "Player")
		{
			collisionVar.gameObject.GetComponent<cs_Player>().asleep = true;
			collisionVar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Sleep;

			Instantiate(gSmokePuff, collisionVar.gameObject.transform.position, Quaternion.identity);

			Destroy(this.gameObject);
			// Each needle removed lowers the shooter's shared count by one, which frees room under
			// its cap for later volleys.
			cs_TriShooter.needleCount--;
			cs_Singleton<cs_AudioManager>.Instance.Play (needleExplodeSfx, cs_AudioManager.SFXVol);
		}

		// Stop on impact
		if (collisionVar.gameObject.tag != "Player")
		{
			// FixedUpdate then writes zero velocity every step, so the needle stays where it hit
			// until needleTimer runs out.
			needleSpeed = 0;
		}
	}


	private IEnumerator startPolygonCollider()
	{
		yield return new WaitForSeconds(.5f);
		gameObject.collider2D.enabled = true;
	}

}
