// Stand-in for the bike's engine-sound script (no sound device): Activate marks the engine sound on.
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public bool running;

	public void Activate()
	{
		running = true;
	}
}
