/*
 * Extension methods that move a GameObject or Transform to one of nine screen anchors, optionally
 * inset by a pixel offset and viewed through a given camera. Every overload forwards to
 * DoScreenPlacement, filling in Vector2.zero for an omitted offset and Camera.main for an omitted
 * camera. The anchor's screen point is converted to world space at the object's current depth from
 * the camera.
 */
using UnityEngine;


public static class ScreenPlacementExtension {

    public static void ScreenPlacement( this GameObject target, ScreenPosition position ) {
        DoScreenPlacement( target.transform, position, Vector2.zero, Camera.main );
    }

    public static void ScreenPlacement( this GameObject target, ScreenPosition position, Camera renderingCamera ) {
        DoScreenPlacement( target.transform, position, Vector2.zero, renderingCamera );
    }

    public static void ScreenPlacement( this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge ) {
        DoScreenPlacement( target.transform, position, pixelsFromEdge, Camera.main );
    }

    public static void ScreenPlacement( this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera ) {
        DoScreenPlacement( target.transform, position, pixelsFromEdge, renderingCamera );
    }

    public static void ScreenPlacement( this Transform target, ScreenPosition position ) {
        DoScreenPlacement( target.transform, position, Vector2.zero, Camera.main );
    }

    public static void ScreenPlacement( this Transform target, ScreenPosition position, Camera renderingCamera ) {
        DoScreenPlacement( target.transform, position, Vector2.zero, renderingCamera );
    }

    public static void ScreenPlacement( this Transform target, ScreenPosition position, Vector2 pixelsFromEdge ) {
        DoScreenPlacement( target.transform, position, pixelsFromEdge, Camera.main );
    }

    public static void ScreenPlacement( this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera ) {
        DoScreenPlacement( target.transform, position, pixelsFromEdge, renderingCamera );
    }

    /// <summary>
    /// Precondition: renderingCamera must not be null. Overloads without a camera use Camera.main,
    /// which is null when no camera is tagged MainCamera.
    /// </summary>
    private static void DoScreenPlacement( this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera ) {

        Vector3 temp_pos = Vector3.zero;

        // Depth is the z gap from camera to object: a camera at z -10 and an object at 0 give 10.
        // ScreenToWorldPoint treats this as distance along the view, so with an unrotated camera
        // the object keeps z 0.
        float z = -renderingCamera.transform.position.z + target.position.z;

        switch( position ) {
            // Screen y grows upward from the bottom, so upper anchors subtract the y offset from
            // Screen.height, while lower anchors count it up from 0.
            case ScreenPosition.UpperLeft:

                temp_pos = renderingCamera.ScreenToWorldPoint( new Vector3( pixelsFromEdge.x,
                                                                            Screen.height - pixelsFromEdge.y,
                                                                            z ) );

                break;

            // Middle anchors use Screen.width / 2 in integer division and then shift right by x; a
            // 1024-wide screen with x 10 gives 522.
            case ScreenPosition.UpperMiddle:

                temp_pos = renderingCamera.ScreenToWorldPoint( new Vector3( Screen.width / 2 + pixelsFromEdge.x,
                                                                            Screen.height - pixelsFromEdge.y,
                                                                            z ) );

                break;

            // Right anchors measure x inward from the right edge: width 1024 and x 10 give 1014.
            case ScreenPosition.UpperRight:

                temp_pos = renderingCamera.ScreenToWorldPoint( new Vector3( Screen.width - pixelsFromEdge.x,
                                                                            Screen.height - pixelsFromEdge.y,
                                                                            z ) );

                break;

            // Screen.height / 2 minus y moves the point down for a positive y: height 768 and y 20
            // give 364.
            case ScreenPosition.Left:

                temp_pos = renderingCamera.ScreenToWorldPoint( new Vector3( pixelsFromEdge.x,
                                                                            Screen.height / 2 - pixelsFromEdge.y,
                                                                            z ) );

                break;

            case ScreenPosition.Middle:

                temp_pos = renderingCamera.ScreenToWorldPoint( new Vector3( Screen.width / 2 + pixelsFromEdge.x,
                                                                            Screen.height / 2 - pixelsFromEdge.y,
                                                                            z ) );

                break;

            case ScreenPosition.Right:

                temp_pos = renderingCamera.ScreenToWorldPoint( new Vector3( Screen.width - pixelsFromEdge.x,
                                                                            Screen.height / 2 - pixelsFromEdge.y,
                                                                            z ) );

                break;

            // Lower anchors take y directly from the bottom edge.
            case ScreenPosition.LowerLeft:

                temp_pos = renderingCamera.ScreenToWorldPoint( new Vector3( pixelsFromEdge.x,
                                                                            pixelsFromEdge.y,
                                                                            z ) );

                break;

            case ScreenPosition.LowerMiddle:

                temp_pos = renderingCamera.ScreenToWorldPoint( new Vector3( Screen.width / 2 + pixelsFromEdge.x,
                                                                            pixelsFromEdge.y,
                                                                            z ) );

                break;

            case ScreenPosition.LowerRight:

                temp_pos = renderingCamera.ScreenToWorldPoint( new Vector3( Screen.width - pixelsFromEdge.x,
                                                                            pixelsFromEdge.y,
                                                                            z ) );

                break;

        }
        // A ScreenPosition value not matched above leaves temp_pos at zero, which moves the object
        // to the world origin.
        target.transform.position = temp_pos;

    }

}
