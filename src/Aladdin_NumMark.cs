/*
 * Holds twenty line markers and switches all of them together, to the Normal sprite in _init or
 * the Dark sprite in _Dark.
 */
using UnityEngine;

public class Aladdin_NumMark : MonoBehaviour {

	public Aladdin_LineMark[] NumMark = new Aladdin_LineMark[20];
	void Start () {
	
	}
	
	void Update () {
	
	}
	public void _init(){		
		for(int i=0;i<20;i++){
			NumMark[i].showLineMark(Aladdin_LineMark.emLineMarkType.Normal);
		}
	}
	public void _Dark(){		
		for(int i=0;i<20;i++){
			NumMark[i].showLineMark(Aladdin_LineMark.emLineMarkType.Dark);
		}
	}
}
