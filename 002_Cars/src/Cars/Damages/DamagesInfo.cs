/*
 * One damage corner of the car's skinned mesh. Setting damages maps the value through
 * damageVisualFactor, drives the corner's blend shape weight (factor×100) and sets its material's
 * "_Damages" float.
 */
using System;
using UnityEngine;

namespace Cars.Damages
{
	public class DamagesInfo
	{
		public SkinnedMeshRenderer skinnedMesh;
		int blendShapeIndex;
		int materialIndex;
		public float vSign;
		public float hSign;
		AnimationCurve damageVisualFactor;
		float currentDamages;

		public DamagesInfo(SkinnedMeshRenderer skinnedMesh, String materialName, float hSign, float vSign, AnimationCurve damageVisualFactor)
		{
			this.skinnedMesh = skinnedMesh;
			this.hSign = hSign;
			this.vSign = vSign;
			this.damageVisualFactor = damageVisualFactor;
			for (int i = 0; i < skinnedMesh.materials.Length; i++)
			{
				// The last material whose name contains the string wins. If none matches, the
				// index stays 0.
				if (skinnedMesh.materials[i].name.Contains(materialName))
				{
					materialIndex = i;
				}
			}
			// The name must parse as an integer; "3" gives blend shape 2.
			blendShapeIndex = int.Parse(materialName) - 1;
		}

		public float damages
		{
			get
			{
				return currentDamages;
			}
			set
			{
				currentDamages = value;
				var factor = damageVisualFactor.Evaluate(currentDamages);
				skinnedMesh.SetBlendShapeWeight(blendShapeIndex, factor * 100f);
				skinnedMesh.materials[materialIndex].SetFloat("_Damages", factor);
			}
		}

		public void PutDamages(float factor, bool allowDestroy = false)
		{
			// Capped at 0.99 unless allowDestroy. For example, 0.9 plus 0.35 stops at 0.99.
			damages = Mathf.Clamp(damages + factor, 0f, allowDestroy ? 1f : 0.99f);
		}
	}
}
