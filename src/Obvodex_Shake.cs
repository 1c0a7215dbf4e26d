using UnityEngine;

/// <summary>
/// Shakes its object for a moment when ShakeSwitch is raised (the dinosaur's stomps, the free
/// game's entry), then puts it back where it stood and lowers the switch.
/// </summary>
public class Obvodex_Shake : MonoBehaviour
{
	public bool ShakeSwitch = false;
	public float ShakeTime = 0.5f;
	public float Amplitude = 8f;

	private Vector3 m_basePosition;
	private float m_fElapsed = -1f;

	void Update()
	{
		if (ShakeSwitch && m_fElapsed < 0f) {
			m_basePosition = transform.localPosition;
			m_fElapsed = 0f;
		}
		if (m_fElapsed < 0f) return;

		m_fElapsed += Time.deltaTime;
		if (m_fElapsed >= ShakeTime) {
			transform.localPosition = m_basePosition;
			m_fElapsed = -1f;
			ShakeSwitch = false;
			return;
		}
		transform.localPosition = m_basePosition + new Vector3(Random.Range(-Amplitude, Amplitude), Random.Range(-Amplitude, Amplitude), 0f);
	}
}
