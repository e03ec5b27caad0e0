/*
 * An exit object that, when the player acts on it, opens a menu offering to go on to the next zone
 * or to replay an earlier one; other actors are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ExitSelect : ObjectEntity
{
    public override void actedUpon(Actor a)
    {
        if(a is PlayerController) {
            List<UnityAction> actions = new List<UnityAction>();
            List<string> displayStrings = new List<string>();
            // Offers one button per zone below topLevel, each labeled from levelNameProper.
            for (int i = 0; i < GameManager.topLevel; i++) {
                // Copies the loop index so each lambda keeps its own zone number instead of
                // sharing the loop variable.
                int tempInt = i;
                actions.Add(new UnityAction(() => {                 
                    GameManager.currentLevel = tempInt;
                    GameManager.floors = 0;
                    GameManager.firstVisitToRestPoint = true;
                    UnityEngine.SceneManagement.SceneManager.LoadScene("GameplayScene");
                }));
                displayStrings.Add(LevelGenerator.levelNameProper[i]);
            }
            // Confirming resets floors, saves the player's data and loads the gameplay scene at
            // topLevel; declining does nothing.
            MiscMenuUIController.init("Select a previous Zone? You will not be able to return to the Inn until you defeat the boss again. But it is a great way to stock up on supplies, and level up.", new UnityAction(() => {
                GameManager.floors = 0;
                GameManager.currentLevel = GameManager.topLevel;
                GameManager.firstVisitToRestPoint = true;
                FileHandler.Instance.Save(GameManager.player.GetComponent<PlayerController>().getPlayerSaveData());
                UnityEngine.SceneManagement.SceneManager.LoadScene("GameplayScene");
            }), new UnityAction(()=> {
                //None
            }), "Yes, let's go!", "No, not yet...", actions.ToArray(), displayStrings.ToArray(), "Or Proceed to Next Zone?");
        }    
    }


    private void Update()
    {

    }
}
