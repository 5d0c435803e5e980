/*
 * Controls a ball carried by a player body. Drag input aims and sizes a launch, collisions decide
 * a goal or a return, and coroutines carry the ball back. While idle, the ball is parented to
 * HumanBody at restPositionWithRespectToHumanBody. hasLaunched gates input: it is set true at
 * launch and set false again only when a return or move coroutine finishes. FixedUpdate places the
 * body on the spline at ratePositionOnSpline, so moving the body means changing that value.
 * GameManager on the main camera receives goal, bonus and end-of-game events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{

    private float launchSpeed=17.5f;
    public GameObject ParticleSystemObject;
    private Vector3 startPosition;
    private bool isPressed;
    private ParticleSystem arrowParticleSystem;
    /// <summary>
    /// Starts true, so Update ignores input until a move or return coroutine finishes and sets it
    /// false.
    /// </summary>
    private bool hasLaunched = true;
    /// <summary>
    /// Impulse size computed in each aiming frame and kept until release; capped at launchSpeed.
    /// </summary>
    private float ballForce;

    public GameObject TrailObject1;
    public List<Collider> HumanBodyColliders;
    public GameObject SplineObject;


    void Awake()
    {
        arrowParticleSystem = ParticleSystemObject.GetComponent<ParticleSystem>();

        this.transform.parent = HumanBody.transform;
        this.transform.localPosition = restPositionWithRespectToHumanBody;

        // Zero means the body has not moved yet, so the first PlayerBodyMoveToPointCoroutiene
        // snaps the ball to rest instead of easing it there.
        ratePositionOnSpline = 0.0f;
        this.GetComponent<MeshRenderer>().material.color = goodBallColor;
        TrailObject1.GetComponent<ParticleSystem>().startColor = Color.white;

        spline = SplineObject.GetComponent<SplineMesh.Spline>();
    }
    private float ratePositionOnSpline;
    private SplineMesh.Spline spline;
    private Collider GoalCollisionCollider;
    private bool hasScore;
    private bool isBonusThrow;
    /// <summary>
    /// Runs the move as a coroutine so it spans frames. The x of position is used as the spline
    /// parameter, not as a world coordinate.
    /// </summary>
    public void PlayerBodyMoveToPoint(Vector3 position,bool BonusLevel)
    {
        StartCoroutine(PlayerBodyMoveToPointCoroutiene(position, BonusLevel));
    }

    private Color goodBallColor = new Color(198f / 255f, 41f / 255f, 13.0f / 255f);
    private Color badBallColor = new Color(0, 255.0f/255.0f, 64.5f/255.0f);

    /// <summary>
    /// Runs after a floor landing without a goal, or when the stuck timer expires. After one second
    /// it makes the ball kinematic and tints it, eases it back onto the body, then allows launching
    /// again.
    /// </summary>
    private IEnumerator PlayerReturnBall()
    {
        yield return new WaitForSeconds(1.0f);

        
        this.GetComponent<MeshRenderer>().material.color = badBallColor;
        TrailObject1.GetComponent<ParticleSystem>().startColor = badBallColor;


        Rigidbody rigidBody = this.GetComponent<Rigidbody>();
        rigidBody.velocity = Vector3.zero;
        rigidBody.isKinematic = true;

        float lerpPointForMovement = 0.0f;
           

        // Each step adds deltaTime to t and lerps from the current position, so the easing speeds
        // up and ends in about one second. Once within 0.005 local units, t becomes 1.1; Lerp
        // clamps that to 1, so the last step lands exactly at rest.
        while (lerpPointForMovement <= 1.0f)
        {
            // Waits about one frame.
            yield return new WaitForSeconds(Time.deltaTime);
            this.transform.parent = HumanBody.transform;
            lerpPointForMovement += 1.0f * Time.deltaTime;
            if (Mathf.Abs(Vector3.Distance(this.transform.localPosition,restPositionWithRespectToHumanBody)) < 0.005f)
            {
                lerpPointForMovement = 1.1f;
            }



            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, restPositionWithRespectToHumanBody, lerpPointForMovement);
        }


        this.transform.parent = null;
        hasLaunched = false;

        this.GetComponent<MeshRenderer>().material.color = goodBallColor;
        TrailObject1.GetComponent<ParticleSystem>().startColor = Color.white;
    }

    private Vector3 restPositionWithRespectToHumanBody=new Vector3(0.0188f,0.000799998f,0.0168f);

    /// <summary>
    /// Brings the ball back to rest on the body, slides ratePositionOnSpline to position.x over
    /// about one second while FixedUpdate carries the body, and then allows launching. On a bonus
    /// level it runs the bonus sequence first.
    /// </summary>
    private IEnumerator PlayerBodyMoveToPointCoroutiene(Vector3 position,bool BonusLevel)
    {
        this.GetComponent<MeshRenderer>().material.color = badBallColor;
        TrailObject1.GetComponent<ParticleSystem>().startColor = badBallColor;

        Rigidbody rigidBody = this.GetComponent<Rigidbody>();
        rigidBody.velocity = Vector3.zero;
        rigidBody.isKinematic = true;

        float lerpPointForMovement = 0.0f;
        

        // A nonzero rate means the body has moved before, so the ball may be away from it and is
        // eased back; on the first move it is placed at once.
        if (ratePositionOnSpline != 0.0f)
        {
            while (lerpPointForMovement <= 1.0f)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                this.transform.parent = HumanBody.transform;
                lerpPointForMovement += 1.0f*Time.deltaTime;
                if (Mathf.Abs(Vector3.Distance(this.transform.localPosition, restPositionWithRespectToHumanBody)) < 0.005f)
                {
                    lerpPointForMovement = 1.1f;
                }



                this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, restPositionWithRespectToHumanBody, lerpPointForMovement);
            }
        }
        else
        {
            this.transform.parent = HumanBody.transform;
            this.transform.localPosition = restPositionWithRespectToHumanBody;
        }


        // The trail stays off while the ball rides with the body and is switched on again after
        // the slide.
        TrailObject1.SetActive(false);
        lerpPointForMovement = 0.0f;

        // Example: from 0.2 toward 0.8, about 0.5 s of frames gives a rate of 0.5; once t passes 1
        // it clamps to exactly 0.8.
        float previousPathPlayerPosition = ratePositionOnSpline;
        while(lerpPointForMovement <= 1.0f)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            lerpPointForMovement += 1.0f * Time.deltaTime;
            ratePositionOnSpline = Mathf.Lerp(previousPathPlayerPosition, position.x, lerpPointForMovement);
        }

        for(int i = 0; i < HumanBodyColliders.Count; i++)
        {
            HumanBodyColliders[i].enabled=false;
        }

        // Two frame waits pass with the body colliders off before the trail returns and the ball
        // is unparented.
        yield return new WaitForSeconds(Time.deltaTime);

        yield return new WaitForSeconds(Time.deltaTime);

        TrailObject1.SetActive(true);
        this.transform.parent = null;
        // For a bonus, the body may move only vertically, and RandomCelebratePlayers bounces it
        // with colliders on for two seconds. GameManager then sets up the ball follow, and one
        // second later the body is frozen again. isBonusThrow makes the next landing end the game.
        if (BonusLevel)
        {
            Camera.main.GetComponent<GameManager>().BonusPositionReached();
            HumanBody.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

            HumanBody.GetComponent<RandomCelebratePlayers>().enabled = true;
            for (int i = 0; i < HumanBodyColliders.Count; i++)
            {
                HumanBodyColliders[i].enabled = true;
            }


            yield return new WaitForSeconds(2.0f);
            Camera.main.GetComponent<GameManager>().CalculateBallFollowForBonusLevel();
            yield return new WaitForSeconds(1.0f);
            HumanBody.GetComponent<RandomCelebratePlayers>().enabled = false;
            // Restoring FreezeAll lets PlaceFollower resume posing the body on the spline.
            HumanBody.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;



            for (int i = 0; i < HumanBodyColliders.Count; i++)
            {
                HumanBodyColliders[i].enabled = false;
            }

            isBonusThrow = true;

        }
        
        hasLaunched = false;

        this.GetComponent<MeshRenderer>().material.color = goodBallColor;
        TrailObject1.GetComponent<ParticleSystem>().startColor = Color.white;
    }

    public GameObject HumanBody;
    public float GetRatePositionOnSpline()
    {
        return ratePositionOnSpline;
    }

    public void SetCrown(GameObject Crown,Vector3 position)
    {
        Crown.transform.parent = HumanBody.transform;
        Crown.transform.localPosition = position;
    }

    /// <summary>
    /// Runs every physics step. It samples the spline at ratePositionOnSpline and reports the rate
    /// to GameManager for the UI. It poses the body only while the body's constraints are
    /// FreezeAll, and unless the camera follows the ball, it keeps the camera at a fixed offset.
    /// </summary>
    private void PlaceFollower()
    {

        SplineMesh.CurveSample sample = spline.GetSample(ratePositionOnSpline);
        Camera.main.GetComponent<GameManager>().CalculatePositionInUI(ratePositionOnSpline, true);

        if (HumanBody.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.FreezeAll)
        {
            // The sample's x angle is negated and shifted by -90 (sample 10 gives -100), and y and
            // z are fixed at -90 and 90. The body then sits 0.5 along its new forward from the
            // sample point.
            Vector3 eulerAngles = sample.Rotation.eulerAngles;
            eulerAngles.x *= -1.0f;
            eulerAngles.x += -90.0f;

            eulerAngles.y = -90.0f;
            eulerAngles.z = 90.0f;

            HumanBody.transform.eulerAngles = eulerAngles;
            HumanBody.transform.position = sample.location + spline.transform.position + HumanBody.transform.forward * 0.5f;
        }
        if (!Camera.main.GetComponent<GameManager>().followPlayerBall)
        {


            Vector3 posCamReal = Camera.main.transform.position;
            // Offset of (-2.9, 3.7, -10) from the body; the camera's rotation is kept.
            posCamReal.x = HumanBody.transform.position.x - 2.9f;
            posCamReal.y = HumanBody.transform.position.y + 3.7f;
            posCamReal.z = HumanBody.transform.position.z - 10.0f;
            Camera.main.transform.position = posCamReal;
        }


    }

    void FixedUpdate()
    {
        PlaceFollower();

    }

    /// <summary>
    /// Any trigger counts as a goal; hasScore stops a later floor hit from starting a return, and
    /// a return that an earlier floor hit started is cancelled.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        StopCoroutine("WaitToCheckIfBallGotStuck");
        StopCoroutine("PlayerReturnBall");
        
        hasScore = true;
        GoalCollisionCollider = other;
        StartCoroutine("DisableCollisionWithGoalAndReenableAfterSomeTime");
        Camera.main.GetComponent<GameManager>().GoalScored();
        this.GetComponent<Rigidbody>();

        for (int i = 0; i < HumanBodyColliders.Count; i++)
        {
            HumanBodyColliders[i].enabled = false;
        }
    }

    /// <summary>
    /// Ignores contact between the goal collider and the ball's sphere for 1.25 seconds, then
    /// restores it. GoalCollisionCollider must be set before this starts, as OnTriggerEnter does.
    /// </summary>
    private IEnumerator DisableCollisionWithGoalAndReenableAfterSomeTime()
    {
        Physics.IgnoreCollision(GoalCollisionCollider, this.GetComponent<SphereCollider>(), true);
        yield return new WaitForSeconds(1.25f);
        Physics.IgnoreCollision(GoalCollisionCollider, this.GetComponent<SphereCollider>(), false);

    }
    private void OnCollisionEnter(Collision collision)
    {
        // Collisions count only while the ball is in flight.
        if (hasLaunched)
        {
            // On a bonus throw, the first collision ends the game with a score chosen by object
            // name: Green 10, Yellow 20, Red 30, otherwise 5. A name containing two colors takes
            // the earlier one in that order, and the floor check is skipped.
            if (isBonusThrow)
            {
                if (collision.gameObject.name.Contains("Green"))
                {
                    Camera.main.GetComponent<GameManager>().GameEnded(true, 10);
                }
                else if (collision.gameObject.name.Contains("Yellow"))
                {
                    Camera.main.GetComponent<GameManager>().GameEnded(true, 20);
                }
                else if (collision.gameObject.name.Contains("Red"))
                {
                    Camera.main.GetComponent<GameManager>().GameEnded(true, 30);
                }
                else
                {
                    Camera.main.GetComponent<GameManager>().GameEnded(true, 5);

                }
                return;
            }
            else
            {
                for (int i = 0; i < HumanBodyColliders.Count; i++)
                {
                    HumanBodyColliders[i].enabled = true;
                }
            }
            // A floor landing stops the ten-second stuck timer. Without a goal, the ball returns,
            // and any return already running is restarted.
            if(collision.gameObject.layer == LayerMask.NameToLayer("Floor"))
            {
                StopCoroutine("WaitToCheckIfBallGotStuck");
                if (!hasScore )
                {
                    StopCoroutine("PlayerReturnBall");
                    StartCoroutine("PlayerReturnBall");
                }
            }
        }

    }

    /// <summary>
    /// Started at launch. If neither a goal nor a floor landing stops it within ten seconds, the
    /// ball is returned.
    /// </summary>
    private IEnumerator WaitToCheckIfBallGotStuck()
    {
        yield return new WaitForSeconds(10.0f);
        StopCoroutine("PlayerReturnBall");
        StartCoroutine("PlayerReturnBall");
    }

    // Update is called once per frame
    void Update()
    {
        // Input is read only while the ball is idle; the mouse path runs first, then touch.
        if (!hasLaunched)
        {
            if (Input.GetMouseButtonDown(0))
            {
                startPosition = Input.mousePosition;
                isPressed = true;
                ParticleSystemObject.SetActive(true);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Release launches the ball: it leaves the body, becomes non-kinematic with zero
                // velocity, and the stuck timer starts.
                this.transform.parent = null;
                isPressed = false;
                hasScore = false;
                hasLaunched = true;

                Rigidbody rigidBody = this.GetComponent<Rigidbody>();
                rigidBody.velocity = Vector3.zero;
                rigidBody.isKinematic = false;

                // One impulse along the ball's right axis. ballForce comes from the last aiming
                // frame, so a press released before any held frame reuses the previous value.
                rigidBody.AddForce(this.transform.right * ballForce, ForceMode.Impulse);
                ParticleSystemObject.SetActive(false);
                StartCoroutine("WaitToCheckIfBallGotStuck");
            }
            else if (Input.GetMouseButton(0))
            {

                // A hold whose press was not seen while idle takes its start point here.
                if (!isPressed)
                {
                    startPosition = Input.mousePosition;
                    isPressed = true;
                }

                // Angle of the vector from the current point back to the start, so the ball aims
                // opposite the drag. Dragging straight down gives 90 degrees, which turns the
                // right axis upward.
                float angle = Mathf.Atan2(startPosition.y - Input.mousePosition.y, startPosition.x - Input.mousePosition.x) * 180 / Mathf.PI;

                this.transform.eulerAngles = new Vector3(0, 0, angle);

                // Force scales with drag length as a share of screen width. A 400-pixel drag on a
                // 1080-wide screen gives 400/1080*1080/200 = 2; reaching the 17.5 cap there takes
                // 3500 pixels.
                ballForce = Vector3.Distance(startPosition, Input.mousePosition) / Screen.width * 1080 / 200;
                if (ballForce > launchSpeed)
                {
                    ballForce = launchSpeed;
                }
                arrowParticleSystem.startSpeed = ballForce;



                // Switches the arrow object off and on in each frame after its speed changes.
                ParticleSystemObject.SetActive(false);
                ParticleSystemObject.SetActive(true);


            }



            // Touch is read after the mouse path; on devices that report both, a release that the
            // mouse path has launched is not launched again.
            if (Input.touches.Length > 0 && !hasLaunched)
            {
                // Only the first touch is read.
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    startPosition = Input.touches[0].position;
                    isPressed = true;
                    ParticleSystemObject.SetActive(true);
                }
                else if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    this.transform.parent = null; 
                    isPressed = false;
                    hasScore = false;
                    hasLaunched = true;
                    
                    Rigidbody rigidBody = this.GetComponent<Rigidbody>();
                    rigidBody.velocity = Vector3.zero;
                    rigidBody.isKinematic = false;

                    rigidBody.AddForce(this.transform.right * ballForce, ForceMode.Impulse);
                    ParticleSystemObject.SetActive(false);
                    StartCoroutine("WaitToCheckIfBallGotStuck");
                }
                else
                {
                    // Every other phase, including Moved, Stationary and Canceled, aims the same
                    // way as a held mouse.
                    if (!isPressed)
                    {
                        startPosition = Input.touches[0].position;
                        isPressed = true;
                    }

                    float angle = Mathf.Atan2(startPosition.y - Input.touches[0].position.y, startPosition.x - Input.touches[0].position.x) * 180 / Mathf.PI;

                    this.transform.eulerAngles = new Vector3(0, 0, angle);

                    // Divides by 50 instead of 200, so a touch drag gives four times the mouse
                    // force. 400 pixels on a 1080-wide screen gives 8, and 875 pixels reaches the
                    // 17.5 cap.
                    ballForce = Vector3.Distance(startPosition, Input.touches[0].position) / Screen.width * 1080 / 50;
                    if (ballForce > launchSpeed)
                    {
                        ballForce = launchSpeed;
                    }
                    arrowParticleSystem.startSpeed = ballForce;



                    ParticleSystemObject.SetActive(false);
                    ParticleSystemObject.SetActive(true);
                }
            }
        }


    }
}
