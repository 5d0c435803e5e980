/*
 * Moves a basket back and forth along one of three randomly chosen local-space paths: fixed in
 * place, sideways along z, or down along y. clipPosition is the fraction along fromPoint to
 * toPoint; Update advances it by speed each second and reverses direction at either end.
 * Initialise picks a new path, speed and direction, then a coroutine eases the basket across while
 * isRearranging holds Update off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 该类用于线性移动篮筐位置
/// </summary>
public class BasketMovementLinear : MonoBehaviour
{
    public Vector3 fromPoint;
    public Vector3 toPoint;

    /// <summary>
    /// True moves clipPosition toward 1 (toPoint), false toward 0 (fromPoint).
    /// </summary>
    bool isRight;
    float clipPosition;
    /// <summary>
    /// While true, Update leaves the position to the easing coroutine.
    /// </summary>
    bool isRearranging = false;
    private void Awake()
    {


        //随机选择篮筐的运动方向


        switch (Random.Range(0, 3))
        {
            // Integer Random.Range excludes 3, so only cases 0 to 2 occur. Case 0 gives identical
            // endpoints, so the basket stays still while clipPosition keeps bouncing.
            case 0:
                fromPoint = originalPoint;
                toPoint = originalPoint;
                break;
            case 1:
                fromPoint = farLeft;
                toPoint = farRight;
                break;
            case 2:
                fromPoint = farTop;
                toPoint = farBottom;
                break;
            default:
                break;
        }

        // Only an enabled component gets a random start fraction and direction; the path points
        // are set either way.
        if (this.enabled)
        {
            clipPosition = Random.value;
            transform.localPosition = Vector3.Lerp(fromPoint, toPoint, clipPosition);

            if (Random.value > 0.5f)
            {
                isRight = true;
            }
            else
            {
                isRight = false;
            }
        }



    }

    public void Initialise()
    {
        // Float Random.Range includes both ends, so speed is 0.5 to 1.5 path lengths per second;
        // for example, 1.0 crosses the path in one second.
        speed = Random.Range(.5f, 1.5f);
        switch (Random.Range(0, 3))
        {
            case 0:
                fromPoint = originalPoint;
                toPoint = originalPoint;
                break;
            case 1:
                fromPoint = farLeft;
                toPoint = farRight;
                break;
            case 2:
                fromPoint = farTop;
                toPoint = farBottom;
                break;
            default:
                break;
        }
        // Stops Update from moving the basket until the coroutine has eased it onto the new path.
        // clipPosition is kept, so the new path starts at the same fraction.
        isRearranging = true;
        if (Random.value > 0.5f)
        {
            isRight = true;
        }
        else
        {
            isRight = false;
        }
        StartCoroutine(InitialiseBasketPositionInumerator());
    }
    //这个插值做的不好看，因为和篮筐的位置没有线性关系
    IEnumerator InitialiseBasketPositionInumerator()
    {
        // lerpPoint grows by frame time, so the ease lasts about one second. Each step moves the
        // current position toward the target by the fraction lerpPoint; for example, 0.5 halves
        // the remaining gap.
        for (float lerpPoint = 0; lerpPoint <= 1; lerpPoint += Time.deltaTime)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.Lerp(fromPoint, toPoint, clipPosition), lerpPoint);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Update resumes here and sets the position from the path itself on its next moving frame.
        isRearranging = false;
    }

    //设置篮筐的运动速度
    float speed = 0.75f;

    //篮筐的起点和终点位置设置
    private Vector3 farLeft = new Vector3(-33, -127, -50); //通过设置xyz坐标，控制了篮筐的位置
    /// <summary>
    /// All paths share x = -33: left and right differ only in z, top and bottom only in y, and
    /// originalPoint equals farTop.
    /// </summary>
    private Vector3 farRight = new Vector3(-33, -127, 50);//可以指定篮筐出现的位置
    private Vector3 farTop = new Vector3(-33, -127, 0);
    private Vector3 farBottom = new Vector3(-33, -223, 0);
    private Vector3 originalPoint = new Vector3(-33, -127, 0);

    public void PlayerHitAnimation(Vector3 pos)
    {
    }

    void Update()
    {

        if (!isRearranging)
        {

            if (!isRight)
            {
                if (clipPosition <= 0)
                {
                    isRight = true;
                }
                else
                {
                    // clipPosition can pass the end by one frame's step; for example, 0.02 - 1.0 *
                    // 0.05 gives -0.03. Lerp clamps t to 0..1, so the basket sits at the endpoint
                    // and the next frame reverses direction.
                    clipPosition -= speed * Time.deltaTime;
                    transform.localPosition = Vector3.Lerp(fromPoint, toPoint, clipPosition);
                }
            }
            else
            {
                if (clipPosition >= 1)
                {
                    isRight = false;
                }
                else
                {
                    clipPosition += speed * Time.deltaTime;
                    transform.localPosition = Vector3.Lerp(fromPoint, toPoint, clipPosition);
                }
            }
        }
    }
}
