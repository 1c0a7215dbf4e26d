/*
 * Animates one pooled win coin in two legs. First a jump taken from the prefab's position tween,
 * offset to the coin's start. Then a 0.5 s linear move to the target, after which the coin goes
 * back to the pool. Call show to start it.
 */
using UnityEngine;

public class OK2_winCoinHnd : MonoBehaviour
{
    private iG_UISpriteAnimation m_ani;
	private TweenPosition m_twPos;
	
	private Vector3 m_v3JumpFrom;
	private Vector3 m_v3JumpTo;
	private AnimationCurve m_aniCurveJump;
	private float m_fJumpDuration;
	private EventDelegate m_dgJumpOK;
	private EventDelegate m_dgGetOK;
	
    private Transform m_tf;
	
	private Vector3 m_v3ToPos;
	
	private readonly float DEF_COIN_GET_TIME = 0.5f;
	
	void Awake ()
	{
		m_twPos = gameObject.GetComponent<TweenPosition>();
		if(m_twPos == null)
		{
			Debug.LogError("get TweenPosition Err !");
			return;
		}
		m_twPos.enabled = false;
		
		// The prefab's from and to values are kept as offsets, so each jump is relative to
		// wherever the coin starts.
		m_v3JumpFrom = m_twPos.from;
		m_v3JumpTo = m_twPos.to;
		m_aniCurveJump = m_twPos.animationCurve;
		m_fJumpDuration = m_twPos.duration;
		
		m_dgJumpOK = new EventDelegate(_onJumpOK);
		m_dgGetOK = new EventDelegate(_onGetOK);

        m_ani = gameObject.GetComponent<iG_UISpriteAnimation>();
		if(m_ani == null)
		{
			Debug.LogError("get iG_UISpriteAnimation Err !");
			return;
		}
		m_ani.enabled = false;
        m_tf = transform;
	}
	void Start()
	{
		enabled = false;
	}
	public void init()
    {
		if(m_twPos != null)
		{
			Vector3 StartPos = m_tf.localPosition;
			m_twPos.ResetToBeginning();
			m_twPos.from = StartPos + m_v3JumpFrom;
			m_twPos.to = StartPos + m_v3JumpTo;
			m_twPos.animationCurve = m_aniCurveJump;
			m_twPos.duration = m_fJumpDuration;
			// Each leg replaces the finish handlers, so only one leg's callback is ever
			// registered.
			m_twPos.onFinished.Clear();
			m_twPos.onFinished.Add(m_dgJumpOK);
			m_twPos.enabled = true;
		}
		else
		{
			Debug.LogError("m_twPos is null !");
			_onJumpOK();
		}
		
        if(m_ani != null)
		{
        	m_ani.enabled = true;
		}
    }
	public void clear()
	{
		OK2_PoolMgr.Instance.ClearCoin(m_tf, 0f);
	}
	public void show(Vector3 v3StPos, Vector3 v3ToPos)
	{
		m_tf.localPosition = v3StPos;
		m_v3ToPos = v3ToPos;
		init();
	}
	
    private void _onJumpOK()
	{
		if(m_twPos != null)
		{
			// The second leg starts from wherever the jump ended.
			Vector3 v3 = m_tf.localPosition;
			m_twPos.ResetToBeginning();
			m_twPos.from = v3;
			m_twPos.to = m_v3ToPos;
			m_twPos.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			m_twPos.duration = DEF_COIN_GET_TIME;
			m_twPos.onFinished.Clear();
			m_twPos.onFinished.Add(m_dgGetOK);
			m_twPos.enabled = true;
		}
	}
	
	private void _onGetOK()
	{
		clear();
	}
}
