/*
 * Hands out copies of the bungle prefabs in random order without repeats. Awake fills a queue of
 * indices, and each read of NextInstance removes one, instantiates that prefab and re-enables it
 * and all its scripts, returning null once the queue is empty. TurnOffAllBungles deactivates the
 * source objects themselves, so each copy must be switched back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class BungleArea : MonoBehaviour
{
	public GameObject[] bungles;

	private LinkedList<int> instantiateList = new LinkedList<int>();
	
	public GameObject NextInstance{
		get{
			if (instantiateList.Count == 0 ) {
				return null;
			}
			int index = instantiateList.First.Value;
			instantiateList.RemoveFirst();
			GameObject go = Instantiate(bungles[index]) as GameObject;
			go.SetActiveRecursively(true);
			MonoBehaviour[] mono = go.GetComponentsInChildren<MonoBehaviour>();
			foreach (MonoBehaviour s in mono) {
				s.enabled = true;
			}

			return go;
		}
	}
	
	public void MakeInstantiateList()
	{
		if (bungles == null) {
			Debug.LogError("BungleArea: nie zawiera element??w [null]");
			return;
		}
		// There is one draw per prefab, so with 3 prefabs the queue holds an order such as 2, 0,
		// 1.
		for (int i = 0; i < bungles.Length; ++i) {
			GenerateBungleIndex();
		}
	}


	private void GenerateBungleIndex()
	{
		int index = -1; int count = 0;
		do {
			// After 100 draws without a fresh index, it appends the last one drawn, which may
			// repeat.
			if (count ++ >= 100) {
				instantiateList.AddLast(index);
				return;
			}
			index = Random.Range(0, bungles.Length);
		}
		while (instantiateList.Contains(index));

		instantiateList.AddLast(index);
	}
	
	public void OnDrawGizmos()
	{
		Vector3 scale = new Vector3(1.5f, 1.5f, 0.1f);
		Vector3 top = transform.position;
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(top, scale);
		Gizmos.DrawWireCube(top + Vector3.up * 2f, scale);
		Gizmos.DrawWireCube(top + Vector3.down * 2f, scale);
	}

	public void Awake()
	{
		MakeInstantiateList();
	}

	public void TurnOffAllBungles()
	{
		foreach (GameObject g in bungles) {
			MonoBehaviour[] mono = g.GetComponentsInChildren<MonoBehaviour>();
			foreach (MonoBehaviour s in mono) {
				s.enabled = false;
			}
			g.SetActiveRecursively(false);
		}
	}
}
