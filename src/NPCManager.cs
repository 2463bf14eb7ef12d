/*
 * Registers itself as GameManager.instance.npcManager in Awake and indexes the scene's
 * NPCBehaviour objects by referenceID. With repeated IDs, the first one found is kept and later
 * ones are skipped. Rebuilding adds only missing keys, so RemoveNPCReferences must clear stale
 * entries before InitializeSceneNPC is run again.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCManager : MonoBehaviour {
/* Private Attributes */
	private Dictionary<int, NPCBehaviour> _npcList = new Dictionary<int, NPCBehaviour>();
	void Awake () {
		GameManager.instance.npcManager = this;
		InitializeSceneNPC();
	}
	public void InitializeSceneNPC() {
		FindAllNPC();
	}
/* Public Methods */	
	public Dictionary<int, NPCBehaviour> npcList {
		get { return _npcList; }
	}
/* Private Methods */	
	private void FindAllNPC() {
		// FindObjectsOfType returns only active objects, so inactive NPCs are not indexed.
		NPCBehaviour[] tempList = GameObject.FindObjectsOfType<NPCBehaviour>();
		foreach (NPCBehaviour npc in tempList) {
			if (!npcList.ContainsKey(npc.referenceID)) npcList.Add(npc.referenceID, npc);	
		}
	}
	public void RemoveNPCReferences () {
		npcList.Clear();
	}
}
