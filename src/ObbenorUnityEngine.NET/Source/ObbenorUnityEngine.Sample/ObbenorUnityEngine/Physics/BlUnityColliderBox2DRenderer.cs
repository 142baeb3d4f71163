/*
 * Collider gizmo renderer for 2D boxes, whose Render draws nothing.
 */
using UnityEngine;

public class BlUnityColliderBox2DRenderer : BlUnityColliderRendererBase
{
    protected override void Render() {}
}
