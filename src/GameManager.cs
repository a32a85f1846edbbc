/*
 * Holds one game session's state and exposes it through a static Instance set in Awake. GameStart
 * activates the player, resets the camera and player positions, and starts enemy spawning.
 * GameOver stops spawning, saves the best score and reports it to the leaderboard. While a game
 * runs, FixedUpdate turns the camera's height into the score. GamePause flips Time.timeScale
 * between 0 and 1, and ShakeCamera plays a rotation shake that is restored to identity when it
 * finishes.
 */
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    //===================================================================================================
    // 코드 본문
    //===================================================================================================

    public static GameManager Instance { get; private set; }

    [Header("Common")]
    public CameraFollowTarget cameraFollow;
    public Transform cameraTrans;
    public Submarine player;
    public EnemySpawnManager enemySpawnManager;

    [Header("InGame")]
    public bool isPaused = false;
    public bool isGameStart = false;
    public int score = 0;
    public int gameGetCoin = 0;
    float prevCameraPosY = -99f;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        player.gameObject.SetActive(false);
    }


    public void ShakeCamera()
    {
        // 플레이어가 Hit 했을 때 카메라 연출 ( 코드 )
        if (cameraTrans)
        {
            cameraTrans.DOKill();
            // DOKill stops any earlier shake first so two hits never run overlapping tweens.
            // OnComplete then puts the rotation back to identity.
            cameraTrans.DOShakeRotation(0.4f, 0.8f, 100, 90, true).OnComplete(() =>
            {
                cameraTrans.rotation = Quaternion.identity;
            });
        }
    }

    public void GameStart()
    {
        player.gameObject.SetActive(true);

        Reset();
        cameraTrans.position = new Vector3(0, 0, -10);
        enemySpawnManager.SpawnStart();

        score = 0;
        gameGetCoin = 0;
        isGameStart = true;
    }

    public void GameOver()
    {
        enemySpawnManager.GameOver();

        PlayerInfo.Instance.ScoreSave(); // 최고기록 갱신
        SocialPlatformManager.Instance.ScoreReport(); // 리더보드에 점수 갱신

        isGameStart = false;
    }

    public void Reset()
    {
        cameraFollow.Reset();
        cameraTrans.position = new Vector3(0, 0, -10);
        player.transform.position = new Vector3(0f, 1f, 0f);

        player.Reset();
    }




    void FixedUpdate()
    {
        if(!isGameStart) return;

        var currnetCameraPosY = cameraTrans.position.y;
        // A camera at or below zero height leaves the score unchanged.
        if(currnetCameraPosY <= 0) return;
        if(prevCameraPosY != currnetCameraPosY)
        {
            // The score is the camera height times ten, truncated, so a height of 3.47 gives 34.
            score = (int)(currnetCameraPosY * 10);
            prevCameraPosY = currnetCameraPosY;
        }
    }




    public bool GamePause()
    {
        if (!isPaused)
        {
            // A time scale of 0 halts fixed-step updates, so scoring also stops while paused.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }

        isPaused = !isPaused;
        return isPaused;
    }

}
