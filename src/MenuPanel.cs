/*
 * The start menu. After a 0.01 s delay it shows a gift panel only if no earlier launch has set the
 * flag in PlayerPrefs. It starts a looping hand hint and wires the ship-change, sound and
 * drag-area inputs. Pressing the drag area starts a game unless the gift panel is still active,
 * and the sound button mirrors GamePanel's toggle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class MenuPanel : MonoBehaviourEx
{
    public Transform ui_hand;
    public Button ui_changeBtn;
    public Button ui_soundBtn;
    public Transform ui_drag;
    public Transform ui_Gift;
    public GamePanel gamePanel;
    Vector2 startPos;
    Vector2 lastPos;
    private void Start()
    {
        // AutoSetGoProperty, CheckGift and InitPanel all run inside this delayed callback, not
        // directly in Start.
        TimerUtil.SetTimeOut(0.01f, () => {
            AutoSetGoProperty<MenuPanel>(this, gameObject);
            CheckGift();
            InitPanel();
        });
       
    }

    private void CheckGift()
    {
        // isShowGift is set to 1 the first time the gift shows, so every later launch hides the
        // gift until PlayerPrefs is cleared.
        if (PlayerPrefs.GetInt("isShowGift", 0) == 0)
        {
            ui_Gift.gameObject.SetActive(true);
            PlayerPrefs.SetInt("isShowGift", 1);
        }
        else
        {
            ui_Gift.gameObject.SetActive(false);
        }
    }
    private void InitPanel()
    {
        InitEvent();
    }
    private void InitEvent()
    {

        // The hand hint slides linearly to local x 195 over 1 s and back, without end.
        ui_hand.DOLocalMoveX(195f, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        ui_changeBtn.onClick.AddListener(changeClick);
        // onDown is set with =, so CheckBegin replaces whatever handler it held before.
        EventTriggerListener.Get(ui_drag.gameObject).onDown  = CheckBegin;

        ui_soundBtn.onClick.AddListener(()=> {
            GameController.isPlayMusic = !GameController.isPlayMusic;
            if(GameController.isPlayMusic)
            {
                SetSoundPic(true);
                gamePanel.SetSoundPic(true);
            }
            else
            {
                SetSoundPic(false);
                gamePanel.SetSoundPic(false);
            }
            
            
            AudioUtil.PlayBg("bg3_01");
        });
    }
    public void CheckBegin(GameObject gameObject,BaseEventData eventData)
    {
        // While the gift panel is active, presses on the drag area are ignored, so the game cannot
        // start behind it.
        if (ui_Gift.gameObject.activeInHierarchy)
        {
            return;
        }
        GameController._Instance.ShowGamePanel();          
    }
    public void changeClick()
    {
        Player._Instance.ChangeShip();
    }
    public void SetSoundPic(bool isOn)
    {
        if (isOn)
        {
            ui_soundBtn.GetComponent<Image>().SetImageFormLocal("sound_on", "Textures/");
        }
        else
        {
            ui_soundBtn.GetComponent<Image>().SetImageFormLocal("sound_off", "Textures/");
        }
    }
}
