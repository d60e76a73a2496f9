/*
 * Keeps a particle system drawn just above a target sprite in its parent UI panel by setting the
 * material's render queue each frame.
 */
using UnityEngine;

public class UIParticle : MonoBehaviour
{
    private ParticleSystem mParticleSystem;
    private Renderer mRenderer;

    public UISprite kSpriteTarget = null;
    private UIPanel mParentPanel = null;


    private void Awake()
    {
        mParticleSystem = GetComponent<ParticleSystem>();
        mRenderer = mParticleSystem.GetComponent<Renderer>();


        mParentPanel = TransformHelper.TopParentComponent(transform, "UIPanel").GetComponent<UIPanel>();
    }

    private void Update()
    {
        if (!mParentPanel.isActiveAndEnabled)
        {
            return;
        }
        if (!mParticleSystem.isPlaying)
        {
            return;
        }
        if(!mRenderer.isVisible)
        {
            return;
        }
        // A panel starting at queue 3000 with sprite depth 5 gives 3006, one above the sprite.
        mRenderer.material.renderQueue = mParentPanel.startingRenderQueue + kSpriteTarget.depth + 1;
    }

    public void Play()
    {
        // Simulating twice the duration first makes the effect start already in progress instead
        // of empty.
        mParticleSystem.Simulate(mParticleSystem.main.duration * 2);
        mParticleSystem.Play();
    }

    public void Stop()
    {
        mParticleSystem.Stop();
    }
}
