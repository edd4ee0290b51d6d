/*
 * In-game HUD. Its sound button flips the static GameController.isPlayMusic, sets both its own
 * icon and MenuPanel's icon to match, then calls AudioUtil.PlayBg. The test button's listener does
 * nothing.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class GamePanel : MonoBehaviourEx
{
    public CinemachineVirtualCamera cm;
    public Button ui_testBtn;
    public Button ui_soundBtn;
    public MenuPanel menuPanel;
    private int bgIndex; 
    private void Start()
    {
      AutoSetGoProperty<GamePanel>(this, gameObject);
      Init();
    }
    private void Init()
    {
        ui_testBtn.onClick.AddListener(() => {
            
        }); 
        ui_soundBtn.onClick.AddListener(() => {
            GameController.isPlayMusic = !GameController.isPlayMusic;
            if (GameController.isPlayMusic)
            {
                SetSoundPic(true);
                menuPanel.SetSoundPic(true);
            }
            else
            {
                SetSoundPic(false);
                menuPanel.SetSoundPic(false);
            }
            // PlayBg runs after the flag has flipped, whether sound was turned on or off.
            AudioUtil.PlayBg("bg3_01");
        });
    }
    public void SetSoundPic(bool isOn)
    {
        if (isOn)
        {
            // The icons are loaded by name from the Textures/ folder; MenuPanel.SetSoundPic uses
            // the same names, so the two buttons show the same state.
            ui_soundBtn.GetComponent<Image>().SetImageFormLocal( "sound_on", "Textures/");
        }
        else
        {
            ui_soundBtn.GetComponent<Image>().SetImageFormLocal( "sound_off", "Textures/");
        }
    }
}
