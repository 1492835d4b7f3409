using UnityEngine;

// Swipe directions for the minigames, as bit flags. None must stay 0 so isSwip can test with &.
[System.Flags]
public enum MGSwipeDirections
{
    None = 0,
    Left = 1,
    Right = 2
}

public class MGSwipeHandleManager : MonoBehaviour
{
    private static MGSwipeHandleManager instance;

    public static MGSwipeHandleManager Instance
    {
        get { return instance; }
    }

    public MGSwipeDirections Directions { get; set; }
    Vector3 touchPosition;

    Vector2 swipeDistance;
    Vector2 touchDistance;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {

        touchDistance = new Vector2(5f, 5f);

    }

    /// <summary>
    /// Directions is reset every frame, so a swipe is visible for only the one frame in which the
    /// button is released.
    /// </summary>
    void Update()
    {
        Directions = MGSwipeDirections.None;
        
        // Swipe 
        if (Input.GetMouseButtonDown(0))
        {
            touchPosition = Input.mousePosition;

        }

        if (Input.GetMouseButtonUp(0))
        {
            // The direction is start minus end, so a negative x means the pointer moved right.
            // Only horizontal movement over 5 pixels counts, but the magnitude includes vertical
            // travel.
            swipeDistance = touchPosition - Input.mousePosition;

            if (Mathf.Abs(swipeDistance.x) > touchDistance.x)
            {
                Directions |= (swipeDistance.x < 0 ? MGSwipeDirections.Right : MGSwipeDirections.Left);
            }
        }
    }

    /// <summary>
    /// If right, displacement will be taken negative, as swipe left should increase the j
    /// </summary>
    /// <returns>The swipe distance.</returns>
    public float getSwipeDistance()
    {
        if (Directions == MGSwipeDirections.Right)
        {
            // With Right, the distance comes back negative; any other state, including None, gives
            // a positive magnitude.
            return -swipeDistance.magnitude;
        }
        
        return swipeDistance.magnitude;
    }

    public bool isSwip(MGSwipeDirections dir)
    {
        // Passing None always returns true, because x & 0 == 0.
        return (Directions & dir) == dir;
    }
}
