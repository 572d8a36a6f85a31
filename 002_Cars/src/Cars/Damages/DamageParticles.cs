/*
 * Describes one damage effect tier. Spawn instantiates the prefab under a parent, keeping its
 * local transform. ApplyFactor blends the start colour by a 0–1 factor when enabled. Despawn
 * destroys the system's object. ApplyFactor and Despawn do nothing when given a null system.
 */
using System;
using UnityEngine;

namespace Cars.Damages
{
	[Serializable]
	public class DamageParticles
	{
		public ParticleSystem particlesPrefab;
		public bool explodesCar;

		public bool lerpStartColor;
		public Color lerpedStartColorFrom = Color.white;
		public Color lerpedStartColorTo = Color.white;

		public ParticleSystem Spawn(Transform parent)
		{
			var child = UnityEngine.Object.Instantiate(particlesPrefab.gameObject);
			child.transform.SetParent(parent.transform, false);
			return child.GetComponent<ParticleSystem>();
		}

		public void ApplyFactor(ParticleSystem system, float factor)
		{
			if (lerpStartColor && system != null)
			{
				system.startColor = Color.Lerp(lerpedStartColorFrom, lerpedStartColorTo, factor);
			}
		}

		public void Despawn(ParticleSystem system)
		{
			if (system != null)
			{
				UnityEngine.Object.Destroy(system.gameObject);
			}
		}
	}
}
