/*
 * Runs an AI-controlled ball that rides on a body moving along a spline and lobs shots at the
 * enemy truck's basket. FixedUpdate places the body at ratePositionOnSpline on every physics step.
 * Coroutines park the ball on the body, slide the rate toward a stage target, release the ball,
 * choose an angle and impulse, and then wait for a trigger (goal) or a floor hit (miss). A goal
 * advances currentLevel after level-scaled waits and moves to the next stage. A miss, or a
 * 10-second timer, pulls the ball back to the body for another shot. Coroutines that must be
 * cancelled are started and stopped by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{

    /// <summary>
    /// Indexed by currentLevel. Each element needs a StageElementManager, and only the x of its
    /// PlayerPositionObject is used, as the target spline rate.
    /// </summary>
    public List<GameObject> stageElements;
    private Vector3 startPosition;

    public GameObject ParticleSystemObject;
    private bool isPressed;
    /// <summary>
    /// True from the launch impulse until a return begins. It gates OnCollisionEnter and makes
    /// EnemyDecideAndShoot do nothing while a shot is in flight.
    /// </summary>
    private bool hasLaunched;

    private ParticleSystem arrowParticleSystem;
    /// <summary>
    /// Multiplied by the rigidbody mass in the impulse, so the resulting velocity change equals
    /// this value.
    /// </summary>
    private float ballForce;
    public GameObject TrailObject1;

    private float launchSpeed = 17.5f;
    /// <summary>
    /// Used while the ball is ready or in flight. badBallColor marks it while it is being returned.
    /// Channels are 0–255 values divided down to Unity's 0–1 range.
    /// </summary>
    private Color goodBallColor = new Color(198f / 255f, 41f / 255f, 13f / 255f);
    private Color badBallColor = new Color(0f, 1f, 0.2529747f);
    /// <summary>
    /// Offset in HumanBody's local space where the ball is parked while it is carried.
    /// </summary>
    private Vector3 restPositionWithRespectToHumanBody = new Vector3(0.0188f, 0.000799998f, 0.0168f);

    /// <summary>
    /// Turned off while the body moves and after a goal. Any contact after launch turns them back
    /// on.
    /// </summary>
    public List<Collider> HumanBodyColliders;
    public GameObject SplineObject;
    /// <summary>
    /// Passed to spline.GetSample and reported to the progress UI. A value of exactly 0 means the
    /// body has not moved yet, which picks the instant-placement branch in the move coroutine.
    /// </summary>
    private float ratePositionOnSpline;
    private SplineMesh.Spline spline;

    /// <summary>
    /// Stage index for this ball. Its bands (&lt;10, 10–29, 30–49, 50+) choose shorter waits as the
    /// game advances.
    /// </summary>
    private int currentLevel;
    private Collider GoalCollisionCollider;

    /// <summary>
    /// Set on a goal so a later floor bounce does not start a return. Cleared at every launch.
    /// </summary>
    private bool hasScore;
    public GameObject HumanBody;

    

    public float GetRatePositionOnSpline()
    {
        return ratePositionOnSpline;
    }

    /// <summary>
    /// The body takes only the x angle from the spline sample, negated and offset by -90°, with y
    /// and z fixed. Its position is the sample location plus the spline object's position, pushed
    /// 0.5 along the new forward. Forward is read after the rotation is assigned, so the two lines
    /// must stay in this order.
    /// </summary>
    void PlaceFollower()
    {
        var sample = spline.GetSample(ratePositionOnSpline);
        // The false argument selects the enemy's progress marker.
        Camera.main.GetComponent<GameManager>().CalculatePositionInUI(ratePositionOnSpline, false);

        Vector3 euler = sample.Rotation.eulerAngles;
        euler.x *= -1;
        euler.x += -90f;
        euler.y = -90f;
        euler.z = 90;
        HumanBody.transform.eulerAngles = euler;
        HumanBody.transform.position = sample.location + spline.transform.position + HumanBody.transform.forward * 0.5f;
    }

    public void SetCrown(GameObject Crown, Vector3 position)
    {
        Crown.transform.parent = HumanBody.transform;
        // The position is local, so the crown keeps the same offset wherever the body goes.
        Crown.transform.localPosition = position;
    }

    private void Awake()
    {
        arrowParticleSystem = ParticleSystemObject.GetComponent<ParticleSystem>();
        // The ball is parented first so that the rest offset below is read in body space.
        transform.parent = HumanBody.transform;
        transform.localPosition = restPositionWithRespectToHumanBody;
        ratePositionOnSpline = 0f;
        // Renderer.material returns this renderer's own material instance, so recolouring does not
        // affect other objects.
        GetComponent<MeshRenderer>().material.color = goodBallColor;
        TrailObject1.GetComponent<ParticleSystem>().startColor = Color.white;
        
        spline = SplineObject.GetComponent<SplineMesh.Spline>();
        currentLevel = 0;
    }
    public void StartGame()
    {
        PlayerBodyMoveToPoint(stageElements[currentLevel].GetComponent<StageElementManager>().PlayerPositionObject.transform.position);
    }

    public void PlayerBodyMoveToPoint(Vector3 position)
    {
        // Started by reference rather than by name, so the StopCoroutine calls by name elsewhere
        // do not cancel it.
        StartCoroutine(PlayerBodyMoveToPointCoroutiene(position));
    }


    /// <summary>
    /// Two waits bracket the truck move. At level 0 this is 5 s, then the truck moves, then 2.5 s.
    /// At level 12 it is 4 s and 2 s. When the incremented level equals the stage count, nothing
    /// further is started.
    /// </summary>
    IEnumerator GoalScoreCoroutiene()
    {

        if (currentLevel < 10)
        {
            yield return new WaitForSeconds(5);
        }
        else if (currentLevel >= 10 && currentLevel < 30)
        {
            yield return new WaitForSeconds(4);
        }
        else if (currentLevel >= 30 && currentLevel < 50)
        {
            yield return new WaitForSeconds(3);
        }
        else
        {
            yield return new WaitForSeconds(1);
        }


        Camera.main.GetComponent<GameManager>().EnemyTruck.GetComponent<TruckManager>().MoveToNextPoint();

        if (currentLevel < 10)
        {
            yield return new WaitForSeconds(2.5f);
        }
        else if (currentLevel >= 10 && currentLevel < 30)
        {
            yield return new WaitForSeconds(2f);
        }
        else if (currentLevel >= 30 && currentLevel < 50)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        currentLevel++;
        if (currentLevel < stageElements.Count)
        {
            PlayerBodyMoveToPoint(stageElements[currentLevel].GetComponent<StageElementManager>().PlayerPositionObject.transform.position);
        }

    }
    /// <summary>
    /// Three phases follow. The ball is returned to the body, animated if the body has already
    /// moved and placed instantly on the first call. The spline rate is then slid to position.x
    /// over about one second. Finally the ball is released and the next shot is scheduled.
    /// </summary>
    IEnumerator PlayerBodyMoveToPointCoroutiene(Vector3 position)
    {
        float lerpPointForMovement;
        if (ratePositionOnSpline != 0)
        {
            GetComponent<MeshRenderer>().material.color = badBallColor;
            TrailObject1.GetComponent<ParticleSystem>().startColor = badBallColor;

            Rigidbody r = GetComponent<Rigidbody>();
            r.velocity = Vector3.zero;
            // Kinematic, so physics does not pull the ball while it is parented and lerped.
            r.isKinematic = true;

            lerpPointForMovement = 0f;
            while (lerpPointForMovement <= 1f)
            {
                // Waiting Time.deltaTime seconds yields roughly one frame per step.
                yield return new WaitForSeconds(Time.deltaTime);
                transform.parent = HumanBody.transform;
                lerpPointForMovement += Time.deltaTime;
                // Once within 0.005 of the rest spot, 1.1 ends the loop. Lerp clamps t, so that
                // last step lands exactly on the offset.
                if (Mathf.Abs(Vector3.Distance(transform.localPosition, restPositionWithRespectToHumanBody)) < 0.005f)
                {
                    lerpPointForMovement = 1.1f;
                }
                // Each step moves the fraction lerpPointForMovement of the remaining gap, and that
                // fraction grows every frame.
                transform.localPosition = Vector3.Lerp(transform.localPosition, restPositionWithRespectToHumanBody, lerpPointForMovement);
            }
        }
        else
        {
            GetComponent<MeshRenderer>().material.color = badBallColor;
            TrailObject1.GetComponent<ParticleSystem>().startColor = badBallColor;

            Rigidbody r = GetComponent<Rigidbody>();
            r.velocity = Vector3.zero;
            r.isKinematic = true;
            lerpPointForMovement = 0f;
            transform.parent = HumanBody.transform;
            lerpPointForMovement += Time.deltaTime;
            transform.localPosition = restPositionWithRespectToHumanBody;
        }



        lerpPointForMovement = 0f;
        float previousPathPlayerPosition = ratePositionOnSpline;
        while (lerpPointForMovement <= 1f)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            lerpPointForMovement += Time.deltaTime;
            // t grows by deltaTime. At 60 fps this is about 61 steps, and Mathf.Lerp clamps the
            // final t above 1 so the rate ends exactly on position.x.
            ratePositionOnSpline = Mathf.Lerp(previousPathPlayerPosition, position.x, lerpPointForMovement);
        }
        for (int i = 0; i < HumanBodyColliders.Count; i++)
        {
            HumanBodyColliders[i].enabled = false;
        }
        // The ball is freed from the body before the shot coroutine applies physics to it.
        transform.parent = null;
        hasLaunched = false;

        GetComponent<MeshRenderer>().material.color = goodBallColor;
        TrailObject1.GetComponent<ParticleSystem>().startColor = Color.white;

        StartCoroutine("EnemyDecideAndShoot");
    }

    /// <summary>
    /// Clearing hasLaunched first stops later bounces from re-enabling colliders or starting
    /// another return. Unlike the move coroutine, it leaves the spline rate unchanged.
    /// </summary>
    IEnumerator PlayerReturnBall() // Topu Alma
    {
        hasLaunched = false;

        if (currentLevel < 10)
        {
            yield return new WaitForSeconds(5);
        }
        else if (currentLevel >= 10 && currentLevel < 30)
        {
            yield return new WaitForSeconds(4);
        }
        else if (currentLevel >= 30 && currentLevel < 50)
        {
            yield return new WaitForSeconds(3);
        }
        else
        {
            yield return new WaitForSeconds(1);
        }

        GetComponent<MeshRenderer>().material.color = badBallColor;
        TrailObject1.GetComponent<ParticleSystem>().startColor = badBallColor;

        Rigidbody r = GetComponent<Rigidbody>();
        r.velocity = Vector3.zero;
        r.isKinematic = true;

        float lerpPointForMovement = 0f;
        while (lerpPointForMovement <= 1f)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            transform.parent = HumanBody.transform;
            lerpPointForMovement += Time.deltaTime;
            if (Mathf.Abs(Vector3.Distance(transform.localPosition, restPositionWithRespectToHumanBody)) < 0.005f)
            {
                lerpPointForMovement = 1.1f;
            }
            transform.localPosition = Vector3.Lerp(transform.localPosition, restPositionWithRespectToHumanBody, lerpPointForMovement);
        }
        transform.parent = null;

        GetComponent<MeshRenderer>().material.color = goodBallColor;
        TrailObject1.GetComponent<ParticleSystem>().startColor = Color.white;

        StartCoroutine("EnemyDecideAndShoot");
    }

    IEnumerator EnemyDecideAndShoot()
    {
        if (!hasLaunched)
        {
            // Once currentLevel reaches the last stage index, the game is reported as lost with a
            // zero rate instead of shooting.
            if (currentLevel < stageElements.Count-1)
            {

                if (currentLevel < 10)
                {
                    yield return new WaitForSeconds(Random.Range(5f, 10f));
                }
                else if (currentLevel >= 10 && currentLevel < 30)
                {
                    yield return new WaitForSeconds(Random.Range(4f, 7f));
                }
                else if (currentLevel >= 30 && currentLevel < 50)
                {
                    yield return new WaitForSeconds(Random.Range(3f, 6f));
                }
                else
                {
                    yield return new WaitForSeconds(Random.Range(2f, 5f));
                }




                ballForce = 10f;
                var tr = Camera.main.GetComponent<GameManager>().EnemyTruck.GetComponent<TruckManager>().ActualBasket.transform.position + Camera.main.GetComponent<GameManager>().EnemyTruck.GetComponent<TruckManager>().ActualBasket.transform.up * 2f;
                Rigidbody r = GetComponent<Rigidbody>();

                // Despite its name, this holds the basket's world position.
                var heightFromFloor = Camera.main.GetComponent<GameManager>().EnemyTruck.GetComponent<TruckManager>().ActualBasket.transform.position;
                
                float gravity = Physics.gravity.magnitude;
                float angle = transform.eulerAngles.z * Mathf.Deg2Rad;

                Vector3 basketPosXZ = new Vector3(heightFromFloor.x, 0, heightFromFloor.z);
                Vector3 pointPosXZ = new Vector3(transform.position.x, 0, transform.position.z);

                float distance = Vector3.Distance(basketPosXZ, pointPosXZ);
                // Ball height minus basket height. It is positive when the ball is above the
                // basket and is passed to LaunchAngle.
                float yOffset = transform.position.y - heightFromFloor.y;
                float initialVelocity = (1 / Mathf.Cos(angle)) * Mathf.Sqrt((0.5f * gravity * Mathf.Pow(distance, 2)) / (distance * Mathf.Tan(angle) + yOffset));

                Vector3 velocity = new Vector3(0, initialVelocity * Mathf.Sin(angle), initialVelocity * Mathf.Cos(angle));

                // rotate our velocity to match the direction between the two objects
                float angleBetweenObjects = Vector3.Angle(Vector3.forward, basketPosXZ - pointPosXZ);
                Vector3 finalVelocity = Quaternion.AngleAxis(angleBetweenObjects, Vector3.up) * velocity;

                float ang0=0;
                float ang1=0;
                int tries = 0;
                // Rerolls the force until LaunchAngle finds a reachable angle. Only the x gap is
                // passed as the distance. After 100 tries with no force in the 5–15 range reaching
                // the basket, the last force is thrown flat and misses.
                do
                {
                    ballForce = Random.Range(5f, 15f);
                } while (!LaunchAngle(ballForce, Mathf.Abs(pointPosXZ.x-basketPosXZ.x), yOffset, -9.8f, out ang0, out ang1) && ++tries < 100);

                // Gravity is passed as -9.8, so gravity*distance is negative and ang0 comes back
                // negative; negating it tilts transform.right upward toward +x. The integer
                // Random.Range(-1, 1) adds -1° or 0°. Setting y to 0 keeps the shot in the XY
                // plane.
                transform.eulerAngles = new Vector3(0, 0, -ang0*Mathf.Rad2Deg + Random.Range(-1, 1));
                
                transform.parent = null;

                isPressed = false;
                hasLaunched = true;

                r.velocity = Vector3.zero;
                // The velocity is zeroed and the body made dynamic before the impulse, so the new
                // shot does not inherit earlier motion.
                r.isKinematic = false;
                r.AddForce(transform.right * ballForce * r.mass, ForceMode.Impulse);

                ParticleSystemObject.SetActive(false);

                hasScore = false;

                // Started by name so a goal or a floor hit can cancel it.
                StartCoroutine("WaitToCheckIfBallGotStuck");
            }
            else
            {
                // default here is a float 0 for the rate.
                Camera.main.GetComponent<GameManager>().GameEnded(false, default);
            }
        }

    }

    /// <summary>
    /// Solves projectile launch angles for a given speed. The discriminant is tested first, and
    /// false means the target is out of reach. Example with speed 10, distance 5, yOffset 0 and
    /// gravity -9.8: root = 2401, which is at most 10000, and then sqrt(7599) ≈ 87.17. angle0 =
    /// atan(187.17 / -49) ≈ -75.3° and angle1 = atan(12.83 / -49) ≈ -14.7°, so ang0 is the steeper
    /// arc. A distance of 0 makes the denominators zero.
    /// </summary>
    public static bool LaunchAngle(float speed, float distance, float yOffset, float gravity, out float angle0, out float angle1)
    {
        angle0 = angle1 = 0;

        float v2 = speed * speed;
        float v4 = Mathf.Pow(speed, 4);

        float root = gravity * (gravity * (distance * distance) + 2 * yOffset * v2);
        if (root > v4)
            return false;

        root = Mathf.Sqrt(v4 - root);

        angle0 = Mathf.Atan((v2 + root) / (gravity * distance));
        angle1 = Mathf.Atan((v2 - root) / (gravity * distance));
        return true;
    }


    /// <summary>
    /// The body follows the spline every physics step, even between moves.
    /// </summary>
    private void FixedUpdate()
    {
        PlaceFollower();
    }
    /// <summary>
    /// Any trigger counts as a goal. The stuck-ball timer and a return already started by a floor
    /// hit are cancelled so the miss path does not also fire.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        StartCoroutine("GoalScoreCoroutiene");
        // The truck is notified immediately, while the ball's own follow-up waits in
        // GoalScoreCoroutiene.
        Camera.main.GetComponent<GameManager>().EnemyTruck.GetComponent<TruckManager>().GoalSecured();
        StopCoroutine("WaitToCheckIfBallGotStuck");
        StopCoroutine("PlayerReturnBall");
        hasScore = true;
        // Stored before the coroutine starts, because StartCoroutine runs that coroutine up to its
        // first yield at once and it reads this field.
        GoalCollisionCollider = other;
        StartCoroutine("DisableCollisionWithGoalAndReenableAfterSomeTime");
        Rigidbody r = GetComponent<Rigidbody>();
        // Body colliders stay off after a goal until the next contact following a launch.
        for (int i = 0; i < HumanBodyColliders.Count; i++)
        {
            HumanBodyColliders[i].enabled = false;
        }
    }

    /// <summary>
    /// Lets the ball pass through the goal collider for 1.25 s. The object needs a SphereCollider.
    /// </summary>
    IEnumerator DisableCollisionWithGoalAndReenableAfterSomeTime()
    {
        Physics.IgnoreCollision(GoalCollisionCollider, GetComponent<SphereCollider>(), true);
        yield return new WaitForSeconds(1.25f);
        Physics.IgnoreCollision(GoalCollisionCollider, GetComponent<SphereCollider>(), false);
    }

    /// <summary>
    /// If neither a goal nor a floor hit cancels this within 10 s, the ball is called back.
    /// </summary>
    IEnumerator WaitToCheckIfBallGotStuck()
    {
        yield return new WaitForSeconds(10);
        StartCoroutine("PlayerReturnBall");
    }

    /// <summary>
    /// Only contacts after a launch count. Any such contact turns the body colliders back on, and a
    /// hit on the "Floor" layer cancels the timer and returns the ball unless a goal has already
    /// been counted.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (hasLaunched)
        {
            for (int i = 0; i < HumanBodyColliders.Count; i++)
            {
                HumanBodyColliders[i].enabled = true;
            }
            if (collision.gameObject.layer == LayerMask.NameToLayer("Floor"))
            {
                StopCoroutine("WaitToCheckIfBallGotStuck");
                if (!hasScore)
                {
                    StartCoroutine("PlayerReturnBall");
                }
            }
        }
    }
}
