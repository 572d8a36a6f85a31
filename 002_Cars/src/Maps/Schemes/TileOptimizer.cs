/*
 * Merges the static, readable, collider-free meshes under a tile root into fewer draw calls, all
 * inside the constructor. It scans the hierarchy into InterestingEntity records and groups them by
 * their first five shared materials. For every group of two or more, it builds one or more
 * Combined Mesh children whose vertex totals stay under the 16-bit index limit. The merged source
 * objects are then removed, and their children are moved up to the root so they survive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Utils;
using UnityEngine.Rendering;

namespace Maps.Schemes {
    public class TileOptimizer {
        /// <summary>
        /// 65535 is the most vertices a mesh with 16-bit indices can address; the split below
        /// counts each part once for each material.
        /// </summary>
        const int MAX_VERTICES_PER_COMBINED_MESH = 65535;

        /// <summary>
        /// Grouping key: up to five materials held in fields, so the struct works as a dictionary
        /// key with field-by-field equality. A part with more than five materials is grouped by its
        /// first five only.
        /// </summary>
        private struct SharedDataToCombine {
            public Material sharedMaterial0;
            public Material sharedMaterial1;
            public Material sharedMaterial2;
            public Material sharedMaterial3;
            public Material sharedMaterial4;

            public static SharedDataToCombine FromEntity(InterestingEntity entity) {
                Material[] sharedMaterials = new Material[5];
                for (int i = 0; i < 5; i++) {
                    // Missing slots become null, so a one-material part gives (m, null, null,
                    // null, null).
                    if (entity.sharedMaterials.Length > i) {
                        sharedMaterials[i] = entity.sharedMaterials[i];
                    } else {
                        sharedMaterials[i] = null;
                    }
                }
                return new SharedDataToCombine {
                    sharedMaterial0 = sharedMaterials[0],
                    sharedMaterial1 = sharedMaterials[1],
                    sharedMaterial2 = sharedMaterials[2],
                    sharedMaterial3 = sharedMaterials[3],
                    sharedMaterial4 = sharedMaterials[4],
                };
            }

            /// <summary>
            /// Stops at the first null slot, so (a, b, null, d, null) yields [a, b].
            /// </summary>
            public Material[] GetSharedMaterialsArray() {
                List<Material> materials = new List<Material>();
                if(this.sharedMaterial0 != null) {
                    materials.Add(this.sharedMaterial0);
                    if (this.sharedMaterial1 != null) {
                        materials.Add(this.sharedMaterial1);
                        if (this.sharedMaterial2 != null) {
                            materials.Add(this.sharedMaterial2);
                            if (this.sharedMaterial3 != null) {
                                materials.Add(this.sharedMaterial3);
                                if (this.sharedMaterial4 != null) {
                                    materials.Add(this.sharedMaterial4);
                                }
                            }
                        }
                    }
                }
                return materials.ToArray();
            }
        }

        /// <summary>
        /// A part chosen for merging, with its world matrix taken at scan time.
        /// </summary>
        private class InterestingEntity {
            public Mesh mesh;
            public Material[] sharedMaterials;
            public Matrix4x4 transformMatrix;
            public GameObject gameObject;
        }

        private Transform rootTransform;
        private List<InterestingEntity> interestingEntities;
        private Dictionary<SharedDataToCombine, List<InterestingEntity>> sharedDataToEntities;
        private int meshSaveIndex;

        /// <summary>
        /// The three steps must run in this order, each one using the lists the previous one
        /// filled.
        /// </summary>
        public TileOptimizer(Transform transform, bool askForMeshSavePlace = false) {
            this.rootTransform = transform;
            this.interestingEntities = new List<InterestingEntity>();

            this.FindInterestingEntities();
            this.sharedDataToEntities = new Dictionary<SharedDataToCombine, List<InterestingEntity>>();
            this.SplitEntitiesIntoSharedDataDict();

            this.CombineSharedDataEntities(askForMeshSavePlace);
        }

        private void FindInterestingEntities() {
            // Includes the root itself and skips inactive children.
            var transforms = this.rootTransform.gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform tilePartTransform in transforms) {
                MeshFilter mf = tilePartTransform.GetComponent<MeshFilter>();
                Renderer[] renderers = tilePartTransform.GetComponents<Renderer>();
                // More than one renderer only logs an error; the first renderer is still used.
                if(renderers != null && renderers.Length > 1) {
                    Debug.LogError("There shouldn't be more than one Renderer on gameObject with MeshFilter! (for combining purposes)");
                }
                Renderer r = tilePartTransform.GetComponent<Renderer>();
                // Each skip below leaves the part as it is: trees by name, non-static objects,
                // meshes that can't be read (merging needs their data), parts without materials,
                // and any part with a collider, since merged objects are destroyed along with
                // their colliders.
                bool isTree = tilePartTransform.gameObject.name.Contains("Tree") || tilePartTransform.gameObject.name.Contains("tree");
                if (isTree) {
                    continue;
                }

                if (!tilePartTransform.gameObject.isStatic) {
                    continue;
                }

                if (mf == null || mf.sharedMesh == null || !mf.sharedMesh.isReadable) {
                    continue;
                }

                if (r == null || r.sharedMaterials == null || r.sharedMaterials.Length == 0) {
                    continue;
                }

                if (tilePartTransform.GetComponent<Collider>() != null) {
                    continue;
                }

                this.interestingEntities.Add(new InterestingEntity {
                    mesh = mf.sharedMesh,
                    sharedMaterials = r.sharedMaterials,
                    transformMatrix = tilePartTransform.localToWorldMatrix,
                    gameObject = tilePartTransform.gameObject,
                });
            }
        }

        private void SplitEntitiesIntoSharedDataDict() {
            foreach (InterestingEntity entity in this.interestingEntities) {
                SharedDataToCombine sharedData = SharedDataToCombine.FromEntity(entity);
                if (!this.sharedDataToEntities.ContainsKey(sharedData)) {
                    this.sharedDataToEntities[sharedData] = new List<InterestingEntity>();
                }
                this.sharedDataToEntities[sharedData].Add(entity);
            }
        }

        private void CombineSharedDataEntities(bool askForMeshSavePlace) {
            foreach (var keyValuePair in sharedDataToEntities) {
                // A group of one part has nothing to merge and is left untouched.
                if(keyValuePair.Value.Count <= 1) {
                    continue;
                }
                List<InterestingEntity> restToAdd = new List<InterestingEntity>(keyValuePair.Value);
                List<List<InterestingEntity>> entitiesForEachMesh = new List<List<InterestingEntity>>();
                entitiesForEachMesh.Add(new List<InterestingEntity>());
                int currentVerticesAmount = 0;
                // The combined mesh holds the parts' vertices once for each material.
                int materialsCount = keyValuePair.Key.GetSharedMaterialsArray().Length;
                while(restToAdd.Count > 0) {
                    InterestingEntity entityToAdd = restToAdd[0];
                    restToAdd.RemoveAt(0);
                    // Parts fill the current mesh in order until the running total reaches the
                    // limit; then a new mesh starts with that part. With 10,000 vertices and 2
                    // materials the totals run 20,000, 40,000, 60,000, then 80,000, so the fourth
                    // part opens a second mesh at 20,000.
                    currentVerticesAmount += entityToAdd.mesh.vertexCount * materialsCount;
                    if(currentVerticesAmount >= MAX_VERTICES_PER_COMBINED_MESH) {
                        entitiesForEachMesh.Add(new List<InterestingEntity>());
                        currentVerticesAmount = entityToAdd.mesh.vertexCount * materialsCount;
                    }
                    entitiesForEachMesh[entitiesForEachMesh.Count - 1].Add(entityToAdd);
                }
                foreach(var entities in entitiesForEachMesh) {
                    CombineInstance[] instances = new CombineInstance[entities.Count];
                    for (int i = 0; i < entities.Count; i++) {
                        InterestingEntity entity = entities[i];
                        instances[i] = new CombineInstance();
                        instances[i].mesh = entity.mesh;
                        instances[i].transform = entity.transformMatrix;
                    }

                    GameObject combinedMeshGO = new GameObject("Combined Mesh");
                    // The new object starts at the world origin and SetParent keeps its world
                    // pose, so vertices baked with each part's world matrix land where the parts
                    // were.
                    combinedMeshGO.transform.SetParent(this.rootTransform);
                    MeshFilter combinedMeshFilter = combinedMeshGO.AddComponent<MeshFilter>();
                    MeshRenderer combinedMeshRenderer = combinedMeshGO.AddComponent<MeshRenderer>();
                    combinedMeshRenderer.sharedMaterials = keyValuePair.Key.GetSharedMaterialsArray();
                    combinedMeshRenderer.shadowCastingMode = ShadowCastingMode.Off;
                    combinedMeshRenderer.receiveShadows = false;
                    Mesh mesh = new Mesh();
                    // One sub-mesh for each material: the parts' sub-meshes of that material merged.
                    CombineInstance[] subMeshes = new CombineInstance[materialsCount];
                    for (int s = 0; s < subMeshes.Length; s++) {
                        for (int i = 0; i < instances.Length; i++) {
                            // Each pass sets the same sub-mesh index on every part, then merges
                            // those sub-meshes with their world matrices applied.
                            instances[i].subMeshIndex = s;
                        }
                        subMeshes[s].mesh = new Mesh();
                        subMeshes[s].mesh.CombineMeshes(instances, true, true);
                    }
                    // Merging the per-material meshes without merging sub-meshes or applying
                    // matrices keeps one sub-mesh for each material, in the renderer's material
                    // order.
                    mesh.CombineMeshes(subMeshes, false, false);
                    combinedMeshFilter.sharedMesh = mesh;
                    // Marked static like the parts it replaces.
                    combinedMeshGO.isStatic = true;
                }

                // Runs over the whole group, not only one combined mesh's parts, so every merged
                // part is removed.
                foreach (InterestingEntity entity in keyValuePair.Value) {
                    if (entity.gameObject != this.rootTransform.gameObject) {
                        Transform entityTransform = entity.gameObject.transform;
                        while (entityTransform.childCount > 0) {
                            // Children are moved to the root keeping their world pose, so
                            // destroying the part doesn't take them with it.
                            entityTransform.GetChild(0).SetParent(this.rootTransform, true);
                        }
                        Misc.ContextIndependendDestroy(entity.gameObject);
                    } else {
                        // When the root itself was merged, its components are removed instead,
                        // since destroying the root would also destroy the combined meshes under
                        // it.
                        Component[] components = entity.gameObject.GetComponents<Component>();
                        foreach (Component component in components) {
                            Misc.ContextIndependendDestroy(component);
                        }
                    }
                }
            }
        }
    }
}
