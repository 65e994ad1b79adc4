/*
 * Runs a timed firework show across every object tagged VictoryFirework, collected once in Start.
 * Fire arms it. After initialDelay, step 0 fires, then one step every sequenceDelay up to step 13,
 * and each VictoryParticle plays on its matching step. Reset stops the show and every particle.
 */
using System.Collections.Generic;
using UnityEngine;

public class VictoryParticleManager : MonoSingleton<VictoryParticleManager>
{
	public float initialDelay = 3f;
	public float sequenceDelay = 0.3f;
	
	private float initialDelayTimer = 0f;
	private float timer = 0.0f;
	private int sequenceId = 0;
	private bool triggered = false;
	private bool sequenceStarted = false;
	
	private List<VictoryParticle> victoryParticles;
	
	void Start()
	{
		initialDelayTimer = initialDelay;
		
		var vpGOs = GameObject.FindGameObjectsWithTag("VictoryFirework");
		victoryParticles = new List<VictoryParticle>();

		for (var i = 0; i < vpGOs.Length; ++i)
		{
			victoryParticles.Add(vpGOs[i].GetComponent<VictoryParticle>());
		}
	}

	void Update()
	{
		if (triggered && sequenceStarted)
		{
			timer += Time.deltaTime;
			
			if (timer >= sequenceDelay)
			{
				timer = 0f;
				sequenceId++;
				
				FireParticles();
				
				// sequenceId is raised before firing, so steps 1 to 13 fire here and then the show
				// stops. With the default delays the last step comes at about 3 + 13 × 0.3 = 6.9
				// s.
				if (sequenceId > 12)
				{
					triggered = false;
				}
			}
		}
		
		// Start and Reset arm the countdown; it runs only once Fire has triggered the sequence.
		if (triggered && initialDelayTimer > 0f)
		{
			initialDelayTimer -= Time.deltaTime;
			
			if (initialDelayTimer <= 0f)
			{
				initialDelayTimer = 0f;
				
				sequenceStarted = true;
				FireParticles();
			}
		}
	}
	
	public void FireParticles()
	{
		foreach (var vp in victoryParticles)
		{
			vp.Fire(sequenceId);
		}	
	}
	
	public void Fire()
	{
		// Calling Fire again mid-show restarts the countdown from step 0.
		initialDelayTimer = initialDelay;
		timer = 0f;
		sequenceId = 0;
		triggered = true;
		sequenceStarted = false;
	}
	
	public void Reset()
	{
		initialDelayTimer = initialDelay;
		timer = 0f;
		sequenceId = 0;
		triggered = false;
		sequenceStarted = false;
		
		foreach (var vp in victoryParticles)
		{
			vp.Reset();
		}
	}
}
