/*
 * Assigns one material to a set of UI images: either the serialized mainImages list or every Image
 * under a given parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageMaterialHack : MonoBehaviour
{
    public Material targetMaterial;

    [Tooltip("Update from 'BuildActions' menu before Release build")]
    public List<Image> mainImages;

    public void UpdateMainImages()
    {
        UpdateMaterial(mainImages);
    }

    public void UpdateImagesInParent(GameObject parentObject)
    {
        // Passing true includes inactive children and the parent's own Image.
        var images = parentObject.transform.GetComponentsInChildren<Image>(true);
        UpdateMaterial(images);
    }

    public void UpdateMaterial(IEnumerable images)
    {
        // Each element is cast to Image. Unity's null check also catches destroyed images, which
        // are skipped with a warning.
        foreach (Image image in images)
        {
            if (image == null)
            {
                Log.warning("[ImageMaterialHack] image == null");
                continue;
            }

            image.material = targetMaterial;
        }
    }
}
