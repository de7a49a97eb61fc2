/*
 * Drives the level-select screen: it collects the numbered level buttons, paints each unlocked one
 * with its cheese and stopwatch progress from saved data, and turns a button click into either a
 * scene load or a confirmation window that says what is missing. Start builds the button list,
 * wires one click listener per button and calls LevelSel once, and LevelSel can be called again
 * later to repaint. The statics currentLevel and totalCollectedCheese are written in nextLevel and
 * read by cs_LevelCfm when it fills its panels. A cheat key lets nextLevel skip every check.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class cs_FuncLevelSelect : MonoBehaviour
{

    /// <summary>
    /// When Start builds this list, index i holds the button named "Level i+1".
    /// </summary>
    public List<GameObject> buttons_go;
    private GameObject imageSwap;
    public GameObject confirmationWindow;
    public static int currentLevel;
    public static int totalCollectedCheese;

    public Sprite lockedImage;
    bool cheatCode = false;
    public GameObject unlockText;
    void Start()
    {
        // LevelSel gets the cs_GetImages component from this object to pick each button's cheese
        // sprite.
        imageSwap = GameObject.Find("MainMenuController");

        if (buttons_go.Count == 0)
        {
            buttons_go = new List<GameObject>();


            // The tag count only decides how many names to look up, so every tagged button must be
            // named "Level 1" to "Level N" or Find returns null.
            for (int i = 1; i < GameObject.FindGameObjectsWithTag("LevelSelButtons").Length + 1; i++)
            {
                GameObject button = GameObject.Find("Level " + i);
                addingButtons(button, i);
                buttons_go.Add(button);
            }


        }
        LevelSel();

        // Keeps this object, and with it the cheatCode flag, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);


    }

    void addingButtons(GameObject button, int level)
    {
        // Passing level through a parameter gives each lambda its own copy, so button 3 always
        // calls nextLevel(3).
        button.GetComponent<Button>().onClick.AddListener(() => { nextLevel(level); });
    }

    void Update()
    {
        //Enable cheatcode
        if (Input.GetKeyUp(KeyCode.Alpha0))
        {
            // Stays set for the life of this object, since nothing here clears it.
            cheatCode = true;
            unlockText.SetActive(true);
        }
    }


    public void LevelSel()
    {

        totalCollectedCheese = 0;
        // When the menu asks for a progress reset, every button is put back to its locked look,
        // then the flag is cleared so this runs once per request.
        if (cs_MenuFunctions.resetProgress)
        {

            for (int i = 0; i < buttons_go.Count; i++)
            {
                buttons_go[i].GetComponent<Image>().overrideSprite = lockedImage;



                foreach (Transform child in buttons_go[i].transform)
                {
                    if (child.name == "spr_LevelSelectLock")
                    {
                        child.GetComponent<Image>().enabled = true;
                    }
                    if (child.name == "Stopwatch-Image")
                    {
                        child.GetComponent<Image>().color = Color.black;
                        child.GetComponent<Image>().enabled = false;
                    }
                }
                if (buttons_go[i].GetComponent<Animation>().isPlaying)
                {
                    buttons_go[i].GetComponent<Animation>().enabled = false;
                }
            }
            cs_MenuFunctions.resetProgress = false;


        }



        // Only the first LoadLevelProg() levels are unlocked, capped at the button count; a
        // progression of 4 repaints buttons 0 to 3.
        for (int i = 0; i < cs_ArrayPrefs.LoadLevelProg() && i < buttons_go.Count; i++)
        {

            int collectedCount = 0;
            int[] LevelCheese = new int[3];
            for (int j = 0; j < 3; j++)
            {
                // Each cheese of a stage is saved as its own value, and only a value of exactly 1
                // counts as collected below.
                LevelCheese[j] = cs_ArrayPrefs.LoadInfoCollected("sn_Stage" + (i + 1) + "Cheese" + j);
            }

            for (int k = 0; k < 3; k++)
            {
                if (LevelCheese[k] == 1)
                {
                    collectedCount++;
                }
            }

            // Every pass writes the same saved total, so the label only changes when at least one
            // level is unlocked.
            GameObject.Find("cheese text").GetComponent<Text>().text = "x " + cs_ArrayPrefs.LoadInfoCollected("totalCheese");




            // Integer maths maps 0, 1, 2, 3 cheeses to 0, 3, 6, 10 (2*10/3 = 6), the only keys for
            // which ChangeSprite returns a sprite.
            buttons_go[i].GetComponent<Image>().overrideSprite = imageSwap.GetComponent<cs_GetImages>().ChangeSprite(collectedCount * 10 / 3);

            foreach (Transform child in buttons_go[i].transform)
            {

                int time;
                if (child.name == "spr_LevelSelectLock")
                {
                    child.GetComponent<Image>().enabled = false;

                }
                if (child.name == "Text")
                {
                    child.GetComponent<Text>().text = (i + 1).ToString();

                }
                if (child.name == "Stopwatch-Image")
                {
                    // A saved time of 1 shows a white stopwatch and 2 a yellow one, while other
                    // values leave it as it was.
                    time = cs_ArrayPrefs.LoadInfoCollected("sn_Stage" + (i + 1) + "Time");
                    if (time == 1)
                    {
                        child.GetComponent<Image>().color = Color.white;
                        child.GetComponent<Image>().enabled = true;
                    }
                    else if (time == 2)
                    {
                        child.GetComponent<Image>().color = Color.yellow;
                        child.GetComponent<Image>().enabled = true;
                    }
                }

            }


            // Only the highest unlocked level, the one matching the saved progression, gets its
            // animation switched on.
            if (i + 1 == cs_ArrayPrefs.LoadLevelProg())
            {

                buttons_go[i].GetComponent<Animation>().enabled = true;

            }

        }
    }

    void nextLevel(int level)
    {
        totalCollectedCheese = cs_ArrayPrefs.LoadInfoCollected("totalCheese");
        bool isCheeseAvail = false;
        currentLevel = level;
        // The scene index is the level plus two, so level 1 loads build index 3, and both
        // controllers receive this index rather than the level number.
        int toLoad = currentLevel + 2;

        cs_MenuFunctions.toGoLevel = toLoad;
        cs_Gamecontroller.currentLevel = toLoad;

        // The cheat path resets the same game-controller state as a normal start and loads at
        // once, skipping the progression and cheese checks.
        if (cheatCode == true)
        {
            cs_Gamecontroller.introEnded = false;
            cs_Gamecontroller.dialogue = true;
            cs_Event1Trigger.firstDialogue = false;
            cs_Gamecontroller.deathCount = 0;
            cs_Gamecontroller.introAnimationEnded = false;
            cs_Gamecontroller.exitBool = true;
            Application.LoadLevel(toLoad);
            return;
        }

        isCheeseAvail = true;
        bool isProgressionAvail = false;

        if (level <= cs_ArrayPrefs.LoadLevelProg())
        {
            isProgressionAvail = true;

        }
        else
        {
            isProgressionAvail = false;

        }
        // && binds tighter than ||, so this reads as (level 15 with under 33 cheese) or (level 30
        // with under 69); cs_LevelCfm.cheeseCheck uses the same thresholds.
        if (level == 15 && totalCollectedCheese < 33 || level == 30 && totalCollectedCheese < 69)
        {
            isCheeseAvail = false;

        }

        if (isProgressionAvail && isCheeseAvail)
        {
            cs_Gamecontroller.introEnded = false;
            cs_Gamecontroller.dialogue = true;
            cs_Event1Trigger.firstDialogue = false;
            cs_Gamecontroller.deathCount = 0;
            cs_Gamecontroller.introAnimationEnded = false;
            cs_Gamecontroller.exitBool = true;
            Application.LoadLevel(toLoad);
        }
        else
        {
            // Any failed check opens the window, and the messages below name each check that
            // failed.
            confirmationWindow.SetActive(true);
        }


        if (!isProgressionAvail)
        {
            GameObject.Find("LackLevelProg").GetComponent<Text>().text = "Complete Level " + (level - 1).ToString();
        }

        if (!isCheeseAvail)
        {
            GameObject.Find("LackCheese").GetComponent<Text>().text = "Please collect more cheese!";
        }

    }

    /// <summary>
    /// Empties both messages so a later failed click shows only its own reasons, then hides the
    /// window.
    /// </summary>
    public void resetWindow()
    {
        GameObject.Find("LackLevelProg").GetComponent<Text>().text = string.Empty;
        GameObject.Find("LackCheese").GetComponent<Text>().text = string.Empty;
        confirmationWindow.SetActive(false);
    }

    public void backWindow()
    {
        Application.LoadLevel("sn_MainMenu");
    }



}
