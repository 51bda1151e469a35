/*
 * At Start builds maxPoolSize inactive copies of every prefab in objectToPool, keyed by prefab
 * name. GetObjectFromPool picks a random prefab and returns the first inactive copy, instantiating
 * another when all are active, so pools grow past maxPoolSize. Callers must activate what they
 * get, or the next call can return the same copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pooler : MonoBehaviour
{
    [SerializeField]
    private string poolerName;
    [SerializeField]
    private float maxPoolSize;

    public float GetMaxPoolSize {
        get { return maxPoolSize; }
    }

    [SerializeField]
	private List<GameObject> objectToPool = new List<GameObject>();
    private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    private void Start() {
        GeneratePool();
	}

    private void GeneratePool() {
        for (int i = 0; i < objectToPool.Count; i++)
        {
            // maxPoolSize is a float, so 2.5 builds three copies (j = 0, 1, 2).
            for (int j = 0; j < maxPoolSize; j++)
            {
                AddObjectToPoool(i);
            }
        }
    }

    public GameObject GetObjectFromPool() {
        int objectIndex = Random.Range(0, objectToPool.Count);

        for (int i = 0; i < pools[objectToPool[objectIndex].name].Count; i++)
        {
            if(pools[objectToPool[objectIndex].name][i].activeInHierarchy == false) {
                return pools[objectToPool[objectIndex].name][i];
            }
        }

        return AddObjectToPoool(objectIndex); 
    }

    private GameObject AddObjectToPoool(int index) {
        GameObject poolerObj = Instantiate(objectToPool[index]);
        poolerObj.SetActive(false);

        // Changes object like "Name(Clone)" to just "Name", keeping a "(" of the prefab's own name
        int removeIndex = poolerObj.name.LastIndexOf('(');
        // E.g. "Gem(Clone)" becomes "Gem", the key GetObjectFromPool builds from the prefab's
        // name.
        poolerObj.name = poolerObj.name.Remove(removeIndex);

        if(pools.ContainsKey(poolerObj.name) == false) {
            pools.Add(poolerObj.name, new List<GameObject>());
        }

        pools[poolerObj.name].Add(poolerObj);

        return poolerObj;
    }
}
