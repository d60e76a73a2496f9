// Plain stand-in for the NGUI interface library's UITexture: keeps its material and texture; it is never drawn.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    private Material mMaterial;
    private Texture mMainTexture;

    public Material material
    {
        get { return mMaterial; }
        set { mMaterial = value; }
    }

    public Texture mainTexture
    {
        get { return mMainTexture; }
        set { mMainTexture = value; }
    }

    // Nothing is drawn here, so a texture never gets a draw call (and so never a per-draw-call material copy).
    public UIDrawCall drawCall
    {
        get { return null; }
    }
}
