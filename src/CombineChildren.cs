/*
 * Groups the mesh of every enabled renderer on this object and its active children by shared
 * material, using a hashtable keyed by material. It disables the source renderers and rebuilds the
 * drawing from merged meshes. The vertices are first moved into this object's local space, so the
 * merged result stays in place under this transform. The work runs only once, in Start.
 */
using UnityEngine;
using System.Collections;

// Combine all children meshes into a single mesh.
// This is useful if you have a composite object that is composed of several parts
// We want to combine the objects so that it becomes faster to render.
// Attach this script as a parent to some game objects. The script will then combine the meshes at startup.
// This is useful as a performance optimization since it requires fewer drawcalls to render meshes 
// that are in the same Transform hierarchy and share the same material.

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour 
{
    // This option has a number of impacts. See http://unity3d.com/support/documentation/Manual/MeshAccess.html">Read/Write documentation for more details.
    public bool generateTriangleStrips = true;

    /// <summary>
    /// Runs once, so children added or moved later are not merged.
    /// </summary>
    void Start()
    {
        // Combine all children meshes
        Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
        // World-to-local times each child's local-to-world maps child vertices into this object's
        // space.
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
        // Keys are material references, so only parts that share the same Material asset merge;
        // each value lists the mesh instances drawn with it.
        Hashtable materialToMesh = new Hashtable();

        for (int i = 0; i < filters.Length; i++)
        {
            MeshFilter filter = ((MeshFilter)filters[i]);
            Renderer curRenderer = filters[i].renderer;
            MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
            instance.mesh = filter.sharedMesh;

            // Disabled renderers and filters without a mesh are skipped and keep drawing on their
            // own.
            if (curRenderer != null && curRenderer.enabled && instance.mesh != null)
            {
                instance.transform = myTransform * filter.transform.localToWorldMatrix;

                Material[] materials = curRenderer.sharedMaterials;
                for (int m = 0; m < materials.Length; m++)
                {
                    // Pairs material m with submesh m, and extra materials reuse the last submesh:
                    // with 3 materials on a 2-submesh mesh, m = 2 uses submesh 1.
                    instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

                    ArrayList objects = (ArrayList)materialToMesh[materials[m]];
                    if (objects != null)
                    {
                        objects.Add(instance);
                    }
                    else
                    {
                        objects = new ArrayList ();
                        objects.Add(instance);
                        materialToMesh.Add(materials[m], objects);
                    }
                }

                // The source renderer is turned off so the part is drawn only through the merged
                // mesh.
                curRenderer.enabled = false;
            }
        }

        foreach (DictionaryEntry de in materialToMesh)
        {
            ArrayList elements = (ArrayList)de.Value;
			// Copies this material's list into the typed array that Combine takes.
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
            
            // We have a maximum of one material, so just attach the mesh to our own game object
            if (materialToMesh.Count == 1)
            {
                // Make sure we have a mesh filter & renderer
                if (GetComponent(typeof(MeshFilter)) == null)
                    gameObject.AddComponent(typeof(MeshFilter));
                if (!GetComponent("MeshRenderer"))
                    gameObject.AddComponent("MeshRenderer");

                MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
                renderer.material = (Material)de.Key;
                renderer.enabled = true;
            }
            // We have multiple materials to take care of, build one mesh / gameobject for each material
            // and parent it to this object
            else
            {
                // The identity local transform keeps the vertices, already in this object's space,
                // where they belong.
                GameObject go = new GameObject ("Combined mesh");
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = Vector3.zero;
                go.AddComponent(typeof(MeshFilter));
                go.AddComponent("MeshRenderer");
                go.renderer.material = (Material)de.Key;
                MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
            }
        }
    }
}
