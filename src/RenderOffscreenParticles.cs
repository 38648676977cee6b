/*
 * Renders particles into a downsampled texture and composites it as a full-view plane. After each
 * render of this camera, a non-empty OffscreenParticle list lazily builds three things. The first
 * is a temporary render texture. The second is a child camera that copies this camera but draws
 * only the Particle layer into that texture. The third is a perspective camera, copied from the
 * GUI camera and drawing only the RenderTexture layer, that holds a plane showing the texture. An
 * empty list starts a coroutine that tears these down. isParticleRendering makes setup and
 * teardown run once per change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RenderOffscreenParticles : MonoBehaviour
{

    /// <summary>
    /// Divides the camera's pixel size; for example, 1920x1080 with a factor of 2 gives a 960x540
    /// texture.
    /// </summary>
    public int downsampleFactor = 2;

    private GameObject particleCamera;
    private Camera renderCamera;
    private GameObject particlePlane;
    private RenderTexture particleTexture;

    private int particlePlaneOriginalSize = 10;
    private float particlePlaneDistance = 5.4f;
    private Vector3 particleEulerAngles = new Vector3(-90, 180, 0);

    private bool isParticleRendering;

    public static List<OffscreenParticle> offscreenParticles = new List<OffscreenParticle>();
	

    public void Awake()
    {
        // Clears the shared list, so registrations left from an earlier scene are dropped.
        offscreenParticles.Clear();
    }

    public void OnPostRender()
    {
        if (offscreenParticles.Count != 0) {
            StartRenderOffscreenParticles();
        }
        else {
            StartCoroutine(StopRenderOffscreenParticles());
        }
    }

    public void StartRenderOffscreenParticles()
    {
        if (isParticleRendering) return;

        if (!particleTexture) {
            particleTexture = RenderTexture.GetTemporary(
                (int)camera.pixelWidth / downsampleFactor,
                (int)camera.pixelHeight / downsampleFactor,
                0, RenderTextureFormat.ARGB32);
        }

        // The shader is taken from the first registered particle only. The objects below are built
        // once, so later particles reuse it.
        var po = offscreenParticles[0];
        var shader = po.GetShader();

        if (!particleCamera) {
            particleCamera = new GameObject("ParticleCamera", typeof(Camera));
            var cam = particleCamera.camera;
            cam.CopyFrom(camera);
            cam.clearFlags = CameraClearFlags.Color;
            cam.targetTexture = particleTexture;
            cam.cullingMask = 1 << LayerMask.NameToLayer("Particle");
            particleCamera.transform.parent = transform;

            // A white background leaves a multiply blend unchanged, while other shaders get a
            // transparent background.
            if (shader.name == "Offscreen/Multiply") {
                cam.backgroundColor = Color.white;
            }
            else {
                cam.backgroundColor = Color.clear;
            }
        }
        if (!renderCamera) {
            var guiCamera = DuelManager.duelScene.guiCamera;

            var go = new GameObject("RenderCamera", typeof(Camera));
            renderCamera = go.camera;
            renderCamera.CopyFrom(guiCamera);
            renderCamera.orthographic = false;
            renderCamera.fieldOfView = 60;
            renderCamera.cullingMask = 1 << LayerMask.NameToLayer("RenderTexture");
            // One depth below the GUI camera, so the composited plane is drawn beneath the GUI.
            renderCamera.depth = guiCamera.depth - 1;
            var leftBottomZero = GameObject.FindGameObjectWithTag("LeftBottomZero");
            renderCamera.transform.parent = leftBottomZero.transform;
            renderCamera.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (!particlePlane) {
            particlePlane = GameObject.CreatePrimitive(PrimitiveType.Plane);
            // The collider is removed, so raycasts cannot hit the overlay plane.
            Destroy(particlePlane.collider);
            particlePlane.transform.parent = renderCamera.transform;
            particlePlane.layer = LayerMask.NameToLayer("RenderTexture");
            particlePlane.transform.localPosition = new Vector3(0, 0, particlePlaneDistance);
            particlePlane.transform.localEulerAngles = particleEulerAngles;

            // The top-right screen corner at the plane's distance, taken into plane space, gives
            // the half-extents. Scaling by -2 over the primitive's 10-unit size sizes the plane to
            // the camera's view.
            var screenPoint = renderCamera.ScreenToWorldPoint(new Vector3(renderCamera.pixelWidth, renderCamera.pixelHeight, particlePlaneDistance));
            var localScreenPoint = particlePlane.transform.InverseTransformPoint(screenPoint);
            particlePlane.transform.localScale = localScreenPoint * (-2f / particlePlaneOriginalSize);
            particlePlane.renderer.material = new Material(shader);
            particlePlane.renderer.material.mainTexture = particleTexture;
        }

        isParticleRendering = true;
    }

    public IEnumerator StopRenderOffscreenParticles()
    {
        // Starts every frame while the list is empty, but does nothing unless a render setup
        // exists.
        if (!isParticleRendering) yield break;

        if (particleCamera) {
            Destroy(particleCamera);
            particleCamera = null;
        }
        
        if (particleTexture) {
            // Returns the texture taken with GetTemporary.
            RenderTexture.ReleaseTemporary(particleTexture);
            particleTexture = null;
        }

        if (renderCamera) {
            Destroy(particlePlane.renderer.material);
            // Waits a frame after destroying the material before removing the camera, which also
            // removes the plane parented to it.
            yield return 0;
            Destroy(renderCamera.gameObject);
            particlePlane = null;
            renderCamera = null;
        }

        isParticleRendering = false;
    }

}
