/*
 * Switches the stage's outer background and streamer between betting, drawing and result looks.
 * Start and ClearNewTurn set the same betting look: GB active and playing, the three color
 * backgrounds hidden, and the streamer glow playing with its texture offset and scale reset.
 * StopBetting and SetDrawing take these down. Either RotateStop overload shows the background for
 * the result color and sets the glow's vertical texture scale to match.
 */
using UnityEngine;

public class StageBackGround : MonoBehaviour
{
	public GameObject Background_Outside_GB;
	
  	public GameObject Background_Outside_GG;
	
	public GameObject Background_Outside_GR;
	
	public GameObject Background_Outside_GY;
    
	public GameObject StreamerGRY;	
    
	public GameObject StreamerGRY_Glow;
	
	// Use this for initialization
	void Start ()
	{
		Background_Outside_GB.SetActive(true);
		Background_Outside_GB.animation.Play();
		
		Background_Outside_GG.SetActive(false);
		Background_Outside_GR.SetActive(false);
		Background_Outside_GY.SetActive(false);
		
		 
		StreamerGRY.SetActive(true);
		StreamerGRY_Glow.SetActive(true);
			
		MeshRenderer Mat = StreamerGRY_Glow.GetComponent<MeshRenderer>() as MeshRenderer;
		
		StreamerGRY_Glow.animation.Play();
		// sharedMaterial edits the material asset itself, so every renderer using that material
		// sees this offset and scale.
		Mat.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0));
		Mat.sharedMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 1));
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void ClearNewTurn()
	{
		Background_Outside_GB.SetActive(true);
		Background_Outside_GB.animation.Play();
		
		Background_Outside_GG.SetActive(false);
		Background_Outside_GR.SetActive(false);
		Background_Outside_GY.SetActive(false);
		
		 
		StreamerGRY.SetActive(true);
		StreamerGRY_Glow.SetActive(true);
		
		MeshRenderer Mat = StreamerGRY_Glow.GetComponent<MeshRenderer>() as MeshRenderer;
		
		StreamerGRY_Glow.animation.Play();
		Mat.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0));
		Mat.sharedMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 1));
	}
	
	public void StopBetting()
	{
		// GB stays active with its out clip playing; SetDrawing is what stops and hides it.
		Background_Outside_GB.animation.Play("Background_Outside_GOut");
		StreamerGRY.SetActive(false);
		StreamerGRY_Glow.animation.Stop();
		StreamerGRY_Glow.SetActive(false);
	}
	
	public void SetDrawing()
	{
		Background_Outside_GB.animation.Stop();
		Background_Outside_GB.SetActive(false);
	}
	
	public void RotateStop()
	{
		
		MeshRenderer Mat = StreamerGRY_Glow.GetComponent<MeshRenderer>() as MeshRenderer;
		
		// Values 1, 2 and 3 show GR, GG and GY with vertical texture scales 0.5, 0.75 and 0.25.
		// Any other value shows no color background and leaves the glow's scale as it was.
		switch(AnimalBand3D_GameData.m_prizeInfo.m_resultColor)		
		{
			case 2:
				Background_Outside_GG.SetActive(true);
				// Each color object plays its Background_Outside_G clip at double speed.
				Background_Outside_GG.animation["Background_Outside_G"].speed = 2.0f;
				Background_Outside_GG.animation.Play();	
				
				Mat.sharedMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 0.75f));
				break;
			case 1:
				Background_Outside_GR.SetActive(true);
				Background_Outside_GR.animation["Background_Outside_G"].speed = 2.0f;
				Background_Outside_GR.animation.Play();
				
				Mat.sharedMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 0.5f));
				break;
			
			case 3:
				Background_Outside_GY.SetActive(true);
				Background_Outside_GY.animation["Background_Outside_G"].speed = 2.0f;
				Background_Outside_GY.animation.Play();
				
				Mat.sharedMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 0.25f));
				break;
		}
		
		StreamerGRY_Glow.SetActive(true);
		StreamerGRY_Glow.animation.Play();
	}
	
	/// <summary>
	/// Same as the parameterless overload, but the color is passed in instead of read from the game
	/// data.
	/// </summary>
	public void RotateStop(sbyte m_resultColor)
	{
		
		MeshRenderer Mat = StreamerGRY_Glow.GetComponent<MeshRenderer>() as MeshRenderer;
		
		switch(m_resultColor)		
		{
			case 2:
				Background_Outside_GG.SetActive(true);
				Background_Outside_GG.animation["Background_Outside_G"].speed = 2.0f;
				Background_Outside_GG.animation.Play();	
				
				Mat.sharedMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 0.75f));
				break;
			case 1:
				Background_Outside_GR.SetActive(true);
				Background_Outside_GR.animation["Background_Outside_G"].speed = 2.0f;
				Background_Outside_GR.animation.Play();
				
				Mat.sharedMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 0.5f));
				break;
			
			case 3:
				Background_Outside_GY.SetActive(true);
				Background_Outside_GY.animation["Background_Outside_G"].speed = 2.0f;
				Background_Outside_GY.animation.Play();
				
				Mat.sharedMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 0.25f));
				break;
				
		}
		
		StreamerGRY_Glow.SetActive(true);
		StreamerGRY_Glow.animation.Play();
	}
}
