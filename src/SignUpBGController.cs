/*
 * Animates a "_val" float between 0 and 1 on every material of the child mesh renderers to play
 * the sign-up background transition. StartTransition sets direction and speed, and Update steps
 * the value each frame until it reaches either end.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignUpBGController : MonoBehaviour {
    private bool direction = false;
    private bool transition = false;
    private float speed;

    private float currentVal;

    private List<Material> materials = new List<Material>();

    public void Start() {
        foreach (MeshRenderer mr in this.gameObject.GetComponentsInChildren<MeshRenderer>()) {
            // sharedMaterials are the material assets themselves, so "_val" changes reach every
            // renderer using them.
            materials.AddRange(mr.sharedMaterials);
        }

        foreach (Material material in materials) {
            material.SetFloat("_val", 0);
        }
    }

    public void StartTransition(bool _direction, float duration) {
        transition = true;
        direction = _direction;
        if (direction) {
            // Forward runs from 0 to 1 at 1 / duration per second; duration 2 gives 0.5 per
            // second, about 60 frames at 30 fps.
            speed = 1.0f / duration;
            currentVal = 0;
        } else {
            speed = -1.0f / duration;
            currentVal = 1;
        }

        foreach (Material material in materials) {
            material.SetFloat("_val", currentVal);
        }
    }

    public void Update() {
        if (!transition) return;
        float step = Time.deltaTime * speed;
        // Clamping makes the end values exact, so the equality check below can stop the
        // transition.
        currentVal = Mathf.Clamp01(currentVal + step);

        foreach (Material material in materials) {
            material.SetFloat("_val", currentVal);
        }

        if (currentVal == 0 || currentVal == 1) {
            transition = false;
        }
    }
}
