/*
 * Makes a tile that cycles through a sprite list on each tap. It notifies Puzzle028 only when the
 * tile reaches its correct sprite.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Cell028 : Element , IPointerDownHandler
{
    public Sprite[] sprites;
    public int trueSpriteIndex;
    public int spriteIndex;

    int spritesCount;

    public CallbackAction OnSpriteChanged;

    void Awake()
    {
        spritesCount = sprites.Length;
        // spriteIndex must be a valid index into sprites before Awake runs.
        image.sprite = sprites[spriteIndex];
    }

    void ChangeSprite()
    {
        spriteIndex++;
        // The index wraps around. With 3 sprites, index 2 moves on to 0.
        if (spriteIndex == spritesCount)
        {
            spriteIndex = 0;
        }
        image.sprite = sprites[spriteIndex];
        if (spriteIndex == trueSpriteIndex)
        {
            OnSpriteChanged();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ChangeSprite();
        SFXManager.Inst.PlayGameSimpleHit();
    }
}
