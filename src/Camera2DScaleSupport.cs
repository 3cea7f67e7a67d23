/*
 * Overrides the main camera's projection with a fixed orthographic box built from a preset
 * half-height and aspect ratio.
 */
using UnityEngine;

public class Camera2DScaleSupport : MonoBehaviour
{
    public Camera camera;

    public float orthographicSize { get; set; }

    public float aspect { get; set; }

    void Awake()
    {
        orthographicSize = 7.34f;
        aspect = 1.33333f;
    }

    // Use this for initialization
    void Start()
    {
        // Half-width is height times aspect, about 9.79 for 7.34 * 1.33333; clip planes come from
        // the assigned camera field.
        Camera.main.projectionMatrix = Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, camera.nearClipPlane, camera.farClipPlane);

    }
}
