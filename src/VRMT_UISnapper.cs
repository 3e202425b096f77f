/*
 * Moves the object to the left or right screen edge once on Awake, and optionally to the top or
 * bottom, keeping its current depth from the main camera.
 */
using UnityEngine;

/// <summary>
/// Snap the object down/up/left/right. (Currently only supports an orthographic camera with no rotation.)
/// </summary>
public class VRMT_UISnapper : MonoBehaviour
{
    [SerializeField]
    bool left;

    [SerializeField]
    VerticalPosition verticalPosition = VerticalPosition.Unaffected;

    enum VerticalPosition { Bottom, Unaffected, Top };

    void Awake()
    {
        DoSnap();
    }

    public void DoSnap()
    {
        // This is the distance along the camera's forward axis, read as z. It equals the view
        // depth only while the camera is unrotated. ScreenToWorldPoint needs this depth as its z.
        float depth = Vector3.Project(transform.position - Camera.main.transform.position, Camera.main.transform.forward).z;

        float yLevel = 0;
        switch (verticalPosition)
        {
            case VerticalPosition.Bottom: yLevel = 0; break;
            case VerticalPosition.Top: yLevel = Screen.height; break;
            // Keeps the current screen height, so only the horizontal position changes.
            case VerticalPosition.Unaffected: yLevel = Camera.main.WorldToScreenPoint(transform.position).y; break;
        }

        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(left ? 0 : Screen.width, yLevel, depth));
    }
}
