/*
 * A shared dialog with two fixed buttons and optional extra ones, reached through static methods
 * once Start has cached and hidden the MiscMenu object. init rewrites the texts, replaces the
 * listeners and rebuilds the extra buttons. Every button runs its action, hides the dialog and
 * calls playerMovementLockedByMenu. initConfirmation is the two-button form whose second button
 * only closes.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

public class MiscMenuUIController : MonoBehaviour {
    public static GameObject miscMenu;
    void Start() {
        // GameObject.Find sees only active objects, so MiscMenu must be active at scene start, and
        // init needs this Start to have run.
        miscMenu = GameObject.Find("MiscMenu");
        miscMenu.SetActive(false);
    }
    public static void initConfirmation(string text, string confirmButtonText, UnityAction button1Select) {
        init(text, button1Select, () => { }, confirmButtonText, "Close");
    }
    public static void init(string text, UnityAction button1Select, UnityAction button2Select, string button1 = "Okay", string button2 = "Close", UnityAction[] miscButtons = null, string[] miscButtonText = null, string miscTitle = "") {
        miscMenu.SetActive(true);
        miscMenu.transform.Find("MiscMenuInner").Find("Title").GetComponent<Text>().text = text;
        GameObject button1Go = miscMenu.transform.Find("MiscMenuInner").Find("YesButton").gameObject;
        GameObject button2Go = miscMenu.transform.Find("MiscMenuInner").Find("CloseButton").gameObject;
        button1Go.GetComponentInChildren<Text>().text = button1;
        button2Go.GetComponentInChildren<Text>().text = button2;
        // Drops the callbacks added by the previous init, so each click runs only the latest
        // actions.
        button1Go.GetComponent<Button>().onClick.RemoveAllListeners();
        button1Go.GetComponent<Button>().onClick.AddListener(() => {
            MusicSingleton.playSoundOnce("UI_Quirky1_PurchaseComplete");
            button1Select();
            miscMenu.SetActive(false);
            GameObject.Find("Canvas").GetComponent<UICanvasController>().playerMovementLockedByMenu();
        });
        button2Go.GetComponent<Button>().onClick.RemoveAllListeners();
        button2Go.GetComponent<Button>().onClick.AddListener(() => {
            MusicSingleton.playSoundOnce("decline");
            button2Select();
            miscMenu.SetActive(false);
            GameObject.Find("Canvas").GetComponent<UICanvasController>().playerMovementLockedByMenu();
        });
        miscMenu.transform.Find("MiscMenuInner").Find("SecondTitle").GetComponent<Text>().text = miscTitle;
        // Destroy takes effect at the end of the frame, so the old buttons are still children
        // while the new ones are added.
        foreach (Transform t in miscMenu.transform.Find("MiscMenuInner").Find("ButtonList")) {
            Destroy(t.gameObject);
        }
        if (miscButtons != null && miscButtons.Length > 0) {
            for (int i = 0; i < miscButtons.Length; i++) {
                // Copied per iteration, so each listener calls its own action instead of reading i
                // after the loop has finished.
                var buttonAction = miscButtons[i];
                GameObject go = GameManager.inst("SquareButton");
                go.transform.SetParent(miscMenu.transform.Find("MiscMenuInner").Find("ButtonList"));
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                // When given, miscButtonText needs at least as many entries as miscButtons.
                if (miscButtonText != null) {
                    go.GetComponentInChildren<Text>().text = miscButtonText[i];
                }
                go.GetComponent<Button>().onClick.RemoveAllListeners();
                // Extra buttons play no sound, unlike the two fixed ones.
                go.GetComponent<Button>().onClick.AddListener(() => {
                    buttonAction();
                    miscMenu.SetActive(false);
                    GameObject.Find("Canvas").GetComponent<UICanvasController>().playerMovementLockedByMenu();
                });

            }
        }
    }
    void Update() {

    }
}
