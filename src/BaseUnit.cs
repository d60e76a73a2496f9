/*
 * Keeps a unit's visible and hit flags and applies each change to its renderers or colliders. Each
 * setter returns early on an unchanged value, so a repeated call does nothing.
 */
using UnityEngine;

using System.Collections.Generic;

public class BaseUnit : MonoBehaviour
{
	public bool kIsOccludeEnable = true;

	protected bool mIsVisible = true;
	protected bool mIsHitable = true;

	protected Collider[] mColliders;
	protected List<Renderer> mRendererList = new List<Renderer>();

	public void SetVisible(bool _isOn)
	{
		// Both flags start true, so a first SetVisible(true) returns here and never touches the
		// renderers.
		if(mIsVisible == _isOn) return;

		mIsVisible = _isOn;

		if(mRendererList == null) return;
		for(int i = 0; i < mRendererList.Count; i++)
		{
			mRendererList[i].enabled = _isOn;
		}
	}

	public void SetHitable(bool _isOn)
	{
		if(mIsHitable == _isOn) return;

		mIsHitable = _isOn;

		if(mColliders == null) return;
		for(int i = 0; i < mColliders.Length; i++)
		{
			mColliders[i].enabled = _isOn;
		}
	}

	public Collider[] Colliders()
	{
		return mColliders;
	}

	public List<Renderer> Renderers()
	{
		return mRendererList;
	}
}
