using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The game scene's canvas. Its children 0 to 4 are the start, driving, pause, game over and win
/// panels, in the order of M.ScrGame from GAMESTART.
/// </summary>
public class GameCanvas : MonoBehaviour
{
    void Start()
    {
        SetScreen();
    }

    public void SetScreen()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == M.Scr - M.ScrGame.GAMESTART);
        }
        // The over and win panels show the round's bonus coins.
        transform.GetChild(3).GetComponent<Text>().text = "Bonus " + M.Bounc;
        transform.GetChild(4).GetComponent<Text>().text = "Bonus " + M.Bounc;
    }

    public void Play()
    {
        // The time goal and the HUD clock count from the start of the round.
        if (M.Scr == M.ScrGame.GAMESTART)
        {
            M.mTime = Time.timeSinceLevelLoad;
        }
        M.Scr = M.ScrGame.GAMEPLAY;
        Time.timeScale = 1;
        SetScreen();
    }

    public void Home()
    {
        M.Scr = M.ScrGame.GAMEMENU;
        SceneManager.LoadScene(0);
    }
}
