using UnityEngine;

public class HeroRandomAnimaPlayer : MonoBehaviour {

	private Animator animator;
	private float m_random;

	// Use this for initialization
	void Start () {
		// Requires an Animator on this object.
		animator = this.gameObject.GetComponent<Animator> ();
		animator.SetFloat ("random", Random.value);
	}
	
	// Update is called once per frame
	void Update () {
		// A fresh value each frame lets the controller pick a different idle branch at random.
		animator.SetFloat ("random", Random.value);
	}
}
