/*
 * Forwards three parameterless calls to the free-game object on the shared global resource, each
 * passing its own AnimationEventWorkKind. The resource is cached in Start, so these calls need
 * Start to have run first.
 */
using UnityEngine;

public class AnimationEventControl : MonoBehaviour {
	
	private AB3D_GlobalResource GlobalResource;
	
	void Start()
	{
		GlobalResource	=  AB3D_GlobalResource.Instance;
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void SetObjectIn()
	{
		GlobalResource._animalBand3D_FreeGame.SetAnimation(AnimalBand3D_FreeGame.AnimationEventWorkKind.ObjectIn);
	}
	
	void SetObjectOut()
	{
		GlobalResource._animalBand3D_FreeGame.SetAnimation(AnimalBand3D_FreeGame.AnimationEventWorkKind.ObjectOut);
	}
	
	void SetShowEffect()
	{
		GlobalResource._animalBand3D_FreeGame.SetAnimation(AnimalBand3D_FreeGame.AnimationEventWorkKind.ShowEffect);
	}
	
	void PlayBallSound()
	{
	}
}
