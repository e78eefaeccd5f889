using UnityEngine;

public class ClickSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Needs an AudioSource on the same GameObject; it is fetched on every click.
	/// </summary>
	public void OnClickSound(){
		this.gameObject.GetComponent<AudioSource>().Play();
	}

}
