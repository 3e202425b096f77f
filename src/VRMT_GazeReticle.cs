/*
 * Places a reticle where the camera's forward ray hits terrain, facing the camera and scaled by
 * distance so it keeps the same apparent size. It hides the reticle's renderer when nothing is
 * hit.
 */
using UnityEngine;

public class VRMT_GazeReticle : MonoBehaviour 
{
    public Camera cameraFacing;

    Vector3 originalScale;

    void Start ()
    {
        originalScale = transform.localScale;
    }
    
    void Update ()
    {
        RaycastHit hit;
        if (Physics.Raycast(new Ray(cameraFacing.transform.position, cameraFacing.transform.rotation * Vector3.forward),
            out hit, Mathf.Infinity, VRMT_Layers.TerrainMask)) 
            {
                float dist = hit.distance;

                if (!GetComponent<Renderer>().enabled)
                    GetComponent<Renderer>().enabled = true;

                // The reticle sits at the hit distance along the view direction. LookAt points it
                // at the camera, and the 180-degree turn makes it face the other way.
                transform.position = cameraFacing.transform.position + cameraFacing.transform.rotation * Vector3.forward*dist;
                transform.LookAt(cameraFacing.transform.position);
                transform.Rotate(0, 180, 0);
                // Scaling grows linearly with distance: an original scale of 0.1 at a distance of
                // 5 becomes 0.5.
                transform.localScale = originalScale * dist;
            }
        else
        {
            GetComponent<Renderer>().enabled = false;
        }
	}
}
