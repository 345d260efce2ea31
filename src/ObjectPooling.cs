/*
 * Keeps reusable GameObjects for each prefab, so callers activate and deactivate them instead of
 * instantiating new ones. Start creates amountToPool inactive copies of each item. GetPooledObject
 * returns the first inactive copy whose tag matches, or grows the pool by one when a matching item
 * allows expansion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooling : MonoBehaviour {
	[Serializable]
	public class ObjectPoolItem 
    {
		public int amountToPool;
		public GameObject objectToPool;
		public bool shouldExpand;
	}
	
    public static ObjectPooling instance;
	public List<ObjectPoolItem> itemsToPool;
	public List<GameObject> pooledObjects;

	private void Awake() {
		instance = this;
	}
	
	private void Start(){
		pooledObjects = new List<GameObject>();
		for(var i = 0; i<itemsToPool.Count; i++){
			var item = itemsToPool[i];
			for(var j = 0; j < item.amountToPool; j++){
				var copy = Instantiate(item.objectToPool);
				copy.SetActive(false);
				pooledObjects.Add(copy);
			}
		}
	}

	public GameObject GetPooledObject(string objectTag){
		for(var i = 0; i < pooledObjects.Count; i++){
			// A copy counts as free only when it is inactive in the hierarchy; callers return it
			// to the pool by deactivating it.
			if(!pooledObjects[i].activeInHierarchy && pooledObjects[i].CompareTag(objectTag)){
				return pooledObjects[i];
			}
		}
		for (var i = 0; i < itemsToPool.Count; i++) {
			var item = itemsToPool[i];
			if (item.objectToPool.CompareTag(objectTag)){
				if (item.shouldExpand){
					var copy = Instantiate(item.objectToPool);
					copy.SetActive(false);
					pooledObjects.Add(copy);
					return copy;
				}
			}
		}
		// Reached when every matching copy is active and no matching item may expand, or when the
		// tag matches no item.
		return null;
	}
}
