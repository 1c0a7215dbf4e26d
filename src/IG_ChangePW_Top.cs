/*
 * Owns a single change-password dialog. Start instantiates the prefab under this object and wires
 * the button to open it, and the public setters forward the finish callback or toggle the button.
 */
using UnityEngine;

public class IG_ChangePW_Top : MonoBehaviour
{
    public GameObject ChpwPrefab;
    public UIButton ChpwBtn;

    private IG_ChangePW mChpw;

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
        ChpwBtn.onClick.Add(new EventDelegate(new EventDelegate.Callback(onChpwBtnClicked)));

        // The null check keeps Start from creating a second dialog. SetChangePWFinishCB uses
        // mChpw, so it works only after Start has run.
        if (mChpw == null)
        {
            GameObject go = Instantiate(ChpwPrefab) as GameObject;
            go.transform.parent = gameObject.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            mChpw = go.GetComponent<IG_ChangePW>();
        }
    }

    public void SetChangePWFinishCB(IG_ChangePW.cbFunc cb)
    {
        mChpw.SetChpwFinCB(cb);
    }

    public void SetChpwBtnDisable(bool disable)
    {
        ChpwBtn.isEnabled = !disable;
    }

    public void SetChpwBtnActive(bool active)
    {
        ChpwBtn.gameObject.SetActive(active);
    }

    public void onChpwBtnClicked()
    {
        mChpw.ShowChangePWScreen();
    }
}
