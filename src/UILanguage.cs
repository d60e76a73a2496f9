using UnityEngine;

/// <summary>
/// Carries a text id for its UILabel; kPreview is an editor value.
/// </summary>
public class UILanguage : MonoBehaviour
{
	public string kPreview = string.Empty;
	public int kLangeageUID;
	[HideInInspector]
	public UILabel kLabel;

	private void Awake()
	{
		kLabel = GetComponent<UILabel>();
	}

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}
}
