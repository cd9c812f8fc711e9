/*
 * Turns touch and tilt input into a steering value, difAngle, and into gas and brake flags, using
 * one of three schemes picked by the saved "CONTROL" preference: 0 is a draggable on-screen wheel,
 * 1 is device tilt and 2 is left/right buttons. Start decides which UI objects are shown, then
 * sets the wheel sprite's size. Each touch is sorted by TouchIn, which raycasts from the UI camera
 * and returns a code for the tag of the collider it hits. In every mode, Update computes the
 * steering for that mode and then calls GearTouch, which refreshes the pedal flags, the button
 * steering value and the pedal sprites. Other scripts can reach the component through the static
 * instance, which is set in Awake.
 */
using UnityEngine;

public class direksiyon_v1 : MonoBehaviour
{
	/// <summary>
	/// Finger id of the touch that is dragging the wheel, or -1 when no finger is dragging it.
	/// </summary>
	int TouchID = -1;
	private Camera kamera;
	public GameObject direksiyon, direksiyonTexture;
	/// <summary>
	/// Steering output. In wheel mode it equals tAngle, because sensWheel is 1. In tilt mode it is
	/// acceleration.x times 400. In button mode it is LEFTRIGHT, which stays within -360 to 360.
	/// </summary>
	public float difAngle;
	
	public bool frenStatus;
	public bool gazStatus;
	public bool gearStatus;

    public string gazNorm;
    public string gazClick;
    public string frenNorm;
    public string frenClick;
    public string vites_r;
    public string vites_d;


    public GameObject gazSprite;
    public GameObject frenSprite;
    public GameObject frenGyro;
    public GameObject vitesSprite;
    public GameObject LeftRightButtons;
    public GameObject direksiyonButton;
    private float sensitive = 20;
    private string yon = string.Empty;

    public UILabel debugAngle;

    private float firstAng;
    /// <summary>
    /// Degrees per frame that the wheel moves back toward centre after it is released.
    /// </summary>
    private float backStep = 20;
    private float sensWheel = 1;
    /// <summary>
    /// Accumulated wheel rotation in degrees. Dragging keeps it within -360 to 360.
    /// </summary>
    private float tAngle;
    /// <summary>
    /// Set when the dragging finger lifts or leaves the wheel. While it is set, Update springs the
    /// wheel back to centre.
    /// </summary>
    private bool touchOut = false;

    private int CONTROL;
    private float g_steering = 400;
    private float LEFTRIGHT;

    public static direksiyon_v1 instance;
    private void Awake()
    {
        // If more than one component wakes, the last one to run Awake is the one stored here.
        instance = this;
    }
    public void ReStart()
    {
        Start();
    }

    void InvokeCheckCamera()
    {
        kamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }

    void Start()
    {
       kamera = NGUITools.FindCameraForLayer(gameObject.layer);
        // The UI camera is looked up again after half a second, so TouchIn still gets a camera if
        // the lookup at start-up ran too early.
        Invoke("InvokeCheckCamera",0.5f);

        CONTROL = PlayerPrefs.GetInt("CONTROL", 0);

        TouchID = -1;
        // Resetting the wheel rotation first means the drag maths starts from an angle of 0.
        direksiyon.transform.rotation = Quaternion.Euler(0, 0, 0);
        firstAng = direksiyon.transform.rotation.eulerAngles.z;
        // Overrides the field's initial 20; drag deltas are scaled by 0.6.
        sensitive = 0.6f;

        // A CONTROL value other than 0, 1 or 2 shows or hides nothing here. Update then computes
        // no steering for it and only runs GearTouch.
        if (CONTROL==0)
        {
            frenGyro.SetActive(false);
            frenSprite.SetActive(true);
            direksiyonTexture.SetActive(true);
            direksiyon.SetActive(true);

            direksiyonButton.SetActive(true);
            LeftRightButtons.SetActive(false);
        }
        else if (CONTROL == 1)
        {
            frenGyro.SetActive(true);
            frenSprite.SetActive(false);
            direksiyonTexture.SetActive(false);
            direksiyon.SetActive(false);
            LeftRightButtons.SetActive(false);
        }
        else if (CONTROL == 2)
        {
            frenGyro.SetActive(false);
            frenSprite.SetActive(true);
            direksiyonTexture.SetActive(false);
            direksiyon.SetActive(false);
            LeftRightButtons.SetActive(true);
        }

        if (PlayerPrefs.GetInt("ANCHOR", 0)==0)
        {
            LeftFit();
        }
        else
        {
            RightFit();
        }

        // If the saved value is not 1, 2 or 3, the sprite keeps the size it already had.
        switch (PlayerPrefs.GetInt("WSIZE",2))
        {
            case 1:
                direksiyonTexture.GetComponent<UISprite>().width = 200;
                direksiyonTexture.GetComponent<UISprite>().height = 200;
                break;
            case 2:
                direksiyonTexture.GetComponent<UISprite>().width = 250;
                direksiyonTexture.GetComponent<UISprite>().height = 250;
                break;
            case 3:
                direksiyonTexture.GetComponent<UISprite>().width = 300;
                direksiyonTexture.GetComponent<UISprite>().height = 300;
                break;
        }        
    }
	
