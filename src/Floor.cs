using UnityEngine;

/// <summary>
/// Empty marker component with no behaviour.
/// </summary>
public class Floor : MonoBehaviour {

    public Floor() { }

    private void Awake() { }

	// Use this for initialization
	void Start () { }
	
	// Update is called once per frame
	void Update () { }
}
