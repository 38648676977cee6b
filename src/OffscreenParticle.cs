/*
 * Registers itself in RenderOffscreenParticles.offscreenParticles for as long as it exists.
 * GetShader moves the object to the Particle layer and returns its material's shader, warning when
 * the shader name does not start with Offscreen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OffscreenParticle : MonoBehaviour
{

    public void Start()
    {
        RenderOffscreenParticles.offscreenParticles.Add(this);
    }

    public Shader GetShader()
    {
        gameObject.layer = LayerMask.NameToLayer("Particle");

        Shader shader = gameObject.renderer.material.shader;

        string[] shaderNames = shader.name.Split(new char[] { '/' });

        // Only the first path segment is checked, so any name of the form Offscreen/... passes.
        if (shaderNames[0] != "Offscreen")
        {
            HNDebug.LogWarning("Please use Offscreen Shader");
        }

        return shader;
    }

    public void OnDestroy()
    {
        RenderOffscreenParticles.offscreenParticles.Remove(this);
    }
}
