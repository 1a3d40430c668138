using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Class to easily create touchable zones in the screen
/// </summary>
public class TapZone
{
    public float right;
    public float left;
    
    /// <summary>
    /// up is the upper screen part, down is the lower screen part
    /// </summary>
    public float up;
    
    public float down;

    // Function called when a tap is detected (only in this case)
    public TapFunction function;

    /// <summary>
    /// Create a new zone
    /// All values than must be between 0-1, it represents % of screen space
    /// </summary>
    public TapZone(float right, float left, float up, float down, TapFunction function = null)
    {
        // Each bound is checked against the 0 to 1 range and against its pair. An invalid zone
        // only logs an error and is still created.
        if (right > 1f || right < left)
            Debug.LogError("ERROR: TapZone.right");

        if (left < 0f || right < left)
            Debug.LogError("ERROR: TapZone.left");

        if (up > 1f || up < down)
            Debug.LogError("ERROR: TapZone.up");

        if (down < 0f || up < down)
            Debug.LogError("ERROR: TapZone.down");

        this.right = right;
        this.left = left;
        this.up = up;
        this.down = down;

        this.function = function;
    }

    /// <summary>
    /// Test if a touch has impacted in this zone, if so execute the function
    /// </summary>
    public bool TestTap(Vector2 screenPos, bool useFunction = false)
    {
        // Pixel positions are divided by the screen size. For example, x 540 on a 1080-wide screen
        // becomes 0.5. All bounds are inclusive.
        float screenPosX = screenPos.x / Screen.width;
        float screenPosY = screenPos.y / Screen.height;

        if (screenPosX < left || screenPosX > right)
            return false;

        if (screenPosY < down || screenPosY > up)
            return false;

        // A hit returns true even when useFunction is false or no function is set.
        if (useFunction && function != null)
            function();

        return true;
    }
}

// Touch manager, this is the class that all your objects need to
// communicate with in order to register taps from the user.
// Usage:
// Create one ('NEW GAME OBJECT' -> Touch Screen) and call 'AddTapZone' from your object

public class TouchScreen : Singleton<TouchScreen>
{
    [Header("Tap values")]
    [Range(0, 0.5f)]
    public float tapTime = 0.1f;
    [Range(0, 1)]
    public float tapCancelDistance = 0.1f;

    List<TapZone> tapZones;
    List<TapZone> holdZones;

    // Positions of each touch (index with the touch id).
    // In mobiles only 2 simultaneous touches are allowed
    Vector3[] touchPositions;
    /// <summary>
    /// This is the largest movement, in pixels, that still counts as a tap. It is a fraction of
    /// screen height: 0.1 on a 1920-high screen gives 192.
    /// </summary>
    int pixelTapDistance;

    // Time count
    float[] currentTapTime;
    bool[] tapInit;
    bool[] holdInit;

    bool _active = true;

    private void Awake()
    {
        // The singleton registration runs first. On a duplicate, the object is destroyed at the
        // end of the frame, and the rest of this method still runs.
        base.Awake();
        tapZones = new List<TapZone>();
        holdZones = new List<TapZone>();

        // All per-touch arrays are indexed by fingerId and hold 2 entries. Touches with fingerId 2
        // or higher are skipped in every loop.
        touchPositions = new Vector3[2];
        for (int i = 0; i < touchPositions.Length; i++)
            touchPositions[i] = new Vector3(0, 0, 0);

        currentTapTime = new float[2];
        for (int i = 0; i < currentTapTime.Length; i++)
            currentTapTime[i] = 0;

        tapInit = new bool[2];
        for (int i = 0; i < tapInit.Length; i++)
            tapInit[i] = false;
        holdInit = new bool[2];
        for (int i = 0; i < holdInit.Length; i++)
            holdInit[i] = false;

        // This is computed once, so later changes to tapCancelDistance or the screen height are
        // not picked up.
        pixelTapDistance = (int)(Screen.height * tapCancelDistance);
    }

