/*
 * Simulates a day/night cycle in which timeOfDay holds seconds since midnight and wraps within an
 * 86400-second day. Start turns the hour settings into seconds and derives mid-dusk and mid-dawn
 * points. Each Update picks the phase for the current time and computes blend factors, light
 * colour and intensity. It writes these to this renderer's materials, the fog, the main light and
 * an optional Sun, then advances the clock. OnGUI draws the clock as text.
 */
using System;
using UnityEngine;

public class TimeOfDayController : MonoBehaviour {

	/// <summary>
	/// Seconds since midnight, in the range 0 to 86400, while the four threshold fields below are
	/// in hours.
	/// </summary>
	public float timeOfDay;
	public float startDawn = 5;
	public float fullDay = 8;
	public float startDusk = 18;
	public float fullNight = 21;
	
	public Color dawnLightColour;
    public Color dayLightColour;
	public Color duskLightColour;
	public Color nightLightColour;
	
	public float dawnLightIntensity;
	public float dayLightIntensity;
	public float duskLightIntensity;
    public float nightLightIntensity;
	
	public Light mainLight;
	public Sun sunObject;
	
	public float localTimeScale = 1;
	
	private const float secondsInDay = 86400;
	
	private int numMaterials;
	/// <summary>
	/// Set to 0 from mid-dawn to mid-dusk and to 1 otherwise, so it switches in a single step at
	/// those two midpoints.
	/// </summary>
	private float dayNightBlend;
	/// <summary>
	/// Rises from 0 to 1 over the first half of dusk or dawn and falls back to 0 over the second
	/// half, peaking at the midpoints.
	/// </summary>
	private float duskBlend;
	private float startDawnSeconds;
	private float fullDaySeconds;
	private float startDuskSeconds;
	private float fullNightSeconds;
	private float fullDuskSeconds;
	private float fullDawnSeconds;
	
	private Material[] materials;
	
	private Color lightColour;
	private float lightIntensity;
	private Color fogColour;

