using UnityEngine;

/// <summary>
/// Holds an Animator reference for other code to use.
/// </summary>
public class BaseAnimalControl : MonoBehaviour {
    public Animator base_control;

	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
    void Update() {
	}
}
