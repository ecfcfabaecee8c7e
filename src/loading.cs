using UnityEngine;

/// <summary>
/// Loading screen, on the object tagged "Loading Screen": drawn over everything while eLoading is true.
/// </summary>
public class loading : MonoBehaviour {
	public bool eLoading = false;
	public Texture loadingTex;
	
	void OnGUI(){
		if(eLoading){
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loadingTex);
			GUI.Label(new Rect(Screen.width/2-50,Screen.height/2-15,100,30),"Loading...");
		}
	}
}
