/*
 * Each frame shows the Bike object's speed on SpeedoLabel, converting its rigidbody's velocity
 * magnitude with JumpMonitor's metres-per-second-to-mph factor and rounding to a whole number.
 */
using UnityEngine;

public class HUD_Speedo : MonoBehaviour
{
    private Car bike;
    private UILabel speedoLabel;

	// Use this for initialization
	void Awake()
    {
        GameObject go = GameObject.Find("Bike");
        bike = go.GetComponent<Car>();

        go = GameObject.Find("SpeedoLabel");
        speedoLabel = go.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        float mph = bike.rigidbody.velocity.magnitude * JumpMonitor.kMetersPerSecondToMilesPerHour;
        speedoLabel.text = mph.ToString("F0");
	}
}
