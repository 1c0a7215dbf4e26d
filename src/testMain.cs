/*
 * Plays back a fixed list of points as local positions of m_go, one point per frame. testBallPath
 * resets the index and enables the component, and Update steps through m_arV2. After the last
 * point the component disables itself and puts m_go back at a fixed position.
 */
using UnityEngine;

public class testMain : MonoBehaviour {

    public GameObject m_go;

    /// <summary>
    /// Index of the next point in m_arV2; both testBallPath and the end of playback reset it to 0.
    /// </summary>
    private int m_iCount;

    // just for test.
    public Vector2[] m_arV2 = new Vector2[] {
        new Vector2(  21f, 444f ), new Vector2(  25f, 487f ), new Vector2(  32f, 530f ), new Vector2(  41f, 572f ),
 new Vector2(  57f, 612f ), new Vector2(  72f, 653f ), new Vector2( 118f, 725f ), new Vector2( 147f, 755f ),
 new Vector2( 176f, 786f ), new Vector2( 210f, 810f ), new Vector2( 248f, 826f ), new Vector2( 289f, 834f ),
 new Vector2( 333f, 836f ), new Vector2( 378f, 829f ), new Vector2( 422f, 818f ), new Vector2( 467f, 805f ),
 new Vector2( 509f, 787f ), new Vector2( 551f, 768f ), new Vector2( 591f, 744f ), new Vector2( 627f, 718f ), 
 new Vector2( 663f, 690f ), new Vector2( 694f, 659f ), new Vector2( 722f, 626f ), new Vector2( 747f, 592f ), 
 new Vector2( 767f, 557f ), new Vector2( 785f, 521f ), new Vector2( 798f, 485f ), new Vector2( 808f, 450f ), 
 new Vector2( 814f, 415f ), new Vector2( 816f, 381f ), new Vector2( 814f, 349f ), new Vector2( 808f, 319f ), 
 new Vector2( 798f, 291f ), new Vector2( 784f, 266f ), new Vector2( 767f, 243f ), new Vector2( 747f, 224f ), 
 new Vector2( 725f, 208f ), new Vector2( 700f, 195f ), new Vector2( 673f, 186f ), new Vector2( 644f, 180f ), 
 new Vector2( 614f, 178f ), new Vector2( 583f, 178f ), new Vector2( 552f, 182f ), new Vector2( 520f, 189f ), 
 new Vector2( 489f, 199f ), new Vector2( 458f, 213f ), new Vector2( 427f, 229f ), new Vector2( 415f, 237f ), 
 new Vector2( 420f, 237f ), new Vector2( 426f, 238f ), new Vector2( 432f, 240f ), new Vector2( 438f, 244f ), 
 new Vector2( 445f, 249f ), new Vector2( 452f, 255f ), new Vector2( 459f, 263f ), new Vector2( 465f, 271f ),
 new Vector2( 472f, 280f ), new Vector2( 472f, 258f ), new Vector2( 472f, 237f ),
    };

	// Use this for initialization
	void Start () {
        // Playback stays off until testBallPath enables the component.
        this.enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
        // Checked before the array is read, so the index never passes the last point; an empty
        // array ends playback on the first frame.
        if (m_iCount >= m_arV2.Length) {
            m_iCount = 0;
            this.enabled = false;
            m_go.transform.localPosition = new Vector3(0,235,0);
            return;
        }

        Vector2 v2 = m_arV2[m_iCount];
        // Each point is shifted so that (466, 466) becomes the origin, and y is flipped: the first
        // point (21, 444) becomes (-445, 22, 0).
        Vector3 v3 = new Vector3(v2.x - 466, -(v2.y - 466), 0);
        m_go.transform.localPosition = v3;
        m_iCount++;
    }

    public void testBallPath() {
        m_iCount = 0;
        this.enabled = true;
    }
}
