/*
 * Sits on a fire's particle object; Fire steps the properties flagged to vary. Each step raises
 * its property by a per-second rate up to a maximum: the particles' start alpha and emission rate,
 * and the light's intensity and range.
 */
using UnityEngine;

public class ParticleHelper : MonoBehaviour {

	public bool varyAlpha, varyEmission, varyIntensity, varyRange;
	public float alphaRate = 0.1f, maxAlpha = 1f;
	public float emissionRate = 5f, maxEmission = 50f;
	public float intensityRate = 0.5f, maxIntensity = 2f;
	public float rangeRate = 1f, maxRange = 10f;

	public void IncreaseAlpha(){
		Color c = particleSystem.startColor;
		c.a = Mathf.Min(c.a + alphaRate * Time.deltaTime, maxAlpha);
		particleSystem.startColor = c;
	}

	public void IncreaseEmission(){
		particleSystem.emissionRate = Mathf.Min(particleSystem.emissionRate + emissionRate * Time.deltaTime, maxEmission);
	}

	public void IncreaseIntensity(){
		light.intensity = Mathf.Min(light.intensity + intensityRate * Time.deltaTime, maxIntensity);
	}

	public void IncreaseRange(){
		light.range = Mathf.Min(light.range + rangeRate * Time.deltaTime, maxRange);
	}
}
