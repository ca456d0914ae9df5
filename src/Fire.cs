/*
 * Each frame, steps every listed particle helper on the properties flagged to vary.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fire : MonoBehaviour
{
	public List<ParticleHelper> particles;

	void Update()
	{
		// Each flag is checked on its own, so one particle may vary several properties in the same
		// frame.
		foreach (ParticleHelper particle in particles)
		{
			if (particle.varyAlpha)
			particle.IncreaseAlpha();
			
			if (particle.varyEmission)
			particle.IncreaseEmission();
			
			if (particle.varyIntensity)
			particle.IncreaseIntensity();
			
			if (particle.varyRange)
			particle.IncreaseRange();
		}
	}
}
