/*
 * Acts as a pass-through scene: Start immediately loads the Main scene. Instance finds the
 * component with FindObjectOfType on first use and caches it.
 */
using UnityEngine;

public class ReadyScene : MonoBehaviour {    
    private static ReadyScene _instance;
    public static ReadyScene Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ReadyScene>();
            }
            return _instance;
        }
    }
    void Start()
    {

		Application.LoadLevel("Main");
    }
}
