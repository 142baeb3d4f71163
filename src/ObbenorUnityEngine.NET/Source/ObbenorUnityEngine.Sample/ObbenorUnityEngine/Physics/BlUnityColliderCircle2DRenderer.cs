/*
 * Collider gizmo renderer for 2D circles, whose Render draws nothing.
 */
using UnityEngine;

public class BlUnityColliderCircle2DRenderer : BlUnityColliderRendererBase
{
    protected override void Render() {}
}
