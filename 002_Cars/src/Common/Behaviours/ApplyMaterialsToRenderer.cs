/*
 * Keeps a Renderer's materials set to the Inspector array, including in edit mode. OnEnable caches
 * the required Renderer, and every OnGUI call reassigns the materials.
 */
using UnityEngine;

namespace Common.Behaviours
{
    [RequireComponent(typeof(Renderer))]
    [ExecuteInEditMode]
    public class ApplyMaterialsToRenderer : MonoBehaviour
    {
        public Material[] materials;
        private Renderer render;

        private void OnEnable()
        {
            render = GetComponent<Renderer>();
        }

        private void OnGUI()
        {
            render.materials = materials;
        }
    }
}