	void Update()
	{
        if (CONTROL==0)
        {
            TouchTest();
            if (touchOut)
            {
                // Example: releasing the wheel at tAngle -50 gives -30, then -10, then 10. The
                // value 10 is past zero, so the wheel snaps to 0 on that third frame. If tAngle
                // lands exactly on 0, the else branch below only clears touchOut on the next
                // frame.
                if (tAngle != 0)
                {
                    if (tAngle < 0)
                    {
                        Quaternion tempq = direksiyonTexture.transform.rotation;
                        direksiyonTexture.transform.rotation = tempq * Quaternion.Euler(0, 0, -backStep);
                        tAngle += backStep;
                        if (tAngle > 0)
                        {
                            tAngle = 0;
                            direksiyonTexture.transform.rotation = Quaternion.Euler(0, 0, 0);
                            direksiyon.transform.rotation = Quaternion.Euler(0, 0, 0);
                            // firstAng is reset along with the rotation, so the next drag measures
                            // its change from the centred wheel.
                            firstAng = direksiyon.transform.rotation.eulerAngles.z;
                            touchOut = false;
                        }
                    }
                    else
                    {
                        Quaternion tempq = direksiyonTexture.transform.rotation;
                        direksiyonTexture.transform.rotation = tempq * Quaternion.Euler(0, 0, backStep);
                        tAngle -= backStep;
                        if (tAngle < 0)
                        {
                            tAngle = 0;
                            direksiyonTexture.transform.rotation = Quaternion.Euler(0, 0, 0);
                            direksiyon.transform.rotation = Quaternion.Euler(0, 0, 0);
                            firstAng = direksiyon.transform.rotation.eulerAngles.z;
                            touchOut = false;
                        }
                    }
                }
                else
                {
                    touchOut = false;
                }
                // The same scale as while dragging, so the output does not jump on release.
                difAngle = tAngle / sensWheel;
            }
        }
        else if (CONTROL == 1)
        {
            difAngle = Input.acceleration.x * g_steering;
        }
        else if (CONTROL == 2)
        {
            difAngle = LEFTRIGHT;
        }
        GearTouch();
    }

    private bool frenStatus_temp;
    private bool gazStatus_temp;
    void GearTouch()
    {
        // The flags are rebuilt from the current touches every frame, so a pedal counts as pressed
        // only while a finger is on it.
        frenStatus_temp = false;
        gazStatus_temp = false;
        bool L = false;
        bool R = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            int m = TouchIn(t);
            if (m == 2)
            {
                frenStatus_temp = true;
            }
            else if (m == 3)
            {
                gazStatus_temp = true;
            }

            if (m==8)
            {
                L = true;
            }
            else if (m == 9)
            {
                R = true;
            }
        }

        // Right wins when both buttons are held. At 60 fps the step t is 0.025, so the first frame
        // moves LEFTRIGHT from 0 to 9. When a press goes against the current sign, the clamp sends
        // LEFTRIGHT straight to 0. For example, Lerp from -100 toward 360 gives -88.5, which
        // clamps to 0.
        if (R)
        {
            LEFTRIGHT = Mathf.Lerp(LEFTRIGHT,360, Time.deltaTime * 1.5f);
            LEFTRIGHT = Mathf.Clamp(LEFTRIGHT, 0, 360);
        }
        else if (L)
        {
            LEFTRIGHT = Mathf.Lerp(LEFTRIGHT, -360, Time.deltaTime * 1.5f);
            LEFTRIGHT = Mathf.Clamp(LEFTRIGHT, -360, 0);
        }
        else
        {
            // The return to centre is much faster, with t about 0.34 at 60 fps. Lerp caps t at 1,
            // so at low frame rates the value snaps straight to 0.
            LEFTRIGHT = Mathf.Lerp(LEFTRIGHT, 0, Time.deltaTime * 20.5f);
        }

        gazStatus = gazStatus_temp;
        frenStatus = frenStatus_temp;

        if (gazStatus)
        {
            gazSprite.GetComponent<UISprite>().spriteName = gazClick;
        }
        else
        {
            gazSprite.GetComponent<UISprite>().spriteName = gazNorm;
        }

