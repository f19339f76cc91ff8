/*
 * Moves the city camera horizontally, either by touch dragging in FixedUpdate or by an automatic
 * scroll toward a target in LateUpdate. After each move, checkCamMax pulls the camera back so its
 * view stays inside minX to maxX. While an automatic scroll runs, drag input is ignored and the
 * static isMoving flag is true. When the scroll arrives, the camera snaps to the target and the
 * optional delegate is called.
 */
using UnityEngine;

public class CityMovableCameraScript : MonoBehaviour
{
    /// <summary>
    /// Static, so any script can read it; only the automatic scroll sets it.
    /// </summary>
    public static bool isMoving = false;

    public Transform movableObject;

    private float minX = -13.25f;
    private float maxX = 13.65f;
    public float horizontalSpeed = 1.5f;

    private Camera mainCamera;
    /// <summary>
    /// Half the view width in world units, measured once in Awake and used by checkCamMax to place
    /// the camera at a bound.
    /// </summary>
    private float cameraHalf;

    private float cameraLeftPos = -999f;
    private float cameraRightPos = -999f;

    private Vector2 startPos = new Vector2(-1, -1);

    private bool isRight = false;

    private float newXCamPos = 0f;
    private bool isAutoScroll = false;
    private float veliocity = 0.4f;
    private AdsDelegateEndAds finishDelegate;

    public void scrollCameraTo(float newXPos, AdsDelegateEndAds endDelegate)
    {
            // Targets are clamped to the range -5 to 5, so a request for 7 scrolls to 5.
            if (newXPos < -5f)
            {
                newXPos = -5f;
            }
            if (newXPos > 5f)
            {
                newXPos = 5f;
            }

            isAutoScroll = true;

            newXCamPos = newXPos;
            finishDelegate = endDelegate;

            float actualXPos = transform.position.x;

            // The direction is chosen once here. LateUpdate steps that way by veliocity each frame
            // until it reaches or passes the target.
            if (newXCamPos > actualXPos)
            {
                isRight = true;
            }
            else
            {
                isRight = false;
            }
        
    }

    void Awake()
    {
        mainCamera = GetComponent<Camera>();

        Vector3 cameraLeftLower = mainCamera.ScreenToWorldPoint(new Vector3(0f, mainCamera.pixelHeight, 0f));
        Vector3 cameraRightLower = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, mainCamera.pixelHeight, 0f));

        cameraHalf = (Mathf.Abs(cameraLeftLower.x) + Mathf.Abs(cameraRightLower.x)) / 2;

        checkCamMax();
    }

    void LateUpdate()
    {
        if (!isAutoScroll)
        {
            return;
        }

        isMoving = true;

        if (isRight)
        {
            gameObject.transform.Translate(veliocity, 0, 0);

            float xPos = gameObject.transform.position.x;

            checkCamMax();

            if (xPos >= newXCamPos)
            {
                isMoving = false;

                // Snapping removes the overshoot of the last 0.4 step before the bounds are
                // rechecked.
                gameObject.transform.position = new Vector3(newXCamPos, 0f, -10f);
                checkCamMax();

                if(finishDelegate != null) {
                    finishDelegate();
                }

                isAutoScroll = false;
                return;
            }
        }
        else
        {
            gameObject.transform.Translate(-veliocity, 0, 0);

            float xPos = gameObject.transform.position.x;

            checkCamMax();

            if (xPos <= newXCamPos)
            {
                isMoving = false;

                gameObject.transform.position = new Vector3(newXCamPos, 0f, -10f);
				checkCamMax();

				if(finishDelegate != null) {
					finishDelegate();
                }

                isAutoScroll = false;
                return;
            }
        }
    }

	void FixedUpdate () {
		if (!CitySC.@get ()) {
			return;
		}

		if (!CitySC.@get().canMoveCamera()) {
			return;
		}

		if (isAutoScroll)
		{
			return;
		}

		try {
			if(Input.touchCount > 0) {
				if(Input.GetTouch(0).phase == TouchPhase.Began) {
					this.startPos = Input.GetTouch(0).position;
				}
				else if(Input.GetTouch(0).phase == TouchPhase.Moved) {
					// A Moved touch after a reset has no start yet, so it takes the current
					// position and moves by 0 this frame.
					if(this.startPos.x == -9999 && this.startPos.y == -9999) {
						this.startPos = Input.GetTouch(0).position;
					}
					float diff = Input.GetTouch(0).position.x - this.startPos.x;
					this.startPos = Input.GetTouch(0).position;

					// Dragging is inverted and scaled: a finger moving 100 pixels right moves the
					// camera 0.8 units left.
					this.transform.Translate((diff * -0.008f), 0, 0);
				}
				else {
					this.startPos = new Vector2(-9999, -9999);
				}
				
			} 

			checkCamMax();
		
		}
		catch (System.Exception) {
		}

	}

    private void checkCamMax()
    {
        Vector3 cameraLeftLower = mainCamera.ScreenToWorldPoint(new Vector3(0, mainCamera.pixelHeight, 0));
        Vector3 cameraRightLower = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, mainCamera.pixelHeight, 0));

        cameraLeftPos = cameraLeftLower.x;
        cameraRightPos = cameraRightLower.x;

        float camX = transform.position.x;

        // Only one bound is applied per call. If the right edge passes 13.65 and cameraHalf is 5,
        // the camera is placed at 8.65.
        if (cameraRightPos > maxX)
        {
            camX = maxX - cameraHalf;
        }
        else if (cameraLeftPos < minX)
        {
            camX = minX + cameraHalf;
        }

        transform.position = new Vector3(camX, 0, -10);
    }
}
