using UnityEngine;
using lannelio;

public class FongShen_DebugConsole : MonoBehaviour
{

    // Use this for initialization

    void Awake()
    {
        UIEventListener.Get(this.gameObject).onClick = ButtonClick;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void ButtonClick(GameObject button)
    {
        // In release builds the click does nothing, so the console can't be opened.
        if (VersionEx.IS_RELEASE_VERSION == true) return;

        DebugConsole.IsOpen = !DebugConsole.IsOpen;
    }

}
