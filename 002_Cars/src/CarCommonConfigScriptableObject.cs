/*
 * Asset wrapper holding one CarCommonConfig, creatable from Unity's Assets Create menu.
 */
using UnityEngine;

[CreateAssetMenu]
public class CarCommonConfigScriptableObject : ScriptableObject {
    public Cars.CarCommonConfig commonConfig = new Cars.CarCommonConfig();
}
