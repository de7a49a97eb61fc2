/*
 * Plays the credits music and returns to the main menu scene when Escape is pressed or, failing
 * that, after 27 seconds.
 */
using UnityEngine;
using System.Collections;

public class cs_CreditsScreen : MonoBehaviour
{
    public AudioClip bgm;
    // Use this for initialization
    void Start()
    {
        StartCoroutine("ReturnMM");
        cs_Singleton<cs_AudioManager>.Instance.PlayMusic(bgm, cs_AudioManager.BGMVol, 0f);

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("sn_MainMenu");
        }
    }

    IEnumerator ReturnMM()
    {
        // This counts scaled time, so a timeScale of 0 would hold the return.
        yield return new WaitForSeconds(27f);
        Application.LoadLevel("sn_MainMenu");
    }
}
