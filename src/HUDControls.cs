using UnityEngine;

public class HUDControls : MonoBehaviour
{

    public static HUDControls instance;
    public UILabel shieldsCounter;
    public GameObject shieldIcon;
    private bool isDragging;
    private bool isTap;
    private int tapId;
    public GameObject jump;
    public GameObject dive;
    public GameObject left;
    public GameObject right;
    private Direction verticalDirection;
    private Direction horizontalDirection;
    private float tapTime;
    private float controlLimit;
    private float magnitudeLimit;
    private float directionLimit;
    Vector2 start;

    enum Direction
    {
        None, Left, Right, Up, Down
    };

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        isDragging = false;
        tapTime = 0;
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("isSwipeDisabled", 0) == 1)
            ShowControls(true);
        controlLimit = 0.85f * Screen.height;
        tapId = -1;
        verticalDirection = Direction.None;
        horizontalDirection = Direction.None;
        magnitudeLimit = 0.05f * Mathf.Sqrt(Screen.width * Screen.height);
        directionLimit = 0.5f * Mathf.Sqrt(2) * magnitudeLimit;
    }

    public void ShowControls(bool show)
    {
        jump.SetActive(show);
        dive.SetActive(show);
        left.SetActive(show);
        right.SetActive(show);
    }

    void Update()
    {
        if ((PlayerInit.instance.Timer < 3 && PlayerPrefs.GetInt("tutorial", 0) == 1) || Stats.instance.isDead)
            return;
        UpdateControl();
        UpdateShield();
        if (tapTime > 0)
            tapTime -= Time.deltaTime;
    }

    //If the player has shields, show the shield icon and number
    private void UpdateShield()
    {
        int shields = PlayerPrefs.GetInt("shields", 0);
        if(PlayerPrefs.GetInt("tutorial",0)==0)
        {
            shields = 1;
        }
        if (shields > 0)
        {
            shieldsCounter.gameObject.SetActive(true);
            shieldIcon.SetActive(true);
            shieldsCounter.text = shields.ToString();
        }
        else
        {
            shieldsCounter.gameObject.SetActive(false);
            shieldIcon.SetActive(false);
        }
    }

    ///Clasify if the device is an editor or other device for control. Editor - > UpdateMouseControl()
    private void UpdateControl()
    {
        if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor))
            UpdateMouseControl();
        else if (Input.touchCount > 0)
            UpdateTouchControl();
        else
            isDragging = false;
    }

    /// <summary>
    /// If is dragging and held > CheckControl
    /// If is dragging and released > directions to None, stop dragging and check for a double tap
    /// If it wasnt holding so not Dragging and pressed, begins StartControl call
    /// </summary>
    private void UpdateMouseControl()
    {
        if (isDragging)
        {
            if (Input.GetMouseButton(0))
            {
                CheckControl(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                verticalDirection = Direction.None;
                horizontalDirection = Direction.None;
                isDragging = false;
                CheckDoubleTap();
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                StartControl(Input.mousePosition);
            }
            else
                isDragging = false;
        }
    }

    ///Checks for each touch each phase;
    ///No isDragging and TouchPhase Began > StartControl()
    ///isDragging and the FiingerId same as tapId and Phase Moved > CheckControl
    ///isDragging and the FiingerId same as tapId and Phase Ended > set isDragging false and directions to None
    private void UpdateTouchControl()
    {
        foreach (Touch t in Input.touches)
        {
            if (isDragging)
            {
                if (t.fingerId == tapId)
                {
                    if (t.phase == TouchPhase.Moved)
                    {
                        CheckControl(t.position);
                    }
                    else if (t.phase == TouchPhase.Ended)
                    {
                        verticalDirection = Direction.None;
                        horizontalDirection = Direction.None;
                        isDragging = false;
                        CheckDoubleTap();
                    }
                    return;
                }
            }
            else if (t.phase == TouchPhase.Began)
            {
                tapId = t.fingerId;
                StartControl(t.position);
                return;
            }
        }
        isDragging = false;
        return;
    }

    private void StartControl(Vector2 position)
    {
        if (position.y < controlLimit)      //If we are on the control button
        {
            isTap = true;
            isDragging = true;
            start = position;
        }
    }

    //Double tap means check if taptime its being counted (0 not counted, > 0 started). If it was > 0 set to 0 and double Tap
    //Else set taptime=0.4 (we have 0.4s to tap again and do a double tap)
    private void CheckDoubleTap()
    {
        if (isTap)
        {
            if (tapTime > 0)
            {
                tapTime = 0;
                PickUps.instance.DoubleTap();
            }
            else
                tapTime = 0.4f;
            isTap = false;
        }
    }
    //Calculate the dragged control for a Swipe, if it is more than the magnitude limit, call the new positions check
    private void CheckControl(Vector2 position)
    {
        Vector2 delta = position - start;
        if (delta.magnitude > magnitudeLimit && PlayerPrefs.GetInt("isSwipeDisabled", 0) == 0)
        {
            tapTime = 0f;
            isTap = false;
            start = position;
            CheckPreviousDirection(delta);
        }
    }
    //If it was moved, Check in what position it was moved and move the player

    private void CheckPreviousDirection(Vector2 delta)
    {
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            if (Mathf.Abs(delta.x) > directionLimit)
                CheckHorizontalDirection(delta.x);
        }
        else
        {
            if (Mathf.Abs(delta.y) > directionLimit)
                CheckVerticalDirection(delta.y);
        }
    }
    //If the last movement wasnt Right and X is >0 go right
    //If the last movement wasnt Left and X is < 0 go left
    private void CheckHorizontalDirection(float x)
    {
        if (x > 0 && horizontalDirection != Direction.Right)
        {
            Controls.instance.GoRight();
            horizontalDirection = Direction.Right;
        }
        else if (x < 0 && horizontalDirection != Direction.Left)
        {
            Controls.instance.GoLeft();
            horizontalDirection = Direction.Left;
        }
    }
    //Same, but up and dive instead of left and right
    private void CheckVerticalDirection(float y)
    {
        if (y > 0 && verticalDirection != Direction.Up)
        {
            Controls.instance.StartJump();
            verticalDirection = Direction.Up;
        }
        else if (y < 0 && verticalDirection != Direction.Down)
        {
            Controls.instance.StartDive();
            verticalDirection = Direction.Down;
        }
    }

    private void GoLeft()
    {
        Controls.instance.GoLeft();
        tapTime = 0f;
    }

    private void GoRight()
    {
        Controls.instance.GoRight();
        tapTime = 0f;
    }

    private void StartJump()
    {
        Controls.instance.StartJump();
        tapTime = 0f;
    }

    private void StartDive()
    {
        Controls.instance.StartDive();
        tapTime = 0f;
    }
}
