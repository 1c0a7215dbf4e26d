/*
 * Plays the extra-odds sequence, running odds − 1 rounds of one odds object dropping in, then
 * showing a tag for the final odds and firing a completion callback. From the second round on, the
 * object that dropped last is squashed while the other drops. The steps chain through timed
 * coroutines: RunStepOne starts a drop, and after three seconds RunStepTwo either swaps the
 * objects and repeats through RunStepThree, or finishes through RunStepFinal and ShowExtraOddsTag.
 * ClearResource stops every coroutine and hides everything, so it cancels a run at any point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExtraOddsControl : MonoBehaviour
{
	public GameObject _discoBall;		
	public GameObject _extraOdds1;
	public GameObject _extraOdds2;
	
	public GameObject[] _extraOdds1_num;
	public GameObject[] _extraOdds2_num;

	private 	GameObject	_dropOddsObj;
	private 	GameObject	_SmashOddsObj;
	private		int			_round;
	public		GameObject	_bombEffectRoot;
	private 	GameObject	_bombEffect;
	public GameObject _changeEffect;
	
	public delegate void dgCallback();
	/// <summary>
	/// Called once from ShowExtraOddsTag. ClearResource, which Start also runs, sets it to null, so
	/// it must be assigned after Start and after any later ClearResource.
	/// </summary>
	public dgCallback	dgRunExtraOddsComplete;

	public GameObject _extraOddsTagRoot;
	public GameObject[] _extraOddsTag;
	public GameObject _extraOddsMutiSymbol;
	
	public GameObject		_resultPanelRoot;
	private AB3D_GlobalResource GlobalResource;

	
	// Use this for initialization
	void Start ()
	{
		GlobalResource = AB3D_GlobalResource.Instance;
		ClearResource();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void ClearResource()
	{
		_discoBall.animation.Stop();
		_discoBall.SetActive(false);
		
		_extraOdds1.animation.Stop();
		_extraOdds1.SetActive(false);
		
		_extraOdds2.animation.Stop();
		_extraOdds2.SetActive(false);
		
		for(int i = 0; i < _extraOdds1_num.Length; i++)
		{
			_extraOdds1_num[i].SetActive(false);
		}
		
		for(int i = 0; i < _extraOdds2_num.Length; i++)
		{
			_extraOdds2_num[i].SetActive(false);
		}

		if(_bombEffect != null)
		{
			Destroy(_bombEffect);
		}
		_bombEffect = null;

		_changeEffect.SetActive(false);

		dgRunExtraOddsComplete = null;

		_extraOddsTagRoot.transform.localPosition = new Vector3(363, -70, 0);
		_extraOddsTagRoot.transform.localScale = new Vector3(1, 1, 1);
		_extraOddsTagRoot.animation.Stop();
		
		for(int i = 0; i < _extraOddsTag.Length; i++)
		{
			_extraOddsTag[i].SetActive(false);
		}
		
		_extraOddsMutiSymbol.SetActive(false);
		// Cancels pending step coroutines so an interrupted sequence cannot resume.
		StopAllCoroutines();
	} //ClearResource
	/// <summary>
	/// Starts at round 0 with _extraOdds1 dropping and nothing to squash, so the first round skips
	/// RunSmashObjStep.
	/// </summary>
	public void RunExtraOddsProcess()
	{
		_dropOddsObj = null;
		_SmashOddsObj = null;
		_round = 0;
		_dropOddsObj = _extraOdds1;
		_extraOdds1_num[_round].SetActive(true);
		RunStepOne();	

	}
	
	private void RunStepOne()
	{
		
		_discoBall.SetActive(true);
		_discoBall.animation.Play();
    	
		if(_dropOddsObj != null)
		{
			_dropOddsObj.SetActive(true);
			_dropOddsObj.animation.Play("time_drop");
			StartCoroutine(DiscoBallDropSound());
			GlobalResource._animalBand3D_SoundMgr.DelayPlay(GlobalResource._animalBand3D_SoundMgr._oddsDrop, 1.0f);	
			
		}
		
		// A fresh effect each round; RunStepTwo destroys it before the next round creates another.
		_bombEffect = (GameObject)Instantiate(Resources.Load("ConfusionBombEffect"));
		_bombEffect.transform.parent = _bombEffectRoot.transform;
		
		// Timing from here: drop sound at 0.35 s, ball hidden at 2 s, squash at 1.5 s when there
		// is a squash target, and the round decision at 3 s.
		StartCoroutine(CloseDiscoBall());
		StartCoroutine(RunStepTwo());
		if(_SmashOddsObj != null)
		{
			StartCoroutine(RunSmashObjStep());
			
		}

	}
	
	
	private IEnumerator DiscoBallDropSound()
	{
		yield return new WaitForSeconds(0.35f);
		GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._partyBallDrop);
	}
	
	private IEnumerator CloseDiscoBall()
	{
		yield return new WaitForSeconds(2.0f);
		
		_discoBall.animation.Stop();
		_discoBall.SetActive(false);
	}
	
	private IEnumerator RunStepTwo()
	{
		yield return new WaitForSeconds(3.0f);
		
		if(_bombEffect != null)
		{
			Destroy(_bombEffect);
		}
		_bombEffect = null;
		
		_round++;		
		// Example with odds 3: after round 0, _round is 1 and 1 + 2 > 3 is false, so the objects
		// swap and round 1 drops _extraOdds2 while _extraOdds1 is squashed; after that, 2 + 2 > 3
		// ends the sequence with _extraOdds2 as the object that moves out.
		if(_round + 2 > AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_extraOddsPrizeOdds)
		{
			_SmashOddsObj = _dropOddsObj;
			StartCoroutine(RunStepFinal());
		}
		else
		{
			// Null only after the first round, when _extraOdds2 is brought in; the swap then makes
			// the object that just dropped the one to squash.
			if(_SmashOddsObj == null)
			{
				_SmashOddsObj = _extraOdds2;
			}
			
			GameObject tempObj = _SmashOddsObj;
			
			_SmashOddsObj = _dropOddsObj;
			_dropOddsObj = tempObj;
			
			StartCoroutine(RunStepThree());
		}
			
	
	}
	
	private IEnumerator RunSmashObjStep()
	{
		yield return new WaitForSeconds(1.5f);
		_SmashOddsObj.animation.Play("Squashed");
		_changeEffect.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		_changeEffect.SetActive(false);
	}
	
	private IEnumerator RunStepThree()
	{
		yield return new WaitForSeconds(0.5f);
		
		// Clears the numeral array of whichever object drops next and shows its _round entry, so
		// each array needs more entries than the highest round reached, odds − 2.
		if(_dropOddsObj == _extraOdds1)
		{
			for(int i = 0; i < _extraOdds1_num.Length; i++)
			{
				_extraOdds1_num[i].SetActive(false);
			}
			
			_extraOdds1_num[_round].SetActive(true);
		}
		else
		{
			for(int i = 0; i < _extraOdds2_num.Length; i++)
			{
				_extraOdds2_num[i].SetActive(false);
			}
			
			_extraOdds2_num[_round].SetActive(true);
		}
						
		RunStepOne();	

	}
	
	private IEnumerator RunStepFinal()
	{
		yield return new WaitForSeconds(1.5f);
		_SmashOddsObj.animation.Play("Move");
		
		StartCoroutine(ShowExtraOddsTag());
	}
	
	private IEnumerator ShowExtraOddsTag()
	{
		yield return new WaitForSeconds(0.5f);
		
		GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._resultOdds);
		
		if(dgRunExtraOddsComplete != null)
		{
			dgRunExtraOddsComplete();
		}
		_SmashOddsObj.animation.Stop();
		_SmashOddsObj.SetActive(false);
		
		_extraOddsTagRoot.transform.localPosition = new Vector3(363, -70, 0);
		_extraOddsTagRoot.transform.localScale = new Vector3(1, 1, 1);
		_extraOddsTagRoot.animation.Play("disco_2D_scale");
		// Odds 2 selects the first tag, odds 3 the second, and so on.
		_extraOddsTag[AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_extraOddsPrizeOdds - 2].SetActive(true);
		_extraOddsMutiSymbol.SetActive(true);
		
		
	}

	public IEnumerator ExtraOddsJumpToResult(float delaytime)
	{
		yield return new WaitForSeconds(delaytime);
		
		_extraOddsTagRoot.animation.Play("disco_2D_01");
		
		StartCoroutine(CloseOddsTag());
	
	}
	
	private IEnumerator CloseOddsTag()
	{
		yield return new WaitForSeconds(0.3f);
		
		_extraOddsTagRoot.animation.Stop();
		
		for(int i = 0; i < _extraOddsTag.Length; i++)
		{
			_extraOddsTag[i].SetActive(false);
		}
		_extraOddsMutiSymbol.SetActive(false);
		
		GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._resultOdds);
		
		// The instance is not kept in a field, so ClearResource does not remove it.
		GameObject _bonusJumpEffect = (GameObject)Instantiate(Resources.Load("HelixStars_01"));
		_bonusJumpEffect.transform.parent = _resultPanelRoot.transform;
		_bonusJumpEffect.transform.localPosition = new Vector3(-150, -125, -3);
		_bonusJumpEffect.transform.localScale = new Vector3(1, 1, 1);
				
	}
}
