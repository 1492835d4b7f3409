/*
 * Moves its object back and forth along the x axis at 7 units per second, turning around once it
 * reaches the right or left bound transform. The static field holds the last instance that ran
 * Awake.
 */
using UnityEngine;

public class MGMachineManager : MonoBehaviour
{
	bool isRight;
	[SerializeField]private Transform _leftMaxBoundTransform;
	[SerializeField]private Transform _rightMaxBoundTransform;
	public static MGMachineManager objMGMachineManager;
	int speed = 7;
	
	void Awake()
	{
		objMGMachineManager = this;
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		MoveMachineXAxis();
	}

	void MoveMachineXAxis()
	{
		if(!isRight)
		{
			transform.Translate(Vector3.right*Time.deltaTime*speed);
			if((transform.position.x)>=(_rightMaxBoundTransform.position.x))
			{
				isRight=true;
			}
		}
		else
		{
			transform.Translate(Vector3.left*Time.deltaTime*speed);
			if((transform.position.x)<=(_leftMaxBoundTransform.position.x))
			{
				isRight=false;
			}
		}	
	}
}
