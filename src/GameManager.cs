/*
 * Coordinates the player's run against the enemy across stage elements, and drives the camera, the
 * crown and the result screens. Start spawns the first basket, moves the enemy truck and, after
 * 0.5 s, starts both the enemy and the player. Each GoalScored spawns the current stage's basket
 * and moves the player to the next one, flagging the last. GameEnded shows a result only once and
 * only for outcomes that fit the bonus flag, saves progress to PlayerPrefs and calls the ad
 * manager by level parity. LateUpdate trails the camera during the bonus and gives the crown to
 * the leading truck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject PlayerTruck;
    public GameObject EnemyTruck;

    public GameObject Player;
    public GameObject Enemy;

    /// <summary>
    /// The x of the last element's PlayerPositionObject is taken as the full track length for
    /// progress markers and percentages.
    /// </summary>
    public List<GameObject> stageElements;
    /// <summary>
    /// The player's stage index. It is separate from EnemyManager's own counter and from the saved
    /// currentGameLevel.
    /// </summary>
    private int currentLevel;
    private int currentStage;
    private int totalLevel = 5;
    /// <summary>
    /// Cleared by the first accepted GameEnded, so results appear only once.
    /// </summary>
    public bool isPlaying = true;

    /// <summary>
    /// Once set, LateUpdate trails the camera after the player's body. Nothing here clears it.
    /// </summary>
    public bool followPlayerBall;
    private bool bonusBallLaunched;

    /// <summary>
    /// Subtracted from the body's position to give the camera's target spot.
    /// </summary>
    private Vector3 bonusBuffer = new Vector3(7.2f, -6f, 9.8f);
    public GameObject Crown;
    private Vector3 crowPositionRespectToHumanBody = new Vector3(0.71f, 1.05f, 0.1189725f);

    public GameObject LevelPositionPlayerImage;
    public GameObject LevelPositionEnemyImage;
    public GameObject LevelStartPosImageHelper;
    public GameObject LevelEndPosImageHelper;

    public GameObject CelebrationObject;
    /// <summary>
    /// Decides which outcome GameEnded accepts and which reload path RestartLevel uses.
    /// </summary>
    private bool hasPlayerBonusReached;

    /// <summary>
    /// Saved under the PlayerPrefs key "Level", which defaults to 1.
    /// </summary>
    private int currentGameLevel;

    public void CameraSharePerusu()
    {
        StopCoroutine("Shake");
        StartCoroutine(Shake(.035f, .2f));
    }

    /// <summary>
    /// Time runs at quarter speed while shaking, and elapsed uses scaled deltaTime. A 0.035 s
    /// duration therefore lasts about 0.14 s of real time. Offsets go to y and z only, and the
    /// position and timeScale 1 are restored afterwards.
    /// </summary>
    IEnumerator Shake(float duration, float magnitude)
    {
        Time.timeScale = 0.25f;
        Vector3 originalPos = transform.localPosition;
        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(originalPos.x, originalPos.y + x, originalPos.z + y);

            elapsed += Time.deltaTime;

            yield return null;
        }

        transform.localPosition = originalPos;
        Time.timeScale = 1;
    }
    public GameObject Result_UI_LevelCompleted;
    public GameObject Result_UI_LevelFailed;
    public TextMeshProUGUI Result_UI_PercentageText;
    public TextMeshProUGUI Result_UI_BonusText;

    public void RestartLevel()
    {
        AdManager.manager.ShowBannerVideoBtAd();
        // After the bonus is reached a random scene is opened. Otherwise the active scene is
        // reloaded.
        if (hasPlayerBonusReached)
        {
            GameSetUpManager.Instance.OpenLevel();
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    public Text CurrentLevelText;
    public Text NextLevelText;
    void Awake()
    {
        currentLevel = 0;
        currentGameLevel = PlayerPrefs.GetInt("Level", 1);
        CurrentLevelText.text = currentGameLevel.ToString();
        NextLevelText.text = (currentGameLevel + 1).ToString();
        LevelPositionPlayerImage.GetComponent<RectTransform>().position = LevelStartPosImageHelper.GetComponent<RectTransform>().position;
        LevelPositionEnemyImage.GetComponent<RectTransform>().position = LevelStartPosImageHelper.GetComponent<RectTransform>().position;
    }

    /// <summary>
    /// The marker is placed at currentPosition divided by the track length along the start-to-end
    /// helpers. For example, 30 of 120 puts it a quarter of the way along. Vector3.Lerp clamps the
    /// fraction to 0–1.
    /// </summary>
    public void CalculatePositionInUI(float currentPosition, bool isPlayer)
    {
        float totalPosition;

        if (isPlayer)
        {
            totalPosition = stageElements[stageElements.Count - 1].GetComponent<StageElementManager>().PlayerPositionObject.transform.position.x;
            LevelPositionPlayerImage.GetComponent<RectTransform>().position = Vector3.Lerp(LevelStartPosImageHelper.GetComponent<RectTransform>().position, LevelEndPosImageHelper.GetComponent<RectTransform>().position, currentPosition / totalPosition);
        }
        else
        {
            totalPosition = stageElements[stageElements.Count - 1].GetComponent<StageElementManager>().PlayerPositionObject.transform.position.x;
            LevelPositionEnemyImage.GetComponent<RectTransform>().position = Vector3.Lerp(LevelStartPosImageHelper.GetComponent<RectTransform>().position, LevelEndPosImageHelper.GetComponent<RectTransform>().position, currentPosition / totalPosition);
        }
    }

    public void GameEnded(bool isWon, float ratePositionOnSpline)
    {
        // A loss counts only before the bonus is reached, and a win only after it. An enemy's loss
        // call made after the player reached the bonus is therefore ignored.
        if ((isPlaying && !isWon && !hasPlayerBonusReached) || (isPlaying && isWon == true && hasPlayerBonusReached))
        {
            isPlaying = false;
            if (isWon)
            {
                Result_UI_LevelCompleted.SetActive(true);
                Result_UI_BonusText.text = "x" + ratePositionOnSpline;
                // The level is incremented before the parity check, so the check applies to the
                // newly saved level.
                currentGameLevel++;
                PlayerPrefs.SetInt("Level", currentGameLevel);

                // On even levels the full-screen ad call runs only when OkOpen is true, which
                // clears it and resets timer to timerMax. Odd levels call the banner method
                // instead.
                if (currentGameLevel % 2 == 0)
                {
                    if (AdManager.manager.OkOpen == true)
                    {
                        AdManager.manager.OkOpen = false;
                        AdManager.manager.timer = AdManager.manager.timerMax;
                        AdManager.manager.WatchFullViderAd();
                    }
                }
                else
                {
                    AdManager.manager.ShowBannerVideoBtAd();
                }

            }
            else
            {
                Result_UI_LevelFailed.SetActive(true);
                var totalPosition = stageElements[stageElements.Count - 1].GetComponent<StageElementManager>().PlayerPositionObject.transform.position.x;
                // Scaled by 99.9 and truncated by the int cast. A rate of 60 of 120 gives 49.95,
                // shown as "49%".
                var playerRate = ((Player.GetComponent<PlayerMovement>().GetRatePositionOnSpline() / totalPosition) * 99.9f);
                Result_UI_PercentageText.text = (int)playerRate + "%";
                if (currentGameLevel % 2 == 0)
                {
                    if (AdManager.manager.OkOpen == true)
                    {
                        AdManager.manager.OkOpen = false;
                        AdManager.manager.timer = AdManager.manager.timerMax;
                        AdManager.manager.WatchFullViderAd();
                    }
                }
                else
                {
                    AdManager.manager.ShowBannerVideoBtAd();
                }
            }
        }
    }

    private void Start()
    {
        StartCoroutine("StartPlayerInitialMovementAfterSomeTime");
    }

    /// <summary>
    /// The first basket is spawned and the enemy truck starts moving, and only after half a second
    /// do both racers begin.
    /// </summary>
    IEnumerator StartPlayerInitialMovementAfterSomeTime()
    {
        stageElements[currentLevel].GetComponent<StageElementManager>().SpawnBasketForThisElement();
        EnemyTruck.GetComponent<TruckManager>().MoveToNextPoint();
        yield return new WaitForSeconds(0.5f);
        Enemy.GetComponent<EnemyManager>().StartGame();
        Player.GetComponent<PlayerMovement>().PlayerBodyMoveToPoint(stageElements[currentLevel].GetComponent<StageElementManager>().PlayerPositionObject.transform.position, false);
    }
    public void DisableStageElementColliders()
    {

        stageElements[currentLevel].GetComponent<StageElementManager>().DisableColliders();
    }

    public void GoalScored()
    {
        CameraSharePerusu();
        DisableStageElementColliders();
        stageElements[currentLevel].GetComponent<StageElementManager>().GoalPassedAnimations();
        // Started by name after the shake, the collider shutdown and the goal animations.
        StartCoroutine("GoalScoreCoroutiene");
    }

    public void CalculateBallFollowForBonusLevel()
    {
        followPlayerBall = true;
    }
    IEnumerator GoalScoreCoroutiene()
    {


        yield return new WaitForSeconds(1f);
        // The basket is spawned for the stage just cleared, since currentLevel is incremented
        // afterwards.
        stageElements[currentLevel].GetComponent<StageElementManager>().SpawnBasketForThisElement();
        yield return new WaitForSeconds(0.5f);

        currentLevel++;
        // Reaching the last index passes true for the move. With five elements, a goal at index 3
        // moves the player to index 4 with true.
        if (currentLevel >= stageElements.Count - 1)
        {
            Player.GetComponent<PlayerMovement>().PlayerBodyMoveToPoint(stageElements[currentLevel].GetComponent<StageElementManager>().PlayerPositionObject.transform.position, true);
        }
        else
        {
            Player.GetComponent<PlayerMovement>().PlayerBodyMoveToPoint(stageElements[currentLevel].GetComponent<StageElementManager>().PlayerPositionObject.transform.position, false);
        }
    }

    public void BonusPositionReached()
    {
        hasPlayerBonusReached = true;
        CelebrationObject.SetActive(true);
    }

    private void LateUpdate()
    {
        if (followPlayerBall)
        {
            // Lerping by deltaTime*5 each frame eases the camera toward its target instead of
            // snapping.
            transform.position = Vector3.Lerp(transform.position, Player.GetComponent<PlayerMovement>().HumanBody.transform.position - bonusBuffer, Time.deltaTime * 5f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, new Vector3(20f, 50, 0), Time.deltaTime * 5f);
        }

        // The enemy's truck gets the crown only when strictly ahead on x. Ties go to the player.
        if (EnemyTruck.transform.position.x > PlayerTruck.transform.position.x)
        {
            Crown.transform.parent = EnemyTruck.transform;
            Crown.transform.localPosition = crowPositionRespectToHumanBody;
        }
        else
        {
            Crown.transform.parent = PlayerTruck.transform;
            Crown.transform.localPosition = crowPositionRespectToHumanBody;
        }
    }
}
