/*
 * Types a fixed briefing onto the data panel one character at a time, line by line, then blinks a
 * prompt label. Update steps through DataLine as a state machine. UpdateLabel advances the shared
 * stringPosition and returns true when a line is finished, which sets a one-second pause in
 * lineTimer before the next line starts. Enable shows the panel and starts with that pause;
 * Disable hides it, and Update then does nothing.
 */
using UnityEngine;

public class HUD_Data : MonoBehaviour
{
	public enum DataLine
	{
		DL_Location,
		DL_Time,
		DL_Weather,
		DL_Wind,
		DL_RampLength,
		DL_JumpDistance,
		DL_Bike,
		DL_Done
	}

	private const string dataLocationText = "Location: Pirates Memorial Stadium, Eagleton, Florida";
	private const string dataTimeText = "Time: 10.17am";
	private const string dataWeatherText = "Weather: Sunny, scattered clouds, visibility unlimited";
	private const string dataWindText = "Wind: None";
	private const string dataRampLengthText = "Takeoff ramp length: 462.62ft";
	private const string dataJumpDistanceText = "Jump distance: 314.95ft";
	private const string dataBikeText = "Bike selection: Hardley Botherin ZX 480";

	/// <summary>
	/// At most one character is added per call, and labelTimer restarts from 0 each time. So at 60
	/// fps it passes 0.02 on every second frame, about 30 characters per second.
	/// </summary>
	private const float kNewCharDelay = 0.02f;
	private const float kNewLineDelay = 1f;

	private GameObject dataPanel;
	private GameObject pressStartLabel;
	private UILabel dataLocationLabel;
	private UILabel dataTimeLabel;
	private UILabel dataWeatherLabel;
	private UILabel dataWindLabel;
	private UILabel dataRampLengthLabel;
	private UILabel dataJumpDistanceLabel;
	private UILabel dataBikeLabel;

	private float timer = 0f;
	private float labelTimer = 0f;
	private float lineTimer = 0f;
	/// <summary>
	/// One counter shared by all lines. It goes back to 0 only when a line finishes, and neither
	/// Enable nor Disable touches it or currentDataLine.
	/// </summary>
	private int stringPosition = 0;
	private DataLine currentDataLine = DataLine.DL_Location;
	
	void Awake()
	{
		dataPanel = GameObject.Find("DataPanel");
		pressStartLabel = GameObject.Find("DataPressSpaceLabel");
		GameObject obj = GameObject.Find("DataLocationLabel");
		dataLocationLabel = obj.GetComponent<UILabel>();
		obj = GameObject.Find("DataTimeLabel");
		dataTimeLabel = obj.GetComponent<UILabel>();
		obj = GameObject.Find("DataWeatherLabel");
		dataWeatherLabel = obj.GetComponent<UILabel>();
		obj = GameObject.Find("DataWindLabel");
		dataWindLabel = obj.GetComponent<UILabel>();
		obj = GameObject.Find("DataRampLengthLabel");
		dataRampLengthLabel = obj.GetComponent<UILabel>();
		obj = GameObject.Find("DataJumpDistanceLabel");
		dataJumpDistanceLabel = obj.GetComponent<UILabel>();
		obj = GameObject.Find("DataBikeLabel");
		dataBikeLabel = obj.GetComponent<UILabel>();
		
		// Hiding the panel here means nothing types until Enable is called.
		Disable();
	}

	void Update()
	{
		if (!dataPanel.activeSelf)
		{
			return;
		}

		// This returns before the timers below are advanced, so neither the character clock nor
		// the blink clock counts the pause.
		if (lineTimer > 0f)
		{
			lineTimer -= Time.deltaTime;
			return;
		}

		switch (currentDataLine)
		{
			case DataLine.DL_Location:
				if (UpdateLabel(dataLocationLabel, dataLocationText))
				{
					currentDataLine = DataLine.DL_Time;
				}
				break;

			case DataLine.DL_Time:
				if (UpdateLabel(dataTimeLabel, dataTimeText))
				{
					currentDataLine = DataLine.DL_Weather;
				}
				break;

			case DataLine.DL_Weather:
				if (UpdateLabel(dataWeatherLabel, dataWeatherText))
				{
					currentDataLine = DataLine.DL_Wind;
				}
				break;
			
			case DataLine.DL_Wind:
				if (UpdateLabel(dataWindLabel, dataWindText))
				{
					currentDataLine = DataLine.DL_RampLength;
				}
				break;
		
			case DataLine.DL_RampLength:
				if (UpdateLabel(dataRampLengthLabel, dataRampLengthText))
				{
					currentDataLine = DataLine.DL_JumpDistance;
				}
				break;
			
			case DataLine.DL_JumpDistance:
				if (UpdateLabel(dataJumpDistanceLabel, dataJumpDistanceText))
				{
					currentDataLine = DataLine.DL_Bike;
				}
				break;
			
			case DataLine.DL_Bike:
				if (UpdateLabel(dataBikeLabel, dataBikeText))
				{
					currentDataLine = DataLine.DL_Done;
				}
				break;
		}
		
		labelTimer += Time.deltaTime;
		timer += Time.deltaTime;
		
		if (currentDataLine == DataLine.DL_Done)
		{
			// Hides the prompt in odd whole seconds of timer and shows it in even ones, giving a
			// one-second blink. timer counts from Enable, apart from pauses, not from when the
			// last line finished.
			if ((int)timer % 2 == 1)
			{
				pressStartLabel.SetActive(false);
			}
			else
			{
				pressStartLabel.SetActive(true);
			}
		}
	}
	
	private bool UpdateLabel(UILabel label, string sourceText)
	{
		bool addNewline = false;
		// The label is written before stringPosition moves, so a finished line keeps its full text
		// followed by the dot.
		label.text = sourceText.Substring(0, stringPosition) + ".";
		if (labelTimer > kNewCharDelay)
		{
			labelTimer = 0f;
			stringPosition++;
			
			AudioController.Play("Print", 1f, 0f, 0f);
			
			// stringPosition runs from 0 up to Length inclusive before wrapping. For example,
			// "Wind: None" (10 characters) is shown at lengths 0 to 10 and wraps on the eleventh
			// step.
			if (stringPosition > sourceText.Length)
			{
				stringPosition = 0;
				lineTimer = kNewLineDelay;
				addNewline = true;
			}
		}
		
		return addNewline;
	}

	public void Enable()
	{
		dataPanel.SetActive(true);
		pressStartLabel.SetActive(false);
		timer = 0f;
		labelTimer = 0f;
		// Starting with a full line delay means the first character appears about one second after
		// the panel opens.
		lineTimer = kNewLineDelay;
	}

	public void Disable()
	{
		dataPanel.SetActive(false);
		timer = 0f;
	}
}
