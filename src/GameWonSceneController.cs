using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameWonSceneController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        MusicSingleton.playAudio("The-Magic-Box_Lopping_Epilogue");
        GameManager.reset();
    }
    /// <summary>
    /// Advances from the victory screen to the credits scene, playing the button sound first.
    /// </summary>
    public void next()
    {
        MusicSingleton.playSoundOnce("button");
        SceneManager.LoadScene("CreditsScene");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
