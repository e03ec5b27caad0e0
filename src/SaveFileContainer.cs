/*
 * Handles a click on a save slot: it picks the save id, sets whether the title scene continues a
 * game, and fills the details panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveFileContainer : MonoBehaviour
{
    public PlayerSaveData saveData = null;

    private void Start()
    {

    }

    public void onClick()
    {
        // A null saveData means an empty slot: a fresh id is generated, continuing is off, the
        // delete button is hidden and new-game text is shown.
        bool validSaveData = (saveData != null);
        GameManager.saveId = validSaveData ? saveData.saveId : GameManager.GenerateUniqueId();
        Debug.Log("Save ID is now " + GameManager.saveId);
        GameObject.Find("Canvas").GetComponent<TitleSceneController>().isContinue = validSaveData;

        var saveDetailsInner = GameObject.Find("SaveDetailsInner");
        saveDetailsInner.transform.Find("Image").gameObject.SetActive(true);
        saveDetailsInner.transform.Find("Image").Find("DeleteButton").gameObject.SetActive(validSaveData);
        saveDetailsInner.transform.Find("Text").GetComponent<Text>().text = (saveData == null ? "Start a brand new game from Square One!" : saveData.ToString());
    }

    private void Update()
    {
        
    }
}
