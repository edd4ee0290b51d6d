/*
 * Sets up the game-over buttons on Start. Restart goes back to the menu through
 * GameController.RestartGame, and share calls ShareScreenshot on a ShareNative component on the
 * share button itself.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameOverPanel : MonoBehaviourEx
{
    public Button ui_shareBtn;
    public Button ui_restartBtn;
    private void Start()
    {
        AutoSetGoProperty<GameOverPanel>(this, gameObject);
        Init();
    }
    private void Init()
    {
        InitEvent();
    }
    private void InitEvent()
    {
        ui_restartBtn.onClick.AddListener(()=> {
            GameController._Instance.RestartGame();
        });
        ui_shareBtn.onClick.AddListener(()=> {
            ui_shareBtn.GetComponent<ShareNative>().ShareScreenshot();
        });
    }
}
