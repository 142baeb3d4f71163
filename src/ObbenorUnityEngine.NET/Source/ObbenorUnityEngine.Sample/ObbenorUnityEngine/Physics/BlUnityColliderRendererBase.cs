/*
 * Base for editor gizmo renderers: OnDrawGizmos calls the subclass's Render only while
 * renderEnabled is true.
 */
using UnityEngine;

public abstract class BlUnityColliderRendererBase : MonoBehaviour
{
    public bool renderEnabled = true;
    public Color renderColor = BlColorHelper.Create(1f, 0f, 0f);

    protected abstract void Render();

    void OnDrawGizmos()
    {
        if (renderEnabled) Render();
    }
}
