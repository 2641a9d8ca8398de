/*
 * Static object pool keyed by Resources path. Warmup creates copies of a prefab under a shared
 * ResourcePool container and registers each one in allObjects, inactive. Fetch hands out the first
 * inactive copy, activates it and records it in objectsOnLand, and ReturnManually deactivates a
 * copy and puts it back under the container. resourceTypes maps each instance back to its path so
 * it can be returned. Fetch indexes allObjects directly, so Warmup must run for a path first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourcePool
{
    /// <summary>
    /// onLand is true while the object is handed out and active.
    /// </summary>
    public class PooledObject
    {
        public string name;
        public GameObject fish;
        public bool onLand;
    }

    public static Dictionary<GameObject, string> resourceTypes = new Dictionary<GameObject, string>();
    public static Dictionary<string, List<PooledObject>> allObjects = new Dictionary<string, List<PooledObject>>();
    /// <summary>
    /// Holds the handed-out objects per path in the order they were fetched, oldest at index 0.
    /// </summary>
    public static Dictionary<string, List<PooledObject>> objectsOnLand = new Dictionary<string, List<PooledObject>>();
    public static GameObject poolContainer = null;

    /// <summary>
    /// pFrom only offsets the name numbers: Warmup("Fish", 3, 5) names the copies Fish_5, Fish_6
    /// and Fish_7. A repeated call adds to the existing list.
    /// </summary>
    static public void Warmup(string pResource, int pCount, int pFrom = 0)
    {
        if (poolContainer == null)
        {
            poolContainer = GameObject.Find("ResourcePool");
            if (poolContainer == null)
            {
                poolContainer = new GameObject("ResourcePool");
            }
            poolContainer.transform.position = Vector3.zero;
        }

        // Both dictionaries get their list together, so every path in allObjects also has an
        // objectsOnLand entry.
        if (!allObjects.ContainsKey(pResource))
        {
            allObjects[pResource] = new List<PooledObject>();
            objectsOnLand[pResource] = new List<PooledObject>();
        }

        for (int x = pFrom; x < pFrom + pCount; x++)
        {
            GameObject fish = UnityEngine.Object.Instantiate(Resources.Load(pResource)) as GameObject;
            resourceTypes[fish] = pResource;
            fish.name = pResource + "_" + x;
            fish.transform.parent = poolContainer.transform;
            PooledObject pooled = new PooledObject() { name = pResource, fish = fish, onLand = false };
            allObjects[pResource].Add(pooled);

            DisableResource(pooled);
        }
    }

    static public GameObject Fetch(string pResource, Vector3 pPosition, Quaternion pOrientation, Transform pParent = null)
    {
        PooledObject ret = null;

        // find first that is not on land currently
        foreach (PooledObject item in allObjects[pResource])
        {
            if (!item.onLand)
            {
                ret = item;
                break;
            }
        }

        // if no resources anymore, take one on lan(first)
        if (ret == null)
        {
            ret = objectsOnLand[pResource][0];
            objectsOnLand[pResource].RemoveAt(0);
            Debug.LogError("Warning, taking an pooled object that is on land, res: " + pResource);
            DisableResource(ret);
        }

        GameObject go = ret.fish;
        go.transform.parent = pParent;
        go.transform.rotation = pOrientation;
        go.transform.position = pPosition;

        EnableResource(ret);
        // Adding at the end keeps the oldest handed-out object at index 0 for the reuse above.
        objectsOnLand[pResource].Add(ret);

        return go;
    }

    static private void DisableResource(PooledObject pObject)
    {
        // The assignment inside the call sets the flag and the active state in one step.
        pObject.fish.SetActive(pObject.onLand = false);
    }

    static private void EnableResource(PooledObject pObject)
    {
        pObject.fish.SetActive(pObject.onLand = true);
    }

    /// <summary>
    /// An object that Warmup did not create fails the lookup and is only logged.
    /// </summary>
    static public void ReturnManually(GameObject go)
    {
        string resource = string.Empty;
        try
        {
            resource = resourceTypes[go];
        }
        catch (Exception e)
        {
            Debug.Log("this object cannot be returned to pool: " + e.Message);
            return;
        }

        PooledObject p = null;
        for (int x = 0; x < allObjects[resource].Count; x++)
        {
            PooledObject item = allObjects[resource][x];
            if (item.fish == go)
            {
                p = item;
                break;
            }
        }

        if (p != null)
        {
            p.onLand = false;
            go.transform.parent = poolContainer.transform;
            objectsOnLand[resource].Remove(p);
            DisableResource(p);
        }
        else
        {
            Debug.LogError("Could not put back " + resource + " - " + go);
        }
    }

    /// <summary>
    /// Destroys every pooled object and replaces the dictionaries; poolContainer is kept for later
    /// warmups.
    /// </summary>
    static public void Destroy()
    {
        foreach (List<PooledObject> pools in allObjects.Values)
        {
            foreach (PooledObject pooled in pools)
            {
                GameObject.Destroy(pooled.fish);
            }
        }
        allObjects = new Dictionary<string, List<PooledObject>>();
        objectsOnLand = new Dictionary<string, List<PooledObject>>();
        resourceTypes = new Dictionary<GameObject, string>();
    }
}