        if (frenStatus)
        {
            frenSprite.GetComponent<UISprite>().spriteName = frenClick;
        }
        else
        {
            frenSprite.GetComponent<UISprite>().spriteName = frenNorm;
        }
  
    }

    private void TouchTest()
    {
        for (var i = 0; i < Input.touchCount; ++i)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase == TouchPhase.Began)
            {
                if (TouchIn(t) == 1)
                {
                }
            }
            else if (t.phase == TouchPhase.Moved)
            {
                // Only moving touches on the wheel turn it. difAngle is taken from tAngle before
                // this frame's turn is added.
                if (TouchIn(t) == 1)
                {
                    difAngle = tAngle / sensWheel;
                    TouchID = t.fingerId;
                    touchOut = false;

                    Vector3 tempV = kamera.ScreenToWorldPoint(t.position);
                    // The offset from the wheel to the finger is packed into a rotation, and the z
                    // Euler angle of that rotation is read back as the finger's angle.
                    direksiyon.transform.rotation = new Quaternion(direksiyon.transform.position.x - tempV.x, direksiyon.transform.position.y - tempV.y, 0, 0);
                    float fingerAngle = direksiyon.transform.rotation.eulerAngles.z;
                    float dif = fingerAngle - firstAng;
                    // Example: if the finger angle goes from 30 to 40, dif is 10 and turn is 6.
                    float turn = dif * sensitive;
                    // firstAng is updated even when the turn below is skipped, so the next frame
                    // measures from the new angle.
                    firstAng = fingerAngle;


                    Quaternion tempQ = direksiyonTexture.transform.rotation;
                    // A change of 50 or more is skipped. For example, crossing from 355 to 5 gives
                    // dif -350 and turn -210, and without this check the wheel would jump. Turns
                    // of 0.01 or less are also skipped.
                    if (turn < 50 && turn > -50)
                    {
                        if (turn < -0.01f)
                        {
                            yon = "<--";
                            // Near the -360 limit, the wheel is pinned at -360 instead of going
                            // past it.
                            if (tAngle + turn < -350)
                            {
                                yon += " Durdur";
                                direksiyonTexture.transform.rotation = Quaternion.Euler(0, 0, -360);
                                tAngle = -360;
                            }
                            else
                            {
                                direksiyonTexture.transform.rotation = tempQ * Quaternion.Euler(0, 0, -turn);
                                tAngle += turn;
                            }
                        }
                        else if (turn > 0.01f)
                        {
                            yon = "-->";
                            // Near the 360 limit, the wheel is pinned at 360.
                            if (tAngle + turn > 350)
                            {
                                yon += " Durdur";
                                direksiyonTexture.transform.rotation = Quaternion.Euler(0, 0, 360);
                                tAngle = 360;
                            }
                            else
                            {
                                direksiyonTexture.transform.rotation = tempQ * Quaternion.Euler(0, 0, -turn);
                                tAngle += turn;
                            }
                        }
                    }
                }
                else
                {
                    // A moving touch off the wheel counts as a release only when it is the only
                    // touch, so a second finger on a pedal does not let go of the wheel.
                    if (Input.touchCount == 1)
                    {
                        TouchID = -1;
                        touchOut = true;
                    }
                }
            }
            else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                // Only the finger that was dragging the wheel can release it. TouchID keeps its
                // value after the release.
                if (TouchID == t.fingerId)
                {
                    touchOut = true;
                }
            }
        }
    }

    int TouchIn(Touch drag)
    {
        Ray ray = kamera.ScreenPointToRay(drag.position);
        RaycastHit hit;
        // The ray reaches 100 units, and only the first collider it hits is checked. Codes: 1
        // wheel, 2 brake, 3 gas, 8 left, 9 right, and 0 for no hit or any other tag.
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 100))
        {
            if (hit.collider.gameObject.tag == "brake")
                return 2;
            if (hit.collider.gameObject.tag == "gas")
                return 3;
            if (hit.collider.gameObject.tag == "left")
                return 8;
            if (hit.collider.gameObject.tag == "right")
                return 9;
            if (hit.collider.transform.tag == "steeringwheel")
                return 1;
            else
                return 0;
        }
        return 0;
    }

    /// <summary>
    /// Toggles the gear. When gearStatus is true the vites_r sprite is shown, and when it is false
    /// the vites_d sprite is shown.
    /// </summary>
    public void OnClickVites()
    {
        if (!gearStatus)
        {
            gearStatus = true;
            vitesSprite.GetComponent<UISprite>().spriteName = vites_r;
        }
        else
        {
            gearStatus = false;
            vitesSprite.GetComponent<UISprite>().spriteName = vites_d;
        }
    }

    bool L_R;
    /// <summary>
    /// Chosen by Start when the saved "ANCHOR" value is 0. Its only effect is to clear L_R.
    /// </summary>
    private void LeftFit()
    {
        L_R = false;
    }

    private void RightFit()
    {
    }

    /// <summary>
    /// Calls LeftFit when L_R is set and RightFit when it is not.
    /// </summary>
    void rotateControls()
    {
        if (L_R)
        {
            LeftFit();
        }
        else
        {
            RightFit();
        }
    }
}
