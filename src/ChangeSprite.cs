/*
 * Cycles an Image through a list of sprites, each with a position offset from the image's anchored
 * position captured in Awake. Next and Prev wrap around the list, and every change sets the
 * sprite, resizes the image to the sprite's native size and moves it to the stored position plus
 * the entry's offset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ChangeSprite : MonoBehaviour
{
    [System.Serializable]
    public class Entry
    {
        public Sprite sprite;
        public Vector2 offset;
    }

    public List<Entry> sprites;
    Image image;
    Vector2 pos;
    int spriteIndex;
    bool prevTransparency;
    Color backupColor;

    public int SpriteIndex
    {
        get { return spriteIndex; }
    }

    void Awake()
    {
        image = GetComponent<Image>();
        pos = image.rectTransform.anchoredPosition;
        backupColor = image.color;

        if (image.sprite)
        {
            // A sprite not in the list counts as index 0 without being applied; only a match
            // beyond the first entry is applied here, so that its offset takes effect.
            spriteIndex = IndexOf(image.sprite);
            if (spriteIndex == -1)
            {
                spriteIndex = 0;
            }

            if (spriteIndex > 0)
            {
                UpdateSprite();
            }
        }
    }

    int IndexOf(Sprite sprite)
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            if (sprites[i].sprite == sprite)
            {
                return i;
            }
        }
        return -1;
    }

    public void SetSpriteIndex(int index)
    {
        spriteIndex = index;
        UpdateSprite();
    }

    public void Next()
    {
        spriteIndex++;
        if (spriteIndex > sprites.Count - 1)
        {
            spriteIndex = 0;
        }
        UpdateSprite();
    }

    public void Prev()
    {
        spriteIndex--;
        if (spriteIndex < 0)
        {
            spriteIndex = sprites.Count - 1;
        }
        UpdateSprite();
    }

    void UpdateSprite()
    {
        var entry = sprites[spriteIndex];
        image.sprite = entry.sprite;

        // A null sprite hides the image with a clear colour; the colour from Awake is restored the
        // next time a real sprite is shown.
        if (image.sprite == null)
        {
            image.color = Color.clear;
            prevTransparency = true;
        }
        else if (prevTransparency)
        {
            image.color = backupColor;
        }

        image.SetNativeSize();

        var offset = entry.offset;
        // An axis mirrored by a scale of exactly -1 flips its offset: offset (10, 0) at scale x -1
        // ends at the stored position plus (-10, 0).
        if (image.rectTransform.localScale.x == -1)
        {
            offset.x *= -1;
        }
        if (image.rectTransform.localScale.y == -1)
        {
            offset.y *= -1;
        }
        image.rectTransform.anchoredPosition = pos + offset;
    }
}
