/*
 * Advances the particle emitter by ten one-second steps at start.
 */
using UnityEngine;

public class simulateParticleEmitter : MonoBehaviour {
	
	int simTime = 10;
	
	void Start()
	{
		for(int i=0; i<simTime; i++)
		{
			transform.GetComponent<ParticleEmitter>().Simulate(1);
		}
	}
}
