/*
 * Moves a truck along a spline using one parameter, ratePositionOnSpline, which starts at 0.5.
 * Each MoveToNextPoint hides the celebration, advances levelInPosition and eases the parameter
 * toward the x of that stage element's BasketPlacement. The player truck reads stage elements from
 * GameManager and initialises its basket mover first; the enemy truck reads them from
 * EnemyManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TruckManager : MonoBehaviour
{
    public SplineMesh.Spline spline;
    public bool isPlayer;
    public GameObject GoalCelebrateElement;
    /// <summary>
    /// Starts at -1, so the first MoveToNextPoint targets element 0; it must stay below the stage
    /// element count.
    /// </summary>
    private int levelInPosition = -1;
    // Start is called before the first frame update
    void Start()
    {
        PlaceFollower();
    }

    public GameObject EnemyPlayer;
    public GameObject ActualBasket;
    public BasketMovementLinear basketMovementLinear;
    private void GetToPosition()
    {
        if (isPlayer)
        {
        basketMovementLinear.Initialise();
            StartCoroutine(PlayerBodyMoveToPointCoroutiene(Camera.main.gameObject.GetComponent<GameManager>().stageElements[levelInPosition].GetComponent<StageElementManager>().BasketPlacement.transform.position));
        }
        else
        {
            StartCoroutine(PlayerBodyMoveToPointCoroutiene(EnemyPlayer.GetComponent<EnemyManager>().stageElements[levelInPosition].GetComponent<StageElementManager>().BasketPlacement.transform.position));
        }

    }
    public void GoalSecured()
    {
        GoalCelebrateElement.SetActive(true);

    }

    public void MoveToNextPoint()
    {
        GoalCelebrateElement.SetActive(false);

        levelInPosition++;
        GetToPosition(); 
    }

    private float ratePositionOnSpline = 0.5f;

    private void PlaceFollower()
    {

        SplineMesh.CurveSample sample = spline.GetSample(ratePositionOnSpline);
        Vector3 eulerAngles = Vector3.zero;
        // The truck's z angle takes the negated sample x, and its y angle the sample y minus 90.
        // Position is set after rotation, so the 0.6 lift follows the new up.
        eulerAngles.z = -1 * sample.Rotation.eulerAngles.x ;
        eulerAngles.y = sample.Rotation.eulerAngles.y-90.0f;

        this.transform.eulerAngles = eulerAngles;
        this.transform.position = sample.location + spline.transform.position + this.transform.up * 0.6f;





    }
    
    private IEnumerator PlayerBodyMoveToPointCoroutiene(Vector3 position)
    {


        float lerpPointForMovement = 0.0f;

        // Places the truck before each wait and once more after the loop, so the final clamped
        // value is shown; the rate reaches position.x after about one second.
        float previousPathPlayerPosition = ratePositionOnSpline;
        while (lerpPointForMovement <= 1.0f)
        {

            PlaceFollower();
            yield return new WaitForSeconds(Time.deltaTime);
            lerpPointForMovement += 1.0f * Time.deltaTime;
            ratePositionOnSpline = Mathf.Lerp(previousPathPlayerPosition, position.x, lerpPointForMovement);
           
        }
        PlaceFollower();
    }

}
