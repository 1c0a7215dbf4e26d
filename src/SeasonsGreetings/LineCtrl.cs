using UnityEngine;

namespace SeasonsGreetings
{
    /// <summary>
    /// Graphic for one pay line; hidden at Start and toggled by LinePatternModel.
    /// </summary>
    public class LineCtrl : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            Show(false);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Show(bool beShow)
        {
            gameObject.SetActive(beShow);
        }
    }
}
