/*
 * Keeps pools of inactive copies of prefabs, keyed by each prefab's instance ID, and hands the
 * copies out again in turn. CreatePool fills a pool once under a child holder object. ReuseObject
 * takes the next copy and puts it back at the end of the queue. It then places, scales and
 * activates the copy and starts its movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour {

    Dictionary<int, Queue<GameObject>> poolDictionary = new Dictionary<int, Queue<GameObject>>();
    static PoolManager _instance;

    /// <summary>
    /// Found once by searching the scene, then cached.
    /// </summary>
    public static PoolManager instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType<PoolManager>();
            }
            return _instance;
        }
    }

    public void CreatePool (GameObject prefab, int poolSize) {
        int poolKey = prefab.GetInstanceID();

        // A second call with the same prefab does nothing, whatever size is asked for.
        if(!poolDictionary.ContainsKey(poolKey)) {
            poolDictionary.Add(poolKey, new Queue<GameObject>());

            GameObject poolHolder = new GameObject(prefab.name + " pool");
            poolHolder.transform.parent = transform;

            for (int i = 0; i < poolSize; i++) {
                GameObject newObject = Instantiate(prefab);
                poolDictionary[poolKey].Enqueue(newObject);
                newObject.transform.parent = poolHolder.transform;
                newObject.SetActive(false);
            }
        }
    }

    public void ReuseObject (GameObject prefab, Vector3 position, Quaternion rotation, float scale) {
        int poolKey = prefab.GetInstanceID();

        if(poolDictionary.ContainsKey(poolKey)) {
            // Copies cycle in order: with 50 copies, the 51st call takes the first one again even
            // if it is still active. An empty pool makes Dequeue throw. Unknown prefabs are
            // skipped by the check above.
            GameObject objectToReuse = poolDictionary[poolKey].Dequeue();
            poolDictionary[poolKey].Enqueue(objectToReuse);

            objectToReuse.SetActive(true);
            objectToReuse.transform.position = position;
            objectToReuse.transform.rotation = rotation;
            objectToReuse.transform.localScale = new Vector3(scale, scale, scale);

            // Movement starts after the transform is set, so it begins from the new place.
            if(objectToReuse.GetComponent<fishMovement>()) {
                objectToReuse.GetComponent<fishMovement>().move();
            }

            if(objectToReuse.GetComponent<BirdMovement>()) {
                objectToReuse.GetComponent<BirdMovement>().move();
            }
            

        }
    }

}
