/*
 * Static helpers that move and rotate transforms in the XY plane. The moves step towards a target
 * by at most speed times deltaTime, ease towards it with Lerp, step along a direction derived from
 * the rotation, or shift by a fraction of the screen size. The rotations turn about the Z axis.
 */
using UnityEngine;

public class BlPhysics2D
{
    public enum Direction
    {
        Forward,
        Back,
        Left,
        Right
    }

    //////////////////////////////////////////////////
    //Move
    //////////////////////////////////////////////////
    public static Vector3 Move(Vector3 currentPosition, Vector3 targetPosition, float moveSpeed, float deltaTime)
    {
        // Moves at most moveSpeed × deltaTime and never overshoots; for example, speed 5 and
        // deltaTime 0.02 give a 0.1 step.
        return Vector3.MoveTowards(currentPosition, targetPosition, moveSpeed * deltaTime);
    }

    public static void Move(Transform objectTransform, Vector3 targetPosition, float moveSpeed, float deltaTime)
    {
        objectTransform.position = Vector3.MoveTowards(objectTransform.position, targetPosition, moveSpeed * deltaTime);
    }

    public static void Move(Transform transform, Direction direction, float distance)
    {
        // Uses the length of the whole Euler-angle vector, so X and Y rotation also feed in. For
        // example, eulerAngles (0, 0, 90) gives π/2, and Forward then moves by (0, -distance).
        float rad = transform.eulerAngles.magnitude * Mathf.Deg2Rad;
        Vector3 newPosition = new Vector3();
        newPosition = transform.position;

        switch (direction)
        {
            case Direction.Forward: newPosition.x -= (Mathf.Cos(rad) * distance); newPosition.y -= (Mathf.Sin(rad) * distance); break;
            case Direction.Back: newPosition.x += (Mathf.Cos(rad) * distance); newPosition.y += (Mathf.Sin(rad) * distance); break;
            case Direction.Left: newPosition.x += (Mathf.Sin(rad) * distance); newPosition.y += (Mathf.Cos(rad) * distance); break;
            case Direction.Right: newPosition.x -= (Mathf.Sin(rad) * distance); newPosition.y -= (Mathf.Cos(rad) * distance); break;
        }

        transform.position = newPosition;
    }

    public static void MoveWithLerp(Transform objectTransform, Vector3 targetPosition, float moveSpeed, float deltaTime)
    {
        Vector3 directionNormalized = targetPosition - objectTransform.position;
        float distance = directionNormalized.magnitude;

        directionNormalized.Normalize();

        // Direction times distance added to the current position gives back targetPosition, up to
        // rounding. A zero distance leaves the position unchanged.
        Vector3 newPosition = directionNormalized * distance + objectTransform.position;

        // Lerp clamps its fraction to 0..1, so with speed 2 and deltaTime 0.1 each call covers 20%
        // of the remaining distance.
        objectTransform.position = Vector3.Lerp(objectTransform.position, newPosition, moveSpeed * deltaTime);
    }

    public static void MoveWithRatio(Transform objectTransform, float ratioWidth, float ratioHeight, float deltaTime)
    {
        objectTransform.position = MovedPositionWithRatio(objectTransform.position, ratioWidth, ratioHeight, deltaTime);
    }

    /// <summary>
    /// Shifts by a share of the screen size per second; for example, a 1080-wide screen, ratioWidth
    /// 0.5 and deltaTime 0.02 move 10.8 in x. The result is a Vector2, so MoveWithRatio sets z to
    /// 0.
    /// </summary>
    public static Vector2 MovedPositionWithRatio(Vector3 position, float ratioWidth, float ratioHeight, float deltaTime)
    {
        Vector2 screenCoordinatePosition = position.ToVector2().ToScreenCoordinatePosition();
        Vector2 screenSize = BlDeviceInfo.ScreenSizeScreenCoordinate();

        screenCoordinatePosition.x += (screenSize.x * ratioWidth) * deltaTime;
        screenCoordinatePosition.y += (screenSize.y * ratioHeight) * deltaTime;

        return screenCoordinatePosition.ToWorldCoordinatePosition();
    }

    //////////////////////////////////////////////////
    //Rotate
    //////////////////////////////////////////////////
    public static void RotateWithSLerp(Transform objectTransform, Vector3 targetPosition, float rotationSpeed, float deltaTime)
    {
        Vector3 direction = targetPosition - objectTransform.position;
        // Angle of the direction from +X, in degrees. For example, a target straight above gives
        // 90, and the slerp turns the transform's +X axis towards it.
        float rotationTargetZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        objectTransform.rotation = Quaternion.Slerp(objectTransform.rotation, Quaternion.Euler(0, 0, rotationTargetZ), rotationSpeed * deltaTime);
    }

    public static void RotateAxisZ(Transform transform, float angleDegree)
    {
        RotateAxisZ(transform, transform.position, angleDegree);
    }

    public static void RotateAxisZ(Transform transform, Vector3 pivot, float angleDegree)
    {
        transform.RotateAround(pivot, Vector3.forward, angleDegree);
    }
}
