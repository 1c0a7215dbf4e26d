using UnityEngine;

public class testRotate : MonoBehaviour {

    private Vector3 m_v3Rot;
    private Transform m_tf;

    // Use this for initialization
    void Start() {
        m_tf = this.transform;
        m_v3Rot = m_tf.localEulerAngles;
    }

    // Update is called once per frame
    void Update() {
        // Turns 0.5 degrees per frame, so the speed depends on the frame rate.
        m_v3Rot.z -= 0.5f;
        m_tf.localEulerAngles = m_v3Rot;
    }
}
