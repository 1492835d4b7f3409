/*
 * Detects a left or right mouse-button swipe each frame and exposes it to other scripts through
 * the static instance, Directions, getSwipeDistance and isSwip.
 */
using UnityEngine;

//Swipe directions as bit flags, None must stay 0 so isSwip can test with &
[System.Flags]
public enum swipeDirections {
	None = 0,
	Left = 1,
	Right = 2
}



public class SwipeHandler : MonoBehaviour {

	public static SwipeHandler instance;

	private Vector3 touchPosition;

	public swipeDirections Directions { get; set; }
	private Vector2 swipeDistance, touchDistance;



	private void Awake() {

		instance = this;
	
	}

    public SwipeHandler Instance
    {
        get{
			return instance;
		}
    }

    // Use this for initialization
    void Start () {



		touchDistance = new Vector2 (5 ,5);

	}

    // Update is called once per frame
    void Update () {

        

        // Reset every frame, so a swipe can only be seen during the frame the button is released.
        Directions = swipeDirections.None;

		if ( Input.GetMouseButtonDown(0))
        {
			touchPosition = Input.mousePosition;
		}

		if ( Input.GetMouseButtonUp(0) )
		{
			

			// Start minus end, so a rightward drag gives a negative x: pressing at x 100 and
			// releasing at 160 gives -60 and sets Right.
			swipeDistance = touchPosition - Input.mousePosition ;


			// The 5 pixel threshold on either axis keeps taps from counting; a mostly vertical
			// drag still counts and is classed by the sign of its small x.
			if( Mathf.Abs(swipeDistance.x) > touchDistance.x || Mathf.Abs(swipeDistance.y) > touchDistance.y )
			{

				Directions = Directions | (swipeDistance.x < 0 ? swipeDirections.Right : swipeDirections.Left);

                
                
            }

		}

    }

    
	public float getSwipeDistance()
	{
        // Signed length of the last drag: negative for Right, positive otherwise, including frames
        // with no swipe, where the stale distance is returned.
        if (Directions == swipeDirections.Right)
        {
            return - swipeDistance.magnitude;
		}else
		{
			return swipeDistance.magnitude ;
		}
	}

	public bool isSwip( swipeDirections dir )
	{
		// isSwip(None) is always true, since Directions & 0 equals 0.
		return (Directions & dir) == dir;
	}


}
