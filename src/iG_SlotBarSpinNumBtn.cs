/*
 * Shows its configured spin count on the child Label at start and, on click, hands that count to
 * the callback registered through SetSpinNumberBtnClickedCB, if any.
 */
using UnityEngine;

public class IG_SlotBarSpinNumBtn : MonoBehaviour {
	public int m_iSpinNumber;
	// Use this for initialization
	void Start () {
		var label = gameObject.transform.Find("Label");
		var txt = label.gameObject.GetComponent<UILabel>();
		txt.text = m_iSpinNumber.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick(){
		if(m_SpinNumberBtnClickedCB != null){
			m_SpinNumberBtnClickedCB(m_iSpinNumber);
		}
	}

	SpinNumberBtnClickedCB m_SpinNumberBtnClickedCB;
	public void SetSpinNumberBtnClickedCB(SpinNumberBtnClickedCB cb){
		m_SpinNumberBtnClickedCB = cb;
	}
}
