using UnityEngine;

public class ThrowParticles: MonoBehaviour 
{
	public GameObject ParticlePrefab;
	//Instantiates a new Particle object from a selected objectpooler, calling it at the position of the first component called "ParticleSpawnPosition" that it finds
	
	void SpawnParticle()
	{
		// The pooled object may hold a stopped system, so it is restarted each time it is taken.
		GameObject tempObject = MultiplePooled.GetPooledObject(ParticlePrefab, transform, true);
		ParticleSystem tempPS = tempObject.GetComponent<ParticleSystem>();
		tempPS.Play();
	}
}