	// Use this for initialization
	void Start () {
		// Get the materials as an array
		materials = gameObject.GetComponent<MeshRenderer>().materials;
		// Get the number of them
		numMaterials = materials.Length;
		
		// Setup of trigger game times
		// Convert hours to seconds - this should always be calculated before setting the timeOfDay
		fullDaySeconds = fullDay * 60 * 60;
		startDuskSeconds = startDusk * 60 * 60;
		fullNightSeconds = fullNight * 60 * 60;
		startDawnSeconds = startDawn * 60 * 60;
		
		// With the defaults, dusk starts at 64800 s and night at 75600 s, giving full dusk at
		// 70200 s (19:30). Dawn likewise peaks at 23400 s (06:30).
		fullDuskSeconds = startDuskSeconds + ((fullNightSeconds - startDuskSeconds) * 0.5f);
		fullDawnSeconds = startDawnSeconds + ((fullDaySeconds - startDawnSeconds) * 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		
		// update the times to determine what colours to use, and m_blends
		if(timeOfDay >= fullDaySeconds && timeOfDay < startDuskSeconds) {
			
			dayNightBlend = 0;
			duskBlend = 0;
			
			lightColour = dayLightColour;
            lightIntensity = dayLightIntensity;
			
		} else if(timeOfDay >= startDuskSeconds && timeOfDay < fullDuskSeconds) {
			
			dayNightBlend = 0;
			// Example with the defaults at 67500 s (18:45): (67500 − 64800) / 5400 = 0.5, halfway
			// from the day colour to the dusk colour.
			duskBlend = (timeOfDay - startDuskSeconds) / (fullDuskSeconds - startDuskSeconds);
			
			lightColour = Color.Lerp (dayLightColour, duskLightColour, duskBlend);
			lightIntensity = Mathf.Lerp (dayLightIntensity, duskLightIntensity, duskBlend);
			
		} else if(timeOfDay >= fullDuskSeconds && timeOfDay < fullNightSeconds) {
			
			dayNightBlend = 1;
			duskBlend = 1 - (timeOfDay - fullDuskSeconds) / (fullNightSeconds - fullDuskSeconds);
			
			lightColour = Color.Lerp (nightLightColour, duskLightColour, duskBlend);
			lightIntensity = Mathf.Lerp (nightLightIntensity, duskLightIntensity, duskBlend);
			
		} else if(timeOfDay >= fullNightSeconds || timeOfDay < startDawnSeconds) {
			
			// This branch covers the wrap past midnight, from full night to the start of dawn.
			dayNightBlend = 1;
			duskBlend = 0;
			
			lightColour = nightLightColour;
			lightIntensity = nightLightIntensity;
			
		} else if(timeOfDay >= startDawnSeconds && timeOfDay < fullDawnSeconds) {
			
			dayNightBlend = 1;
			duskBlend = (timeOfDay - startDawnSeconds) / (fullDawnSeconds - startDawnSeconds);
			
			lightColour = Color.Lerp (nightLightColour, dawnLightColour, duskBlend);
			lightIntensity = Mathf.Lerp (nightLightIntensity, dawnLightIntensity, duskBlend);
			
		} else if(timeOfDay >= fullDawnSeconds && timeOfDay < fullDaySeconds) {
			
			dayNightBlend = 0;
			duskBlend = 1 - (timeOfDay - fullDawnSeconds) / (fullDaySeconds - fullDawnSeconds);
			
			lightColour = Color.Lerp (dayLightColour, dawnLightColour, duskBlend);
			lightIntensity = Mathf.Lerp (dayLightIntensity, dawnLightIntensity, duskBlend);
			
		}
		// Set the fog color
		fogColour = lightColour;
		// fogColour carries the same value into the materials' _FogTint below.
		RenderSettings.fogColor = lightColour;
		
		// fade the sun from/to the sky
		
		float sunDayDelta = 0;
		
		// Maps the span from dawn start to full night onto 0..1 for the sun. At noon with the
		// defaults this is (43200 − 18000) / 57600 = 0.4375, and outside that span it stays 0.
		if (timeOfDay >= startDawnSeconds && timeOfDay < fullNightSeconds) {
			sunDayDelta = (timeOfDay - startDawnSeconds) / (fullNightSeconds - startDawnSeconds);
		} else {
			sunDayDelta = 0;
		}
		
		if (sunObject) {
			sunObject.SetDayDelta (sunDayDelta);
		}
		
		
		// update the materials
		for(int i = 0;i < numMaterials;i++) {
			
			materials[i].SetFloat ("_DayNightBlend", dayNightBlend);
			materials[i].SetFloat ("_DuskBlend", duskBlend);
			materials[i].SetColor ("_FogTint", fogColour);
			
		}
		
		// update the light
		mainLight.color = lightColour;
        mainLight.intensity = lightIntensity;

        // position the dominant directional light to the moving sun
		if (sunObject) {
	        // The light sits at the sun and aims at the sun's parent, or at the world origin if
	        // there is none, so its direction follows the sun.
	        mainLight.transform.position = sunObject.myTransform.position;
			
			if (sunObject.parentTransform) {
				mainLight.transform.LookAt (sunObject.parentTransform.position);
			} else {
				mainLight.transform.LookAt (Vector3.zero);
			}

		}
		
		float timeScale = localTimeScale;
		
		// debug onlt - zooms the world round
		if(Input.GetKey (KeyCode.LeftShift) && Input.GetKey (KeyCode.T)) {
			// Holding T runs 14800 simulated seconds per real second, a full day in about 5.8 s.
			// Shift+T runs time backward, and N restores normal speed.
			timeScale = -14800;
		} 
		else if(Input.GetKey (KeyCode.T)) {
			timeScale = 14800;
		}
		else if(Input.GetKey (KeyCode.N)) {
			localTimeScale = 1;
			timeScale = localTimeScale;
		}
		
		// Sim time
		timeOfDay += timeScale * Time.deltaTime;
		
		// Any excess past midnight is dropped rather than carried over. Going backward below zero
		// jumps to 86400, which the night branch handles on the next frame.
		if(timeOfDay >= secondsInDay) {
			timeOfDay = 0;
		}
		else if(timeOfDay < 0) {
			timeOfDay = secondsInDay;
		}
	}
	
	void OnGUI() {
		GUIStyle textStyle = new GUIStyle();
		textStyle.fontSize = 32;
		
		GUIStyle shadowStyle = new GUIStyle();
		shadowStyle.fontSize = 32;
		shadowStyle.normal.textColor = new Color (1,1,1,1);
		
		string time = PrintTime (timeOfDay);
		// The white label is drawn first at a 2-pixel offset and the main label on top, so the
		// white copy acts as a shadow.
		GUI.Label (new Rect (12, 12, 300, 40), time, shadowStyle);
		GUI.Label (new Rect (10, 10, 300, 40), time, textStyle);
	}

	private string PrintTime(float inputSeconds) {
		int hours;
		int minutes;
		int seconds;
		
		ConvertSecondsToTime (inputSeconds, out hours, out minutes, out seconds);
		
		// The output looks like 12:34.56, with each part zero-padded to two digits.
		string printString = hours.ToString("D2") + ":" + minutes.ToString("D2") + "." + seconds.ToString("D2");
		
		return printString;
	}

	private void ConvertSecondsToTime(float inputSeconds, out int hours, out int minutes, out int seconds) {
		
		float fHours = inputSeconds / 60 / 60;
		
		// Example: 45296.7 s gives fHours 12.58 and hours 12, then minutes (int)(60 × 0.5824) =
		// 34. Seconds are (int)45296.7 % 60 = 56, because the cast applies before the modulo.
		hours = (int)fHours;
		
		minutes = (int)(60 * (fHours - hours));
		
		seconds = (int)inputSeconds % 60;
		
	}
}
