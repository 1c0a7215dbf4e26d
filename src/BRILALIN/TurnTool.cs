using UnityEngine;

namespace BRILALIN
{
    /// <summary>
    /// Rotate an object at a specified velocity.
    /// </summary>
    public class TurnTool : MonoBehaviour
    {
        public float Speed = 5f;

        void Start()
        {
        }

        void Update()
        {
            // Turns Speed degrees per frame with no deltaTime, so the speed depends on frame rate;
            // the sign turns it clockwise about Z.
            transform.Rotate(-Vector3.forward * Speed);
        }
    }

}//namespace END
