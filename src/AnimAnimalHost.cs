/*
 * Drives what one animal slot shows as the game moves through its phases: the original animal, the
 * award animal, a gold particle child and four shine planes (a base plane plus green, red and
 * yellow). Each public state method sets these objects active or inactive. The stop methods read a
 * colour from the shared AnimalBand3D_GameData statics and make the matching shine plane blink.
 * Blinking is done by two coroutines, ShinePlane and DarkPlane, that start each other every 0.2
 * seconds until _totalShineTimes reaches _shineTimes. AllClose, ReadyRotateState and RotateState
 * call StopAllCoroutines, which ends any running blink.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AnimAnimalHost : MonoBehaviour
{

	/// <summary>
	/// Kinds of symbol an animal host can carry; ANIMAL_NONE is 0 and the others count up from 1 in
	/// the order declared.
	/// </summary>
	public enum SYMBOL_ANIMAL
	{
		ANIMAL_NONE = 0, 
		ANIMAL_LION, 
		ANIMAL_ZEBRA, 
		ANIMAL_PENGUIN, 
		ANIMAL_SQUIRREL
	}

    public GameObject _awardAnimal = null;
    public GameObject _oriAnimal = null;
    public GameObject PlaneShine = null;
    public GameObject PlaneShine_G = null;
    public GameObject PlaneShine_R = null;
    public GameObject PlaneShine_Y = null;
    private GameObject _goldPartical = null;
    public SYMBOL_ANIMAL _animalSymbol = SYMBOL_ANIMAL.ANIMAL_NONE;
    /// <summary>
    /// Number of times a blink sequence lights the plane; the sequence stops once this many lit
    /// phases have run, so the plane ends lit.
    /// </summary>
    public int _shineTimes = 3;
    /// <summary>
    /// Counts lit phases of the current blink; each stop state resets it to 0 before starting a new
    /// blink.
    /// </summary>
    private int _totalShineTimes = 0;

    AB3D_GlobalResource GlobalResource;


    /// <summary>
    /// Read-only access to the "Animal_gold" child, which Awake looks up and AllClose looks up
    /// again if it is still null.
    /// </summary>
    public GameObject goldPartical
    {
        get
        {
            return _goldPartical;
        }
    }

	// Use this for initialization
	void Awake ()
    {
        //面板金色
        _goldPartical = FindChild(this.gameObject, "Animal_gold"); 

	}
	
	// Use this for initialization
	void Start ()
    {
        GlobalResource = AB3D_GlobalResource.Instance;

        // All four shine planes start hidden, so none shows until a stop state lights one.
        PlaneShine.SetActive(false);
        PlaneShine_G.SetActive(false);
        PlaneShine_R.SetActive(false);
        PlaneShine_Y.SetActive(false);
        _totalShineTimes = 0;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void AllClose()
    {
        // Stopping coroutines first ends any blink chain, so no later ShinePlane step can switch a
        // plane back on after it is hidden below.
        StopAllCoroutines();
        _totalShineTimes = 0;
        _oriAnimal.SetActive(false);
        _awardAnimal.SetActive(false);
        if(_goldPartical != null)
        {
            _goldPartical.SetActive(false);
        }
        else
        {
            // Awake may have found no "Animal_gold" child, so the lookup is tried again here, and
            // the child is hidden only if it now exists.
            _goldPartical = FindChild(this.gameObject, "Animal_gold");
            if( _goldPartical != null )
            {
                _goldPartical.SetActive(false);
            }
        }

        PlaneShine.SetActive(false);
        PlaneShine_G.SetActive(false);
        PlaneShine_R.SetActive(false);
        PlaneShine_Y.SetActive(false);
    }

    /*动物滚动*/
    /// <summary>
    /// 动物滚动，预备状态：原始动物显示，奖励动物隐藏,闪光板关闭
    /// </summary>
    public void ReadyRotateState()
    {
        // Stops any blink but leaves the shine planes in their current state.
        StopAllCoroutines();
        _oriAnimal.SetActive(true);
        _awardAnimal.SetActive(false);

        if (_goldPartical != null)
        {
            _goldPartical.SetActive(true);
        }
    }
    /// <summary>
    /// 动物滚动，滚动中
    /// </summary>
    public void RotateState()
    {
        StopAllCoroutines();
        _oriAnimal.SetActive(false);
        _awardAnimal.SetActive(false);
        if (_goldPartical != null)
        {
            _goldPartical.SetActive(false);
        }
    }

    /// <summary>
    /// The colour comes from m_preTurnListColor at ColorIndex; a colour other than green, red or
    /// yellow lights no plane.
    /// </summary>
    public void FreeGameStopStep(int ColorIndex, bool ChangePlaneShineColor = false)
    {
        _oriAnimal.SetActive(true);
        _awardAnimal.SetActive(false);
        if (_goldPartical != null)
        {
            _goldPartical.SetActive(false);
        }

        if (ChangePlaneShineColor)
        {
            switch (AnimalBand3D_GameData.m_preTurnListColor[ColorIndex])
            {
                case (int)AnimalBand3D_GameData.eM_COLOR.GREEN:
                    PlaneShine_G.SetActive(true);
                    // Resetting the counter before starting lets the new blink run its full
                    // _shineTimes lit phases.
                    _totalShineTimes = 0;
                    ShinePlaneAnim(PlaneShine_G);
                    break;
                case (int)AnimalBand3D_GameData.eM_COLOR.RED:
                    PlaneShine_R.SetActive(true);
                    _totalShineTimes = 0;
                    ShinePlaneAnim(PlaneShine_R);
                    break;
                case (int)AnimalBand3D_GameData.eM_COLOR.YELLOW:
                    PlaneShine_Y.SetActive(true);
                    _totalShineTimes = 0;
                    ShinePlaneAnim(PlaneShine_Y);
                    break;
            }
        }
    }

    /// <summary>
    /// Overload taking the colour directly; the cases compare against the eM_COLOR values cast to
    /// sbyte.
    /// </summary>
    public void JustStopState(sbyte m_resultColor)
    {
        _oriAnimal.SetActive(true);
        _awardAnimal.SetActive(false);
        if (_goldPartical != null)
        {
            _goldPartical.SetActive(false);
        }

        switch (m_resultColor)
        {
            case (sbyte)AnimalBand3D_GameData.eM_COLOR.GREEN:
                PlaneShine_G.SetActive(true);
                _totalShineTimes = 0;
                ShinePlaneAnim(PlaneShine_G);
                break;
            case (sbyte)AnimalBand3D_GameData.eM_COLOR.RED:
                PlaneShine_R.SetActive(true);
                _totalShineTimes = 0;
                ShinePlaneAnim(PlaneShine_R);
                break;
            case (sbyte)AnimalBand3D_GameData.eM_COLOR.YELLOW:
                PlaneShine_Y.SetActive(true);
                _totalShineTimes = 0;
                ShinePlaneAnim(PlaneShine_Y);
                break;
        }
    }

    /// <summary>
    /// With ChangePlaneShineColor set, the colour is read from m_prizeInfo.m_resultColor instead of
    /// being passed in.
    /// </summary>
    public void JustStopState(bool ChangePlaneShineColor = false)
    {
        _oriAnimal.SetActive(true);
        _awardAnimal.SetActive(false);
        if (_goldPartical != null)
        {
            _goldPartical.SetActive(false);
        }

        if (ChangePlaneShineColor)
        {
            switch (AnimalBand3D_GameData.m_prizeInfo.m_resultColor)
            {
                case (int)AnimalBand3D_GameData.eM_COLOR.GREEN:
                    PlaneShine_G.SetActive(true);
                    _totalShineTimes = 0;
                    ShinePlaneAnim(PlaneShine_G);
                    break;
                case (int)AnimalBand3D_GameData.eM_COLOR.RED:
                    PlaneShine_R.SetActive(true);
                    _totalShineTimes = 0;
                    ShinePlaneAnim(PlaneShine_R);
                    break;
                case (int)AnimalBand3D_GameData.eM_COLOR.YELLOW:
                    PlaneShine_Y.SetActive(true);
                    _totalShineTimes = 0;
                    ShinePlaneAnim(PlaneShine_Y);
                    break;
            }
        }
    }

    public void ShinePlaneAnim(GameObject PlaneShine)
    {
        StartCoroutine(ShinePlane(PlaneShine));
    }

    /// <summary>
    /// Trace with _shineTimes 3: after 0.2 s the plane is lit and the count is 1, then DarkPlane
    /// hides it 0.2 s later, and this step lights it again at count 2. It goes dark once more and
    /// is lit at count 3. Since 3 is not below 3, no DarkPlane starts, and the plane stays lit.
    /// </summary>
    IEnumerator ShinePlane(GameObject PlaneShine)
    {
        yield return new WaitForSeconds(0.2f);
        PlaneShine.SetActive(true);
        _totalShineTimes++;
        if( _totalShineTimes < _shineTimes )
            StartCoroutine(DarkPlane(PlaneShine));
    }

    IEnumerator DarkPlane(GameObject PlaneShine)
    {
        yield return new WaitForSeconds(0.2f);
        PlaneShine.SetActive(false);
        // Going dark always hands back to ShinePlane, so every chain ends on a lit phase.
        StartCoroutine(ShinePlane(PlaneShine));
    }

    /// <summary>
    /// Hides the animals and the gold particle but leaves any lit or blinking shine plane as it is.
    /// </summary>
    public void WinDisappear()
    {
        _oriAnimal.SetActive(false);
        _awardAnimal.SetActive(false);
        if (_goldPartical != null)
        {
            _goldPartical.SetActive(false);
        }
    }

    public void ColorGameAnimalJump()
    {
        _oriAnimal.SetActive(true);
        _awardAnimal.SetActive(false);
        if (_goldPartical != null)
        {
            _goldPartical.SetActive(true);
        }
    }

    /// <summary>
    /// Finds the root by name with GameObject.Find, then searches only its direct children and
    /// returns the first child whose name matches, or null.
    /// </summary>
    GameObject FindChild(string pRoot, string pName)
    {
        if (pRoot == null)
        {
            return null;
        }

        Transform trans = GameObject.Find(pRoot).GetComponent<Transform>();
        foreach (Transform chilTrans in trans)
        {
            if (chilTrans.gameObject.name == pName)
            {
                return chilTrans.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as the string overload, but starting from the given object's Transform.
    /// </summary>
    GameObject FindChild(GameObject pRoot, string pName)
    {
        if (pRoot == null)
        {
            return null;
        }

        Transform trans = pRoot.GetComponent<Transform>();
        foreach (Transform chilTrans in trans)
        {
            if (chilTrans.gameObject.name == pName)
            {
                return chilTrans.gameObject;
            }
        }

        return null;
    }

}
