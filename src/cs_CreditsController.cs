/*
 * Builds a scrolling credits screen. Start clones one Text template for each string in each of
 * three arrays and stacks the clones below the Canvas position at 30-unit spacing. It starts a
 * MoveUp coroutine for each clone, and MoveImg spawns a logo further down that scrolls the same
 * way. Every scroller adds 0.8 to y each frame while stop is false, so all items keep their
 * spacing as they rise. Music starts through the audio manager singleton, and Escape loads the
 * main menu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class cs_CreditsController : MonoBehaviour
{
    public Text tRole , tName , tThanks;
    public Image logo;
   	bool stop = false;
    int profOffset =20 , nameOffset = 500 , txOffset = 1000;
    public string[] strProfs = new string[]{} , strNames = new string[]{}, strThanks = new string[]{};
    public AudioClip bgm;
    bool once = true , once2nd = true;

    // Use this for initialization
    void Start()
    {
        GameObject parentCanvas = GameObject.Find("Canvas");

        foreach(string item in strProfs)
        {
            profOffset += 30;
            // The clone is placed in world space, and SetParent with worldPositionStays true keeps
            // that position under the canvas.
            Text iRole = Instantiate(tRole, new Vector3(parentCanvas.transform.position.x, parentCanvas.transform.position.y - profOffset, parentCanvas.transform.position.z), Quaternion.identity) as Text;
            iRole.text = item;
            iRole.transform.SetParent(parentCanvas.transform, true);
            StartCoroutine("MoveUp",iRole);
        }

        foreach (string item in strNames)
        {
            nameOffset += 30;
            Text iName = Instantiate(tName, new Vector3(parentCanvas.transform.position.x, parentCanvas.transform.position.y - nameOffset, parentCanvas.transform.position.z), Quaternion.identity) as Text;
            iName.text = item;
            iName.transform.SetParent(parentCanvas.transform, true);
            // Only the first name is tinted green; the flag is cleared after it.
            if (once == true) { once = false;  iName.color = Color.green;  }
            StartCoroutine("MoveUp", iName);
        }

        foreach (string item in strThanks)
        {
            txOffset += 30;
            Text iThx = Instantiate(tThanks, new Vector3(parentCanvas.transform.position.x, parentCanvas.transform.position.y - txOffset, parentCanvas.transform.position.z), Quaternion.identity) as Text;
            iThx.text = item;
            iThx.transform.SetParent(parentCanvas.transform, true);
            // Only the first thanks line is tinted magenta, in the same way as the first name.
            if (once2nd == true) { once2nd = false; iThx.color = Color.magenta; }
            StartCoroutine("MoveUp", iThx);
        }

        StartCoroutine("MoveImg");
        cs_Singleton<cs_AudioManager>.Instance.PlayMusic(bgm, cs_AudioManager.BGMVol, 0f);

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("sn_MainMenu");
        }
    }

    IEnumerator MoveImg()
    {
        GameObject parentCanvas = GameObject.Find("Canvas");
        // The logo starts 250 left of and 1500 below the canvas centre, so it appears after the
        // text groups.
        Image iLogo = Instantiate(logo, new Vector3(parentCanvas.transform.position.x - 250f, parentCanvas.transform.position.y - 1500f, parentCanvas.transform.position.z), Quaternion.identity) as Image;
        iLogo.transform.SetParent(parentCanvas.transform, true);

        while (!stop)
        {
            Vector3 namePos = iLogo.gameObject.transform.position;
            namePos.y += 0.8f;
            iLogo.gameObject.transform.position = namePos;
            // A zero wait resumes on the next frame, so the scroll speed is 0.8 units per frame
            // and changes with frame rate.
            yield return new WaitForSeconds(0);
        }

        yield return new WaitForSeconds(5);
    }
    IEnumerator MoveUp(Text name)
    {
        while(!stop)
        {
            Vector3 namePos = name.gameObject.transform.position;
            namePos.y += 0.8f;
            name.gameObject.transform.position = namePos;
            yield return new WaitForSeconds(0);
        }

        yield return new WaitForSeconds(5);
    }
}
