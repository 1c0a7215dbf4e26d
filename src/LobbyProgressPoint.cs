/*
 * NGUI progress bar drawn as a row of point sprites. OnStart creates one prefab copy per step and
 * caches each copy's foreground and background sprites. ForceUpdate shows only the foreground of
 * the current step. That step comes from the bar value, or from LoginInfo.s_mNowStep when there
 * are no steps, and ForceUpdate writes it back there.
 */
using UnityEngine;

/// <summary>
/// An alternative progress bar implementation that has a specified number of points.
/// </summary>

[AddComponentMenu("Lobby/Interaction/Progress Point")]
[ExecuteInEditMode]
public class LobbyProgressPoint : UIProgressBar
{
	public GameObject	mPointPrefab;
	public UISprite[]	mFGs;
	public UISprite[]	mBGs;
	public float		mGap;

	public string		mFGprefix;
	public string		mBGprefix;

	public int mNowStep
	{
		get
		{
			// Example: a value of 0.5 with 5 steps gives Round(0.5 * 4) = 2.
			return (numberOfSteps > 0)
                ? System.Convert.ToInt16(Mathf.Round(value * (numberOfSteps - 1)))
                : LoginInfo.s_mNowStep;
		}
	}

	protected override void OnStart ()
	{
		SetupPoint(numberOfSteps);
	}

	public void SetupPoint(int pointAmount)
	{
		if (mPointPrefab != null && pointAmount > 0)
		{
			mFGs = new UISprite[pointAmount];
			mBGs = new UISprite[pointAmount];

			// With 5 points and an mGap of 20, middleIndex is 2 and the x positions are -40, -20,
			// 0, 20, 40. With 4 points they are -20, 0, 20, 40.
			int middleIndex = (pointAmount - 1) / 2;

			for (int i = 0; i < pointAmount; i++)
			{
				GameObject go = Instantiate(mPointPrefab) as GameObject;
				go.name = "ProgressPoint_" + i;
				go.transform.parent = this.transform;

				
				go.transform.localPosition = new Vector3(
					mGap * (i-middleIndex),
					0.0f,
					0.0f);
				go.transform.localScale = Vector3.one;

				UISprite[] allSprites = go.GetComponentsInChildren<UISprite>(true);
				for (int j =0; j < allSprites.Length; j ++)
				{
					// Sprite names must equal these strings exactly. A point with no match leaves
					// its array slot null.
					if (allSprites[j].name == mFGprefix)
					{
						mFGs[i] =allSprites[j];

					}else if (allSprites[j].name == mBGprefix)
					{
						mBGs[i] =allSprites[j];
					}
				}
			}
		}
	}

	public override void ForceUpdate()
	{
		int nowStep = mNowStep;
		
		if (mFGs != null
		    && mFGs.Length > mNowStep)
		{
			for (int i =0; i < mFGs.Length; i ++)
			{
				if (i == nowStep)
				{
					mFGs[i].gameObject.SetActive(true);
				}
				else
				{
					mFGs[i].gameObject.SetActive(false);
				}
			}

			LoginInfo.s_mNowStep = mNowStep;
		}
	}
}
