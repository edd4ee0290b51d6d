/*
 * Runs the game flow. The static gameState decides which of the three CanvasGroup panels is shown,
 * and the Show methods switch state and panels. StartGame and RestartGame reset the score, the
 * player and the walls through their singletons. AddScore updates the static SCORE, the best score
 * kept in PlayerPrefs under BestScore, and the score text with its particles and scale pop, and it
 * raises wall difficulty every 200 points. Other components read gameState and call in through
 * _Instance, which is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System;
using Cinemachine;

public class GameController : MonoBehaviour
{
   
    public static GameController _Instance;
    public enum GameState
    {
        Menu,
        Game,
        GameOver,
    }
    /// <summary>
    /// Static, so other classes can read it without a reference; it starts as Menu.
    /// </summary>
    public static GameState gameState = GameState.Menu;
    [Header("CanvasGroups")]
    public CanvasGroup MenuPanel;
    public CanvasGroup GamePanel;
    public CanvasGroup GameOverPanel;

    [Header("ScoreText")]
    public Text scoreText;
    public TextMeshProUGUI ui_bestText;
    public TextMeshProUGUI ui_finaText;

    [Header("VirtualCamera")]
    public CinemachineVirtualCamera cinemaChine;

    [Header("跳字特效")]
    public ParticleSystem norTextParticle;
    public ParticleSystem bigTextParticle;
    [Header("广告")]
    public AdsDemo adsDemo;
    public static int SCORE;
    public static int BESTSCORE; 
    public static bool isPlayMusic = true;
    /// <summary>
    /// Counts points since the last difficulty raise.
    /// </summary>
    private int scoreCount;
    private void Awake()
    {
        _Instance = this;     
    }
    private void Start()
    {
        ShowMenuPanel();
    }
    /// <summary>
    /// 显示菜单页面
    /// </summary>
    public void ShowMenuPanel()
    {
        gameState = GameState.Menu;
        ShowAndHidePanel();
        // The stored best score defaults to 0 when none has been saved yet.
        ui_bestText.text = TransformScoreNum(PlayerPrefs.GetInt("BestScore", 0));
        adsDemo.DestroyBanner();
    }
    /// <summary>
    /// 显示游戏页面
    /// </summary>
    public void ShowGamePanel()
    {
        gameState = GameState.Game;
        ShowAndHidePanel();
        StartGame();
    }
    /// <summary>
    /// 显示游戏结束页面
    /// </summary>
    public void ShowGameOverPanel()
    {
        // gameState is not changed here, so the GameOver panel appears only if the caller has
        // already set gameState to GameOver.
        ShowAndHidePanel();
        ui_finaText.text = TransformScoreNum(SCORE);
        // Range(0, 101) gives 0 to 100, and 0 to 30 covers 31 of those 101 values, so an
        // interstitial shows about 31% of the time.
        if (UnityEngine.Random.Range(0, 101) <= 30)
        {
            adsDemo.ShowInterstitial();
        }
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        adsDemo.RequestBanner();
        adsDemo.RequestInterstitial();
        AudioUtil.PlayBg("bg3_01");
        gameState = GameState.Game;
        Player._Instance.transform.position = Vector3.zero;
        InitGameData();
    }
    private void Update()
    {
        // Rewrites the best score every frame whenever SCORE is equal to it or above it.
        if(SCORE >= PlayerPrefs.GetInt("BestScore", 0))
        {
            PlayerPrefs.SetInt("BestScore", SCORE);
        }
    }
    /// <summary>
    /// 添加分数方法
    /// </summary>
    /// <param name="score"></param>
    public void AddScore(int score)
    {
        // Zero and negative amounts are ignored entirely, with no text or particle update.
        if(score <= 0)
        {
            return;
        }
        SCORE += score;
        if(PlayerPrefs.GetInt("BestScore",0) < SCORE)
        {
            PlayerPrefs.SetInt("BestScore", SCORE);
        }
        scoreCount += score; 
        // On reaching 200 the counter drops to 0, so any overshoot is lost: 190 + 30 resets to 0,
        // not 20.
        if(scoreCount >= 200)
        {
            scoreCount = 0;
            WallManager._Instance.AddDifficult();
        }
        scoreText.text = TransformScoreNum(SCORE);
        norTextParticle.Play();
        // The big effect fires only when the new total is an exact multiple of 10. Going from 8 to
        // 11 skips it.
        if (SCORE % 10 == 0)
        {
            bigTextParticle.Play();
        }
        // Pops the text to 1.3 times its size over 0.05 s, then snaps it back to normal size.
        scoreText.transform.DOScale(Vector3.one * 1.3f, 0.05f).OnComplete(()=> {
            scoreText.transform.localScale = Vector3.one;
        });
    }
    /// <summary>
    /// 撞击震动
    /// </summary>
    /// <param name="amplitudeGain"></param>
    /// <param name="frequencyGain"></param>
    public void Noise(float amplitudeGain,float frequencyGain)
    {
        var noise = cinemaChine.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        noise.m_AmplitudeGain = amplitudeGain;
        noise.m_FrequencyGain = frequencyGain;
        // The shake lasts 0.5 s, after which both gains go back to 0.
        TimerUtil.SetTimeOut(0.5f, () => {
            noise.m_AmplitudeGain = 0;
            noise.m_FrequencyGain = 0;
        });
    }
    private string TransformScoreNum(int score)
    {
        string temp;
        // Totals above 1000 are shown in thousands, rounded to one decimal: 1234 becomes 1.2K,
        // 2000 becomes 2K, and 1000 stays 1000.
        if (score > 1000)
        {
            double kNum = Math.Round((double)score / 1000, 1);
            temp = kNum + "K";
        }
        else
        {
            temp = score + "";
        }
        return temp;

    }
    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void RestartGame()
    {
        // scoreCount is not cleared here; InitGameData clears it when the next game starts.
        ShowMenuPanel();
        ResetGameData();
        Player._Instance.ResetPlayer();
        WallManager._Instance.ResetData();
    }
    private void ResetGameData()
    {
        SCORE = 0;
        scoreText.text = "0";
    }
    /// <summary>
    /// 开始游戏时初始化数据
    /// </summary>
    private void InitGameData()
    {
        scoreCount = 0;
        SCORE = 0;
        WallManager._Instance.RecordLastSpawnPos();
    }
    /// <summary>
    /// 显示或隐藏面板方法
    /// </summary>
    private void ShowAndHidePanel()
    {
        switch (gameState)
        {
            case GameState.Menu:
                EnablePanel(MenuPanel);
                DisablePanel(GamePanel);
                DisablePanel(GameOverPanel);
                break;
            case GameState.Game:
                EnablePanel(GamePanel);
                DisablePanel(MenuPanel);
                DisablePanel(GameOverPanel);
                break;
            case GameState.GameOver:
                EnablePanel(GameOverPanel);
                DisablePanel(GamePanel);
                DisablePanel(MenuPanel);
                break;
        }
    }
    /// <summary>
    /// 开启面板
    /// </summary>
    /// <param name="CG"></param>
    private void EnablePanel(CanvasGroup CG)
    {
        // Alpha, interactable and blocksRaycasts all change together, so a hidden panel also stops
        // catching clicks.
        CG.alpha = 1;
        CG.interactable = true;
        CG.blocksRaycasts = true;
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    /// <param name="CG"></param>
    private void DisablePanel(CanvasGroup CG)
    {
        CG.alpha = 0;
        CG.interactable = false;
        CG.blocksRaycasts = false;
    }
    
}
