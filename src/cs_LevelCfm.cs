/*
 * Fills the level confirmation panel for the level last chosen in cs_FuncLevelSelect. It decides
 * whether that level is locked by progression or, for levels 15 and 30, by total cheese. It then
 * shows either the locked panel with the reason or the unlocked panel with the saved score and
 * three cheese icons. UponClicked reads cs_FuncLevelSelect.currentLevel and totalCollectedCheese,
 * both of which nextLevel sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class cs_LevelCfm : MonoBehaviour {	
	public GameObject thirdPanel;	
	public GameObject unlockedPanel;
	public GameObject lockedPanel;
	int numberCheese;

	int scoreText;
	public GameObject cheeseProgPanel;
	int[] cheeseInt;
	bool levelStatus;
	int levelNumber;

	public void UponClicked(){
		levelNumber = cs_FuncLevelSelect.currentLevel;
		
		cs_MenuFunctions.levelProgression = cs_ArrayPrefs.LoadLevelProg();
		
		// With no saved progress, level 1 still counts as unlocked.
		if (cs_MenuFunctions.levelProgression < 1)
		{
			cs_MenuFunctions.levelProgression = 1;
		}
		
		//progression
		
		levelStatus = false;
		cheeseProgPanel.SetActive(false);
		//collectible
		cheeseInt = new int[3];
		for (int i = 0; i < 3; i++)
		{
			cheeseInt[i] = cs_ArrayPrefs.LoadInfoCollected("sn_Stage"+levelNumber+"Cheese"+i);
		}
		//displays the correct level as text

        GameObject.Find("Level Text").GetComponent<Text>().text = "Level " + levelNumber;


        if (cs_MenuFunctions.levelProgression >= levelNumber) 
		{
			levelStatus =true;
		}
		else
		{
			levelStatus =false;
			unlockedPanel.SetActive(false);
			lockedPanel.SetActive(true);
			GameObject.Find ("level progression").GetComponent<Text>().text = "Complete Level "+(levelNumber -1);
		}

        // This runs after the progression test, so a level locked both ways shows the progression
        // message and the cheese message together.
        if (levelNumber == 15 || levelNumber == 30)// cheese progression
        {
            cheeseCheck();
        }
	
		if(levelStatus) // only checks the level first, then if the player has not got enough cheese do they show up
		{

			lockedPanel.SetActive(false);
			unlockedPanel.SetActive(true);
			RetrieveInfo();
			ChangeCheese();
			GameObject.Find("Score Text").GetComponent<Text>().text = scoreText.ToString();	
            
		}
		
		
	}

    void cheeseCheck()
    {
        int collected = 0;
        int toFind = 0;

        switch (levelNumber)
        {
            case 15:
                toFind = 33;
                break;
            case 30:
                toFind = 69;
                break;
        }
        // Any levelNumber other than 15 or 30 leaves toFind at 0, which never locks.
        if (cs_FuncLevelSelect.totalCollectedCheese < toFind)
        {
            levelStatus = false;
            unlockedPanel.SetActive(false);
            lockedPanel.SetActive(true);
            cheeseProgPanel.SetActive(true);

            cheeseProgPanel.GetComponent<Text>().text = "Collect " + toFind + " cheese! \n" +
        "You have " + cs_FuncLevelSelect.totalCollectedCheese + " cheese.";
        }

       
    }
	void RetrieveInfo()
	{
		//get the score here
		scoreText = cs_ArrayPrefs.LoadLevelScore("sn_Stage"+levelNumber.ToString());
	}
	
	void ChangeCheese(){
		//code to change cheese outline
		for (int i = 0; i < 3; i++)
		{
			GameObject Cheese_go = GameObject.Find("Cheese"+(i+1));
			// A saved value of 0 shows the cheese as a black silhouette, and any other value, not
			// just 1, shows it white.
			if(cheeseInt[i] == 0)
				Cheese_go.GetComponent<Image>().color = Color.black;
			else
				Cheese_go.GetComponent<Image>().color = Color.white;
		}
	}
}
