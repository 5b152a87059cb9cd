using UnityEngine;

public class demoGUI : MonoBehaviour {
    public GameObject[] explosions;
	void OnGUI () {
        // make a column of buttons on the left side, one for each explosion
		for( int i = 0; i < explosions.Length/2; ++i ) {// first half of the prefabs
			GUI.color = new Color (1f,0.75f,0.5f);
			if( GUI.Button( new Rect( 10, 10 + i * 30, 100, 20 ), explosions[i].name) ) {
                Instantiate(explosions[i],new Vector3(0,2,0),Quaternion.identity);
            }
        }
		
		// make a column of buttons on the right side, one for each explosion
		int j=0;
		for( int i = explosions.Length/2; i < explosions.Length; ++i ) {// second half of the prefabs
			GUI.color = new Color (1f,0.75f,0.5f);
			if( GUI.Button( new Rect( Screen.width - 120, 10 + j * 30, 100, 20 ), explosions[i].name) ) {
                Instantiate(explosions[i],new Vector3(0,2,0),Quaternion.identity);
            }
            j++;
        }
    }
}
