/*
 * Plays its particle system and a firework sound once, the first frame the bike comes within
 * triggerDistance. It stays quiet until Reset re-arms it.
 */
using UnityEngine;

public class ParticleCannon : MonoBehaviour
{
	public float triggerDistance = 10f;
	
	private bool played = false;
	
	private float triggerDistanceSqr;
	private Transform myTransform;
	private Transform bike;
	
	void Awake()
	{
		myTransform = transform;
		bike = GameObject.Find("Bike").transform;
		
		// Squared once here, so later changes to triggerDistance have no effect.
		triggerDistanceSqr = triggerDistance * triggerDistance;
	}
	
	void Update()
	{
		if (!played)
		{
			if ((bike.position - myTransform.position).sqrMagnitude < triggerDistanceSqr)
			{
				particleSystem.Play();
				AudioController.Play("Firework", 1f, 0f, 0f);
				
				played = true;
			}
		}
	}
	
	public void Reset()
	{
		played = false;
	}
}
