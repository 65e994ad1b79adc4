/*
 * Declares enumerations for the game's phases and for each way a jump can fail.
 */
using UnityEngine;

public enum GameState
{
	GS_None,
	GS_Title,
	GS_FlyBy,
	GS_HelmetPrompt,
	GS_Game,
	GS_Done,
}


public enum JumpFailReason
{
	JFR_CRASH,
	JFR_YAW,
	JFR_PITCH,
	JFR_ROLL,
	JFR_OVERSHOT,
}
