/*
 * Deactivates every listed object, then activates the entries whose platform equals
 * Application.platform. An object listed under several platforms therefore stays on if any of its
 * entries matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformTogle : MonoBehaviour {

	[System.Serializable]
	public struct PlatformOnOff{
		public RuntimePlatform platform;
		public GameObject targetObj;
	}

	public List<PlatformTogle.PlatformOnOff> onOffList;
	void Awake(){

		for(int i = 0;i!=onOffList.Count;i++){
			PlatformTogle.PlatformOnOff po = onOffList[i];
			po.targetObj.SetActive(false);
		}

		for(int i=0;i!=onOffList.Count;i++){
			PlatformTogle.PlatformOnOff po = onOffList[i];
			if (po.platform == Application.platform) {
				onOffList[i].targetObj.SetActive(true);
			}
		}
	}
}
