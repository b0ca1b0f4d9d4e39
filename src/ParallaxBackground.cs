/*
 * Gathers the child ParallaxLayer objects and moves each one whenever the ParallaxCamera reports
 * horizontal movement, in the editor as well as in play.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ParallaxBackground : MonoBehaviour
{
    public ParallaxCamera parallaxCamera;
    List<ParallaxLayer> parallaxLayers = new List<ParallaxLayer>();

    void Start()
    {
        if(parallaxCamera == null)
            parallaxCamera = Camera.main.GetComponent<ParallaxCamera>();

        // If no ParallaxCamera is found, no movement reaches the layers.
        if(parallaxCamera != null)
            parallaxCamera.onCameraTranslate += Move;

        SetLayers();      
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the camera from calling Move on a destroyed background.
        if(parallaxCamera != null)
            parallaxCamera.onCameraTranslate -= Move;
    }

    void SetLayers()
    {
        parallaxLayers.Clear();

        for(int i = 0; i < transform.childCount; i++)
        {
            ParallaxLayer layer = transform.GetChild(i).GetComponent<ParallaxLayer>();

            if(layer != null)
            {
                // The number is the child index, so it skips children that have no layer.
                layer.name = "Layer-" + i;
                parallaxLayers.Add(layer);
            }
        }
    }

    void Move(float delta)
    {
        foreach(ParallaxLayer layer in parallaxLayers)
        {
            layer.Move(delta);
        }
    }
}
