/*
 * Keeps the first instance alive across scene loads and hands its AudioListener to GameEngine. Any
 * later copy calls LoginStage.Reset and destroys itself.
 */
using UnityEngine;

public class DontDestroy_Fix : MonoBehaviour
{
    private static bool isCreate = false;
    void Awake()
    {
        if (!isCreate)
        {
            isCreate = true;
            DontDestroyOnLoad(gameObject);

            if (GameEngine.Instance() != null)
            {
                GameEngine.Instance().SetSoundListener(gameObject.GetComponent<AudioListener>());
            }
        }
        else
        {
            LoginStage.Reset();
            Destroy(gameObject);
        }
    }
}
