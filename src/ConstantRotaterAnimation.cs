/*
 * Spins a RectTransform about its z axis at a steady rate, starting from a fixed or random angle.
 */
using UnityEngine;

public class ConstantRotaterAnimation : MonoBehaviour {
	
	public Vector3 startAngle = new Vector3();	
	public float increment = 1;
	private RectTransform rectTransform;
	
	public bool startRandom;
	
	// Use this for initialization
	void Start () 
	{
		if(startRandom)
		{
			startAngle.z = UnityEngine.Random.Range(0, 360);
		}
		rectTransform = GetComponent<RectTransform>();
		rectTransform.Rotate (startAngle);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Scaling by deltaTime makes increment a rate in degrees per second, so 90 gives a quarter
		// turn each second at any frame rate.
		rectTransform.Rotate (Vector3.forward, increment * Time.deltaTime);	
	}
}
