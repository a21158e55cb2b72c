/*
 * Rotates the player balls around the centre in response to input and keeps a direction string
 * that obstacles compare against. One instance survives scene loads. After a game-scene load it
 * spins until StartGame ends the loop and it settles at 0 or 180 degrees. After that, taps in
 * classic and 90Degrees modes play a fixed-step coroutine, and holds in TapNHold rotate faster the
 * longer they last. All rotation goes through Rotate, which updates counter and direction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerControl : MonoBehaviour
{
    public static PlayerControl INSTANCE = null;

    /// <summary>
    /// Degrees turned per frame while holding in TapNHold. It grows by 0.3 each held frame until it
    /// passes 17.5 and goes back to 5 on release.
    /// </summary>
    private float angle = 5f;
    private int rotationCount = 0;
    private bool animationRunning = false;

    public string direction;
    /// <summary>
    /// The signed sum of every angle passed to Rotate, from which direction is derived.
    /// </summary>
    public float counter = 0;

    public bool rotationLoop = false;

    public bool defaultRotation = false;
    public bool gameScene = false;

    float rotationToAddDefault;
    public bool hasStarted = false;

    /// <summary>
    /// The number of 15-degree steps in one tap: 12 gives 180 degrees and 6 gives 90.
    /// </summary>
    public int framesToRotate;
    int framesToRotateCurr;

    Transform ballBlueTransform;
    Transform ballOrangeTransform;
    Transform playerParticlesBlueTransform;
    Transform playerParticlesOrangeTransform;

    GameManager gameManager;
    SoundManager soundManager;

    bool transition = false;
    float transitionAngle;
    int transitionCounter;

    void Start()
    {
        direction = "vertical";
        framesToRotate = 12;
        framesToRotateCurr = 12;
        soundManager = FindObjectOfType<SoundManager>();
        gameManager = FindObjectOfType<GameManager>();

        // A duplicate destroys itself, and the kept instance is marked to survive scene changes.
        if ((INSTANCE != null) && (INSTANCE != this))
        {
            Destroy(gameObject);
        }
        else
        {
            INSTANCE = this;
            DontDestroyOnLoad(gameObject);
        }

        playerParticlesBlueTransform = GameObject.FindGameObjectWithTag("PlayerParticlesBlue").GetComponent<Transform>();
        playerParticlesOrangeTransform = GameObject.FindGameObjectWithTag("PlayerParticlesOrange").GetComponent<Transform>();
        ballBlueTransform = GameObject.Find("ballBlue").GetComponent<Transform>();
        ballOrangeTransform = GameObject.Find("ballOrange").GetComponent<Transform>();
    }

    void Update()
    {
        string gameMode = GameModeManager.currentGameMode;

        bool overlapping = positionOverlapping();
        bool leftSide = getSide() == Values.SIDE.left;
        bool mouseButtonHeld = Input.GetMouseButton(0);
        bool mouseButtonDown = Input.GetMouseButtonDown(0);
        bool gameIsPaused = gameManager.Paused;

        string activeScene = SceneManager.GetActiveScene().name;
        // Both gates ignore input outside the Game scene, before start, during a transition,
        // before the start spin settles, while paused, or when the press is in the top-left area.
        bool onDownClick = activeScene.Equals("Game") && !overlapping && hasStarted && !transition && defaultRotation && !gameIsPaused;
        bool doClickRotation = onDownClick && mouseButtonDown;

        bool onHoldClick = activeScene.Equals("Game") && !overlapping && hasStarted && !transition && defaultRotation && !gameIsPaused;
        bool doHoldRotation = onHoldClick && mouseButtonHeld;

        //START: accelerate to start position
        if (rotationLoop || (!defaultRotation && gameScene))
        {
            Rotate(1, false);
            // When z rounds to 0 or 180, IsRotationDefault snaps it exactly and tap and hold input
            // become active.
            if (IsRotationDefault() && !defaultRotation && gameScene)
            {
                defaultRotation = true;
                gameScene = false;
            }
        }

        //Smooth Transition
        if (transition)
        {
            // Spreads the current z angle over 15 frames; at z = 90, each frame turns 6 degrees
            // back toward 0.
            Rotate(transitionAngle, true);
            transitionCounter--;

            if (transitionCounter == 0)
            {
                transition = false;
            }
        }

        //CLICK ACTIONS
        if (doClickRotation)
        {
            if (gameMode.Equals("90Degrees") || gameMode.Equals("classic"))
            {
                animationRunning = true;
                // The screen half touched picks the rotation's sign, and returning here skips the
                // hold branches for this frame.
                StartCoroutine(Rotation(!leftSide));

                soundManager.PlayRotationSound();
                return;
            }
        }

        if (doHoldRotation)
        {
            if (gameMode.Equals("TapNHold"))
            {
                Rotate(angle, !leftSide);
                angle = angle < 17.5 ? angle + 0.3f : angle;
            }
        }

        if (gameMode.Equals("TapNHold") && Input.GetMouseButtonUp(0) && !gameManager.Paused)
        {
            angle = 5;
        }
    }

    public void Rotate(float angle, bool clockwise)
    {
        PlayerBall[] ballArray = FindObjectsOfType<PlayerBall>();
        // A false clockwise argument negates the angle. The balls turn by the signed value, while
        // this object and both particle holders turn by its negation.
        angle = clockwise ? angle : -angle;
        
        foreach (PlayerBall ball in ballArray)
        {
            ball.transform.Rotate(0f, 0f, angle);
        }

        this.transform.Rotate(0f, 0f, -angle);
        playerParticlesBlueTransform.RotateAround(Vector3.zero, Vector3.forward, -angle);
        playerParticlesOrangeTransform.RotateAround(Vector3.zero, Vector3.forward, -angle);

        counter += angle;
        // counter 180 or 360 gives vertical, 90 or 270 gives horizontal, and anything else gives
        // oblique, so TapNHold's fractional steps usually leave it oblique.
        direction = counter % 180 == 0 ? "vertical" : counter % 90 == 0 ? "horizontal" : "oblique";
    }

    void OnLevelWasLoaded(int level)
    {
        // Loading scene 1 or 2 restarts the idle spin loop.
        if (level == 1 || level == 2)
        {
            rotationLoop = true;
        }
    }

    //Returns true if rotation equals default values
    bool IsRotationDefault()
    {
        int roundedZRotation = Mathf.RoundToInt(this.transform.eulerAngles.z);
        bool returnValue = roundedZRotation == 180 || roundedZRotation == 0;

        if (returnValue)
        {
            ResetRotation();
        }

        return returnValue;
    }

    public void StartRotation()
    {
        StartCoroutine(Rotation(true));
    }

    public void Reset()
    {
        // Applies the negated remainder: counter 450 rotates by -90, which leaves counter at 360.
        Rotate(counter % 360, false);
    }

    public void SetGameMode(string gameMode)
    {
        // Any other mode, TapNHold included, keeps the previous step count.
        if (gameMode.Equals("90Degrees"))
        {
            framesToRotate = 6;
            framesToRotateCurr = 6;
        }
        else if (gameMode.Equals("classic"))
        {
            framesToRotate = 12;
            framesToRotateCurr = 12;
        }
    }

    public void StartGame(int scene)
    {
        gameScene = true;

        rotationLoop = false;
        defaultRotation = false;
    }

    public void StartTransition()
    {
        if (this.transform.eulerAngles.z != 0)
        {
            transition = true;
            transitionAngle = this.transform.eulerAngles.z / 15;
            transitionCounter = 15;
        }
    }

    bool positionOverlapping()
    {
        if (Input.GetMouseButton(0))
        {
            Vector2 mousePos = Input.mousePosition;
            float width = Screen.width;
            float height = Screen.height;
            // The top-left area is the left 20% of the width and the top 12.5% of the height.
            bool posLeftUp = mousePos.x < width * 0.2 && mousePos.y > height * 0.875;

            GameManager gameManager = FindObjectOfType<GameManager>();
            bool gameIsPaused = gameManager.Paused;

            if (posLeftUp || gameIsPaused)
            {
                return true;
            }
        }

        if (Input.touchCount > 0)
        {
            Vector2 touchPos = Input.GetTouch(0).position;
            float width = Screen.width;
            float height = Screen.height;
            if (touchPos.x < width * 0.2 && touchPos.y > height * 0.875) { return true; }
        }

        return false;
    }

    void ResetRotation()
    {
        // Snaps to whichever of 0 or 180 is nearer: 178.6 becomes 180 and 271 becomes 0.
        float newZ = this.transform.eulerAngles.z > 90f && this.transform.eulerAngles.z < 270f ? 180f : 0f;
        this.transform.eulerAngles = new Vector3(0f, 0f, newZ);
    }

    Values.SIDE getSide()
    {
        // With no press or touch the position stays (-1, -1), which is reported as left.
        Vector2 mousePos = -Vector2.one;

        //DESKTOP ONLY
        if (Input.GetMouseButton(0))
        {
            mousePos = Input.mousePosition;
        }
        //END DESKTOP ONLY

        else if (Input.touchCount > 0)
        {
            mousePos = Input.GetTouch(0).position;
        }

        if (mousePos.x < 0)
        {
            return Values.SIDE.left;
        }
        else
            return mousePos.x < Screen.width * 0.5f ? Values.SIDE.left : Values.SIDE.right;
    }

    IEnumerator Rotation(bool clockwise)
    {
        float angle = clockwise ? 15 : -15;

        // Update does not check for a running coroutine, so a new tap starts another one alongside
        // this.
        for (int i = 0; i < framesToRotate; i++)
        {
            Rotate(angle, true);
            yield return null;
        }
    }
}
