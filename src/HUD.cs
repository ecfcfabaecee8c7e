using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Radar on the player's screen: each living alien about the player, up being where he faces,
/// while the stats are shown.
/// </summary>
public class HUD : MonoBehaviour {
	public Texture radar;
	public Texture alienDot;
	public float radarRange = 50f;						//World units to the radar's edge
	public float radarSize = 120f;
	public List<Transform> aliens = new List<Transform>();
	Stats Stats;
	
	void Start(){
		Stats = GetComponent<Stats>();
	}
	
	public void AddAlien(Transform alien){
		aliens.Add(alien);
	}
	
	void OnGUI(){
		if(!Stats.showStats) return;
		//destroyed aliens equal null
		aliens.RemoveAll(alien => alien == null);
		float centreX = Screen.width/2;
		float centreY = 10 + radarSize/2;
		GUI.DrawTexture(new Rect(centreX-radarSize/2,10,radarSize,radarSize),radar);
		foreach(Transform alien in aliens){
			Vector3 offset = transform.InverseTransformDirection(alien.position - transform.position);
			offset.y = 0;
			if(offset.magnitude > radarRange) continue;
			GUI.DrawTexture(new Rect(centreX + offset.x/radarRange*radarSize/2 - 4,centreY - offset.z/radarRange*radarSize/2 - 4,8,8),alienDot);
		}
	}
}