    private void Update()
    {
        if (!_active)
            return;
        // Check if a tap is running
        for (int i = 0; i < Input.touchCount; i++)
        {
            int touchPos = Input.touches[i].fingerId;
            if (touchPos < touchPositions.Length)
            {
                // A tap resolves when the finger lifts or once it has been down longer than
                // tapTime. In both cases it fires only if the finger moved less than
                // pixelTapDistance. Zones are tested at the position where the touch began, not
                // where it ended.
                if (tapInit[touchPos])
                {
                    currentTapTime[touchPos] += Time.deltaTime;

                    if (Input.touches[i].phase == TouchPhase.Ended)
                    {
                        tapInit[touchPos] = false;
                        currentTapTime[touchPos] = 0;

                        Vector3 actualPos = Input.touches[i].position;
                        float distance = Vector3.Distance(touchPositions[touchPos], actualPos);

                        if (distance < pixelTapDistance)
                        {
                            // Every tap zone that contains the point runs its function. There is
                            // no break here, unlike in the hold loop.
                            for (int j = 0; j < tapZones.Count; j++)
                            {
                                tapZones[j].TestTap(touchPositions[touchPos], true);
                            }
                        }
                        else
                        {
                            Debug.Log("Not tap");
                        }
                    }
                    else
                    {
                        // Holding past tapTime still counts as a tap. Clearing tapInit makes it
                        // fire only once per touch.
                        if (currentTapTime[touchPos] > tapTime)
                        {
                            tapInit[touchPos] = false;
                            currentTapTime[touchPos] = 0;

                            Vector3 actualPos = Input.touches[i].position;
                            float distance = Vector3.Distance(touchPositions[touchPos], actualPos);

                            if (distance < pixelTapDistance)
                            {
                                for (int j = 0; j < tapZones.Count; j++)
                                {
                                    tapZones[j].TestTap(touchPositions[touchPos], true);
                                }
                            }
                            else
                            {
                                Debug.Log("Not tap");
                            }
                        }
                    }
                }
            }
        }

        // Start a tap action
        for (int i = 0; i < Input.touchCount; i++)
        {
            // This pass runs after the tap check, so a touch's first frame adds no time to its tap
            // timer.
            int touchPos = Input.touches[i].fingerId;
            if (touchPos < touchPositions.Length)
            {
                if (Input.touches[i].phase == TouchPhase.Began)
                {
                    tapInit[touchPos] = true;
                    holdInit[touchPos] = true;
                    touchPositions[touchPos] = Input.touches[i].position;
                }
                else if (Input.touches[i].phase == TouchPhase.Ended)
                {
                    // Ended clears hold tracking in the same frame, so the hold loop below skips a
                    // lifted finger.
                    holdInit[touchPos] = false;
                }
            }
        }

        // Check if a hold is running
        for (int i = 0; i < Input.touchCount; i++)
        {
            int touchPos = Input.touches[i].fingerId;
            if (touchPos < touchPositions.Length)
            {
                if (holdInit[touchPos])
                {
                    for (int j = 0; j < holdZones.Count; j++)
                    {
                        // While the finger is held, hold zones are tested every frame at the
                        // position where the touch began. Only the first matching zone fires,
                        // including on the frame the touch began.
                        if (holdZones[j].TestTap(touchPositions[touchPos], true))
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Add a zone to be touchable at the screen
    /// </summary>
    /// <param name="right">= 0 Left -> 1 Right</param>
    /// <param name="left">= 0 Left -> 1 Right</param>
    /// <param name="up">= 0 Bottom -> 1 Up</param>
    /// <param name="down">= 0 Bottom -> 1 Up</param>
    /// <param name="function">Function to call</param>
    public TapZone AddTapZone(float right, float left, float up, float down, TapFunction function = null)
    {
        TapZone newZone = new TapZone(right, left, up, down, function);
        tapZones.Add(newZone);
        return newZone;
    }

    /// <summary>
    /// Add a zone to be touchable at the screen
    /// </summary>
    /// <param name="right">= 0 Left -> 1 Right</param>
    /// <param name="left">= 0 Left -> 1 Right</param>
    /// <param name="up">= 0 Bottom -> 1 Up</param>
    /// <param name="down">= 0 Bottom -> 1 Up</param>
    /// <param name="function">Function to call</param>
    public TapZone AddHoldZone(float right, float left, float up, float down, TapFunction function = null)
    {
        TapZone newZone = new TapZone(right, left, up, down, function);
        holdZones.Add(newZone);
        return newZone;
    }

    /// <summary>
    /// Removing a zone that is not in the list does nothing.
    /// </summary>
    public void DeleteTapZone(TapZone zone)
    {
        tapZones.Remove(zone);
    }

    public void DeleteHoldZone(TapZone zone)
    {
        holdZones.Remove(zone);
    }

    public bool GetActive()
    {
        return _active;
    }

    /// <summary>
    /// While inactive, Update returns at once. Per-touch timers, positions and flags are kept, not
    /// reset.
    /// </summary>
    public void SetActive(bool value)
    {
        _active = value;
    }
}
