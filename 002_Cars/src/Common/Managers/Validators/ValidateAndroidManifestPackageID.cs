using UnityEngine;

namespace Common.Managers.Validators
{
	/// <summary>
	/// Ad networks serve an app by its package id, so the build's bundle identifier must be the
	/// package id the ads account was set up with. An error is logged when they differ.
	/// </summary>
	public class ValidateAndroidManifestPackageID : MonoBehaviour
	{
		public string packageID;

		private void Start()
		{
			if (!string.IsNullOrEmpty(packageID) && Application.identifier != packageID)
				Debug.LogError("The bundle identifier " + Application.identifier + " is not the package id " + packageID + "!");
		}
	}
}
