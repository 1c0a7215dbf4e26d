/*
 * Toggles line GameObjects by index: ShowLine skips null slots, and clear hides every active one.
 */
using UnityEngine;

public class Aladdin_LineShow : MonoBehaviour {
	public GameObject[] Line;
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void ShowLine(int index, bool bShow = true){
		if (Line[index] != null){
			Line[index].SetActive(bShow);
		}
	}

	public void clear(){
		for(int i = 0; i < Line.Length; i++){ 
			if(Line[i].activeInHierarchy) {
				Line[i].SetActive(false);
			}
		}
	}
}
