using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{
    [Header("Camera speed")]
    /// <summary>
    /// This is the Camera speed
    /// </summary>
    public float damping = 5f;

    /// <summary>
    /// Map boundary, will be set after loading level
    /// </summary>
    private Vector2 _mapSize;

    /// <summary>
    /// This determints whether you want to clamp the map
    /// </summary>
    [Tooltip("Set this to true if the map is smaller than the camera viewport")]
    [Header("Camera clamping")]
    public bool clampMap = true;

    /// <summary>
    /// After we take the circumference of our desired size
    /// </summary>
    private float _leftBound, _rightBound, _bottomBound, _topBound;

    /// <summary>
    /// This function sets the camera boundary
    /// </summary>
    public void SetCameraBounds()
    {
        // Map size is treated as half-extents around the origin; the current map name must be a
        // key in the maps table.
        _mapSize = GameManager.instance.maps[GameManager.instance.currentMapName];

        // Bounds are inset by the half view size so the camera edge stops at the map edge, e.g.
        // half-width 20 and view half-width 8 gives x in [-12, 12].
        _leftBound = -_mapSize.x + GameManager.instance.widthOrtho;
        _rightBound = _mapSize.x - GameManager.instance.widthOrtho;

        _bottomBound = -_mapSize.y + Camera.main.orthographicSize;
        _topBound = _mapSize.y - Camera.main.orthographicSize;
    }

    /// <summary>
    /// The camera will move after Player has moved, this is to prevent shaking.
    /// </summary>
    void LateUpdate()
    {
        if (GameManager.instance.player)
        {
            Vector3 targetCamPos = GameManager.instance.player.transform.position;

            // If a map is smaller than the view, left bound exceeds right and clamping misbehaves,
            // so clampMap can be turned off.
            if (clampMap)
            {
                targetCamPos.x = Mathf.Clamp(GameManager.instance.player.transform.position.x, 
                    _leftBound,
                    _rightBound);

                targetCamPos.y = Mathf.Clamp(GameManager.instance.player.transform.position.y, _bottomBound, _topBound);
            }

            // Keeps the camera's own depth so following never moves it onto the sprite plane.
            targetCamPos.z = transform.position.z;

            // Smoothed follow: each frame closes about deltaTime times damping of the remaining
            // distance.
            transform.position = Vector3.Lerp(transform.position, targetCamPos, Time.deltaTime * damping);

        }
    }

    /// <summary>
    /// Call this function to shake the camera
    /// </summary>
    /// <param name="amt">The shaking amount, higher number creates more jerky effect.</param>
    /// <param name="length">The shaking duration</param>
    private bool _isShaking = false;
    private float _shakeAmount = 0.0f;
    public void Shake(float amt, float length)
    {
        // A shake already running ignores new requests rather than restarting or stacking.
        if (!_isShaking)
        {
            _shakeAmount = amt;
            // Jitters every 0.01 s until StopShake cancels it after the given length.
            InvokeRepeating("BeginShake", 0, .01f);
            Invoke("StopShake", length);
        }
    }

    void BeginShake()
    {
        // The flag is set on the first tick, not in Shake, so calls in the same frame can still
        // start a second shake.
        _isShaking = true;
        // Only shake when there's shake intensity
        if (_shakeAmount > 0)
        {
            // Grab the current Camera info
            Vector3 cameraPos = Camera.main.transform.position;

            // Generate random value for the offset
            float offsetX = Random.value * _shakeAmount * 2 - _shakeAmount;
            // Each offset is uniform in [-amt, amt].
            float offsetY = Random.value * _shakeAmount * 2 - _shakeAmount;
            cameraPos.x += offsetX;
            cameraPos.y += offsetY;

            // Forces the camera depth back to -10 on every jitter tick.
            cameraPos.z = -10.0f;

            // Apply changes
            Camera.main.transform.position = cameraPos;
        }
    }
    
    void StopShake()
    {
        CancelInvoke("BeginShake");
        _isShaking = false;
    }

}
