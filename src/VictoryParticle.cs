/*
 * A firework that plays only when the step number passed to Fire equals its sequenceId.
 */
using UnityEngine;

public class VictoryParticle : MonoBehaviour
{
	public int sequenceId = 0;
	
	void Awake()
	{
	}
	
	public void Fire(int fireSequence)
	{
		if (sequenceId == fireSequence)
		{
			particleSystem.Play();
			AudioController.Play("Firework", 1f, 0f, 0f);
		}
	}
	
	public void Reset()
	{
		particleSystem.Stop();
	}
}
