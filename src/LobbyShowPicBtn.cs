/*
 * Button that cycles which of six pictures is visible. Update keeps looking up Pic1 to Pic6 under
 * a fixed UI path, each frame, until all are found and their UITexture components are cached.
 * OnClick does nothing until all six are cached. It then hides every picture, advances the index,
 * shows only the picture at the new index and makes each texture pixel-perfect.
 */
using UnityEngine;

public class LobbyShowPicBtn : MonoBehaviour {

    /// <summary>
    /// Starts at 0 and is incremented before use, so the first click shows Pic2 rather than Pic1.
    /// </summary>
    int m_iIndex;

    UITexture m_pic1_texture;
    UITexture m_pic2_texture;
    UITexture m_pic3_texture;
    UITexture m_pic4_texture;
    UITexture m_pic5_texture;
    UITexture m_pic6_texture;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_pic1_texture == null)
        {
            // GameObject.Find returns only active objects, so an inactive picture stays uncached
            // and the lookup repeats on the next frame.
            GameObject pic1 = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic1");
            if (pic1)
            {
                m_pic1_texture = pic1.GetComponent<UITexture>();
            }
        }

        if (m_pic2_texture == null)
        {
            GameObject pic2 = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic2");
            if (pic2)
            {
                m_pic2_texture = pic2.GetComponent<UITexture>();
            }
        }

        if (m_pic3_texture == null)
        {
            GameObject pic3 = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic3");
            if (pic3)
            {
                m_pic3_texture = pic3.GetComponent<UITexture>();
            }
        }

        if (m_pic4_texture == null)
        {
            GameObject pic4 = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic4");
            if (pic4)
            {
                m_pic4_texture = pic4.GetComponent<UITexture>();
            }
        }

        if (m_pic5_texture == null)
        {
            GameObject pic5 = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic5");
            if (pic5)
            {
                m_pic5_texture = pic5.GetComponent<UITexture>();
            }
        }

        if (m_pic6_texture == null)
        {
            GameObject pic6 = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic6");
            if (pic6)
            {
                m_pic6_texture = pic6.GetComponent<UITexture>();
            }
        }
	}

    void OnClick()
    {
        // The click is ignored until all six textures have been found by Update.
        if (m_pic1_texture && m_pic2_texture && m_pic3_texture && m_pic4_texture && m_pic5_texture && m_pic6_texture)
        {
            // All six are set to alpha 0 first, so that only the one chosen below stays visible.
            m_pic1_texture.alpha = 0.0f;   
            m_pic2_texture.alpha = 0.0f;  
            m_pic3_texture.alpha = 0.0f;  
            m_pic4_texture.alpha = 0.0f;  
            m_pic5_texture.alpha = 0.0f;  
            m_pic6_texture.alpha = 0.0f; 

            // The index wraps after 5: from index 5 the next click goes to 0 and shows Pic1 again.
            m_iIndex++;
            if (m_iIndex >= 6) 
            {
                m_iIndex = 0;
            }

            if (m_iIndex == 0) 
            {
                m_pic1_texture.alpha = 255f;
            }
            else if (m_iIndex == 1) 
            {
                m_pic2_texture.alpha = 255f; 
            }
            else if (m_iIndex == 2) 
            {
                m_pic3_texture.alpha = 255f; 
            }
            else if (m_iIndex == 3) 
            {
                m_pic4_texture.alpha = 255f; 
            }
            else if (m_iIndex == 4) 
            {
                m_pic5_texture.alpha = 255f; 
            }
            else if (m_iIndex == 5) 
            {
                m_pic6_texture.alpha = 255f; 
            }

            // Pixel-perfect sizing is applied to all six textures, including the hidden ones.
            m_pic1_texture.MakePixelPerfect();
            m_pic2_texture.MakePixelPerfect();
            m_pic3_texture.MakePixelPerfect();
            m_pic4_texture.MakePixelPerfect();
            m_pic5_texture.MakePixelPerfect();
            m_pic6_texture.MakePixelPerfect();
        }

    }
}
