/*
 * Runs a test level inside the main scene. Once the added LoadMainSceneAdditively reports it has
 * loaded, this component activates startTestGame and applies that level's configured weather. It
 * then shows or hides every descendant named Halo to match the weather's halo setting before
 * destroying its own game object.
 */
using UnityEngine;
using Maps;

/// <summary>
/// Loads the main scene additively, prepares the test level, then removes itself.
/// </summary>
public class StartTestGameForMinelix : MonoBehaviour
{
    public GameObject startTestGame;

    void Start()
    {
		GameObject thisGO = gameObject;
		LoadMainSceneAdditively loadMainSceneAdditively = gameObject.AddComponent<LoadMainSceneAdditively>();
		loadMainSceneAdditively.onLoaded += () =>
		{
			startTestGame.gameObject.SetActive(true);
			WeatherManager.WeatherType weatherType = startTestGame.GetComponent<LevelConfigBehaviour>().weatherType;
			Common.Managers.Manager.Get<WeatherManager>().SetWeather(weatherType);
			bool hasHalosAndLights = Common.Managers.Manager.Get<WeatherManager>().currentWeatherInfo.hasHalosAndLights;
			Debug.Log(hasHalosAndLights);
            Transform[] halos = startTestGame.transform.FindChildrenRecursively("Halo");
			foreach(Transform halo in halos)
			{
				halo.gameObject.SetActive(hasHalosAndLights);
			}
			Destroy(thisGO);
		};
    }

    void Update()
    {
        
    }
}
