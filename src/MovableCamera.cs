/*
 * Keeps the camera at x = 0 and eases it toward the target's height plus bottomOffset, then
 * applies any zoom or z-axis rotation that the public flags ask for. LateUpdate drives every step,
 * and each step method clears its own flags when its effect ends.
 */
using UnityEngine;

public class MovableCamera : MonoBehaviour
{
    public bool isZoomIn;
    public bool isZoomOut;

    public Transform target;
    public float bottomOffset;
    public float smoothTime = .15f;
    /// <summary>
    /// The SmoothDamp velocities: y for the vertical follow, x for the zoom.
    /// </summary>
    private Vector2 velocity = new Vector2(0f, 10f);

    private Transform thisTransform;
    private Camera mainCamera;

    public bool sleep;

    public bool is360;

    public float speedRotate360 = 20f;

    public bool returning = true;

    public bool isRotate;
    public bool isMinus;
    public float toRotateZ;

    private void Awake()
    {
        mainCamera = GetComponent<Camera>();
        thisTransform = transform;
    }

    /// <summary>
    /// Runs after Update, so it follows where the target is in this frame; target must be assigned
    /// or this throws each frame.
    /// </summary>
    private void LateUpdate()
    {
        Vector3 temp = thisTransform.position;
        temp.x = 0;
        temp.y = Mathf.SmoothDamp(thisTransform.position.y, target.position.y + bottomOffset, ref velocity.y, smoothTime);
        thisTransform.position = temp;

        if (isZoomIn) zoomInCamera();
        else if (isZoomOut) zoomOutCamera();

        rotateCamera();
    }

    #region methods

    /// <summary>
    /// Picks one mode per frame in priority order: full spin, turn toward toRotateZ, ease back to
    /// zero, or hold at zero. A full turn takes speedRotate360 seconds; with 20 that is 18° per
    /// second.
    /// </summary>
    public void rotateCamera()
    {
        if (is360)
        {
            if (isMinus)
            {
                transform.RotateAround(transform.position, Vector3.forward, 360 * -Time.deltaTime / speedRotate360);
                returning = true;
                if (transform.rotation.eulerAngles.z <= 1)
                {
                    is360 = false; returning = false;
                }

                return;
            } // !isMinus

            transform.RotateAround(transform.position, Vector3.forward, 360 * Time.deltaTime / speedRotate360);
            returning = true;
            // Stops at 359° rather than 360°. Clearing returning lets the last branch snap the
            // angle to 0 on the next frame.
            if (transform.rotation.eulerAngles.z >= 359)
            {
                is360 = false; returning = false;
            }
        }
        else if (isRotate)
        {
            // eulerAngles.z reads 0–360, so a backward turn is read as the negative angle it is.
            float rotatedZ = transform.rotation.eulerAngles.z;
            if (toRotateZ < 0 && rotatedZ > 180) rotatedZ -= 360;
            // Example: toRotateZ -30 and eulerAngles.z 335 give rotatedZ -25, so the turn goes on.
            if (Mathf.Abs(rotatedZ) >= Mathf.Abs(toRotateZ))
            {
                return;
            }

            transform.RotateAround(transform.position, Vector3.forward, toRotateZ * Time.deltaTime / speedRotate360);
            returning = true;
        }
        else if (returning)
        {
            Vector3 toRot = new Vector3(0f, 0f, 0f);
            if (Vector3.Distance(transform.eulerAngles, toRot) > 0.01f)
            {
                transform.eulerAngles = (Vector3.Lerp(transform.rotation.eulerAngles, toRot, 1 * Time.deltaTime));

            }
            else
            {
                transform.eulerAngles = toRot;
                returning = false;
            }
        }
        else
            transform.eulerAngles = new Vector3(0f, 0f, 0f);
    }

    public void zoomInCamera()
    {
        isZoomOut = false;

        // The damp aims at 1.5, past the 1.71 threshold, so it crosses that threshold in finite
        // time and then snaps to 1.7.
        mainCamera.orthographicSize = Mathf.SmoothDamp(mainCamera.orthographicSize, 1.5f, ref velocity.x, 0.01f);
        if (mainCamera.orthographicSize <= 1.71f)
        {
            mainCamera.orthographicSize = 1.7f;
            isZoomIn = false;
        }
    }

    public void zoomOutCamera()
    {
        isZoomIn = false;

        // Aims at 2.4 so the size passes 2.19, then snaps to 2.2.
        mainCamera.orthographicSize = Mathf.SmoothDamp(mainCamera.orthographicSize, 2.4f, ref velocity.x, 0.01f);
        if (mainCamera.orthographicSize >= 2.19f)
        {
            mainCamera.orthographicSize = 2.2f;
            isZoomOut = false;
        }
    }

    #endregion
}
