// Stand-in for the Unity engine: UnityStandardAssets.ImageEffects.PostEffectsBase, the base of screen effects (support checks and effect materials).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
		protected bool isSupported = true;

		// A missing shader disables the effect; otherwise the material is reused while it has that shader.
		protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
		{
			if (!s)
			{
				Debug.Log("Missing shader in " + ToString());
				enabled = false;
				return null;
			}
			if (m2Create && m2Create.shader == s)
				return m2Create;
			return new Material(s) { hideFlags = HideFlags.DontSave };
		}

		protected void Start() { CheckResources(); }

		public virtual bool CheckResources()
		{
			Debug.LogWarning("CheckResources () for " + ToString() + " should be overwritten.");
			return isSupported;
		}

		// Nothing is drawn here, so every effect is supported.
		protected bool CheckSupport(bool needDepth)
		{
			isSupported = true;
			return isSupported;
		}

		protected void ReportAutoDisable() { Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform."); }
	}
}
