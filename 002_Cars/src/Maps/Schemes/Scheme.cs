/*
 * Base component for objects placed in the level editor. Each one holds editor display settings
 * and a prefab; PrepareGameModeGO instantiates that prefab at the scheme's position, rotation and
 * scale, then hands it to the virtual PrepareGameModeInstance hook that subclasses override.
 * AdjustPositionByRaycastDown is a separate step that drops an instance onto the ground below it.
 */
using System;
using UnityEngine;

namespace Maps.Schemes {
    [Serializable]
    public class Scheme : MonoBehaviour {
        public const string PREFABS_DIRECTORY_NAME = "Schemes";
        public string editorSpritePath {
            get {
                return "Assets/Schemes/EditorSprites/" + this.schemeName + ".png";
            }
        }

        [Header("Editor's visualisation config")]
        public string schemeName;
        public bool snapToGrid = false;
        public SpriteRenderer editorSpriteRenderer;
        public float forceY = 0;
        
        public int levelEditorSortOrder = 0;
        public bool dontRaycastToGround = false;

        [Header("Game Mode configuration")]
        public GameObject prefab;
        [Range(0.1f, 26)]
        public float width = 25;
        [Range(0.1f, 26)]
        public float height = 25;

        /// <summary>
        /// int.MaxValue sets bits 0 to 30, so by default every layer except layer 31 is hit.
        /// </summary>
        public LayerMask raycastPositionLayerMask = int.MaxValue;

        public GameObject PrepareGameModeGO() {
            GameObject instance = SpawnPrefabAndConfigureTransform();
            this.PrepareGameModeInstance(instance);
            return instance;
        }

        private GameObject SpawnPrefabAndConfigureTransform() {
            GameObject instance = GameObject.Instantiate<GameObject>(this.prefab);
            instance.transform.position = transform.position;
            // Rotation is added to the prefab's own, and scale is multiplied axis by axis by the
            // scheme's lossy scale: a prefab at (1,2,1) under a scheme at (2,2,2) gives (2,4,2).
            instance.transform.eulerAngles += transform.eulerAngles;
            instance.transform.localScale = new Vector3(instance.transform.localScale.x * this.transform.lossyScale.x, instance.transform.localScale.y * this.transform.lossyScale.y, instance.transform.localScale.z * this.transform.lossyScale.z);
            return instance;
        }

        public void AdjustPositionByRaycastDown(GameObject instanceGO) {
            if (this.dontRaycastToGround) {
                return;
            }
            if (instanceGO == null) {
                return;
            }
            Transform instanceTransform = instanceGO.transform;
            // The instance is lifted 100 units and the ray is cast 100 down, so only surfaces
            // between the original height and 100 above it are found.
            instanceTransform.position += Vector3.up * 100;
            RaycastHit[] groundHits = Physics.RaycastAll(instanceTransform.position, Vector3.down, 100, this.raycastPositionLayerMask.value, QueryTriggerInteraction.Ignore);
            // RaycastAll returns hits in no set order, so they are sorted nearest first.
            Array.Sort(groundHits, (a, b) => a.distance.CompareTo(b.distance));
            foreach (RaycastHit hit in groundHits) {
                // Hits on the instance itself are skipped; the first other hit places it 0.01
                // above that point, and if there is none, y falls back to forceY.
                if (hit.transform.root != instanceTransform) {
                    instanceTransform.position = hit.point + Vector3.up * 0.01f;
                    return;
                }
            }
            instanceTransform.position = new Vector3(instanceTransform.position.x, this.forceY, instanceTransform.position.z);
        }

        virtual protected void PrepareGameModeInstance(GameObject instance) {
        }
    }
}
