/*
 * Holds one inventory item in a UI slot and animates its pickup from the scene into the slot.
 * PushItem copies the item's look into the slot, measures it, locks the slot and starts a
 * two-phase tween that unlocks it at the end. Reset undoes all of this. While the slot is locked,
 * clicks and drags are ignored; an unlocked filled slot toggles its highlight on click and can be
 * dragged, snapping back to its anchor on release. Activation and deactivation call back into the
 * item, so the item reference must still be set when they run.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour, IPointerClickHandler,
    IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform slotContainerTransform;
    public Touchable slotContainerTouchable;
    public Image slotItemImage;
    public RectTransform slotItemTransform;
    public Image slotLight;

    /// <summary>
    /// This is the slot size read from the container in Awake, and GetTargetScale and Reset use it
    /// as the reference size.
    /// </summary>
    private Vector2 initSlotSize;
    private InventoryManager inventory;
    private InventoryItem item;
    private bool isActive;
    private bool isLocked;
    private bool draggable;
    private Tween pickupTween;

    public InventoryItem Item { get { return item; } }
    /// <summary>
    /// A locked slot counts as occupied even when it holds no item.
    /// </summary>
    public bool IsFree { get { return item == null && !isLocked; } }
    public bool IsActive { get { return isActive; } }

    private void Awake()
    {
        slotContainerTransform.gameObject.SetActive(false);
        initSlotSize = slotContainerTransform.sizeDelta;
        slotItemTransform.sizeDelta = initSlotSize;

        inventory = GameObjectSingleton<InventoryManager>.Inst;
    }

    public void PushItem(InventoryItem item)
    {
        // The slot stays locked until the pickup tween completes or Reset runs.
        Lock();
        this.item = item;

        if (item.combinedItem)
        {
            // A combined item is shown by a clone parented under the item transform, with its
            // InventoryItem component disabled; Reset destroys it as the first child.
            GameObject itemGo = Instantiate(item.gameObject);
            InventoryItem itemInstance = itemGo.GetComponent<InventoryItem>();
            itemInstance.enabled = false;
            itemInstance.rect.SetParent(slotItemTransform, false);
            itemInstance.rect.anchoredPosition = Vector2.zero;
            itemGo.SetActive(true);
        }
        else
        {
            slotItemImage.sprite = item.inventorySprite ? item.inventorySprite : item.adapter.image.sprite;
            slotItemImage.color = Color.white;
            slotItemImage.SetNativeSize();
            Vector2 slotItemTransformSize;
            if (item.inventorySprite)
            {
                slotItemTransformSize = slotItemImage.sprite.rect.size;

                // The ratio of the longest sides makes the inventory sprite appear at the scene
                // image's size: a 200x100 scene sprite and a 100x50 inventory sprite give 200 /
                // 100 = 2.
                float scale = GetProportionalScale(item.image.sprite.rect.size, item.inventorySprite.rect.size);
                slotItemTransform.localScale = new Vector3(scale, scale, scale);
            }
            else {
                // Abs keeps the size positive when the item is mirrored by a negative scale.
                slotItemTransformSize = new Vector2(Mathf.Abs(item.rect.sizeDelta.x * item.rect.localScale.x), Mathf.Abs(item.rect.sizeDelta.y * item.rect.localScale.y));
            }
            slotItemTransform.sizeDelta = slotItemTransformSize;
            slotItemImage.enabled = true;
        }

        // keepRotation makes the current angle the end angle of the tween, and fromSceneRotation
        // makes it the start angle; otherwise the item is shown upright.
        if (item.keepRotation)
        {
            item.inventoryRotation = item.transform.eulerAngles.z;
        }
        else if (item.fromSceneRotation)
        {
            item.inventoryStartRotation = item.transform.eulerAngles.z;
        }

        else {
            slotItemTransform.localRotation = Quaternion.identity;
        }
        // Without a set inventoryScale, the item is fitted to the slot by its longer side: a
        // 200x50 item in a 100x100 slot gives 100 / 200 = 0.5.
        float invScale = item.inventoryScale != 0 ? item.inventoryScale : GetTargetScale(slotItemTransform.sizeDelta);
        float maxScale = 2.0f;
        // maxScale is the peak scale in the middle of the pickup. pickupTargetSize sets the peak
        // height directly, so 300 over a height of 150 gives 2. Otherwise the default of 2 is
        // lowered so the peak height stays at 500 or less, so a height of 400 gives 500 / 400 =
        // 1.25.
        if (item.pickupTargetSize > 0)
        {
            maxScale = item.pickupTargetSize / slotItemTransform.sizeDelta.y;
        }
        else
        {
            float maxSizeY = slotItemTransform.sizeDelta.y * maxScale;
            float maxDeviceSize = 500;
            if (maxSizeY > maxDeviceSize)
            {
                maxScale = maxDeviceSize / slotItemTransform.sizeDelta.y;
            }
        }

        var targetWorldPos = new Vector2(-0.5f, 0.3f);
        // Placing the container at the item's world position makes the tween start where the item
        // was.
        slotContainerTransform.position = item.rect.position;
        slotContainerTransform.gameObject.SetActive(true);
        pickupTween = CreatePushTween(maxScale, invScale, targetWorldPos, item.inventoryStartRotation, item.inventoryRotation);
    }

    public Tween CreatePushTween(float maxScale, float invScale, Vector3 targetWorldPos, float startRotation = 0f, float invRotation = 0f)
    {
        Sequence seq = DOTween.Sequence().Join(slotItemTransform.DOScale(maxScale, 0.7f).SetEase(Ease.OutQuad))
                   .Join(slotContainerTransform.DOMove(targetWorldPos, 0.5f).SetEase(Ease.OutSine));
        // The rotation is added only when either angle is nonzero, and ChangeStartValue forces the
        // given start angle in place of the current one.
        if (startRotation != 0 || invRotation != 0)
        {
            seq.Join(slotItemTransform.DOLocalRotate(new Vector3(0, 0, invRotation), 0.5f, RotateMode.FastBeyond360)
                            .SetEase(Ease.OutSine)
                            .ChangeStartValue(new Vector3(0, 0, startRotation), -1f));
        }
        // The interval is appended after the longest joined tween, the 0.7 second scale. The
        // flight back to anchoredPosition zero, the slot's home, therefore starts at 0.8 seconds
        // and lasts 0.5 seconds.
        seq.AppendInterval(0.1f).Append(slotContainerTransform.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.InCubic))
            .Join(slotItemTransform.DOScale(invScale, 0.5f))
            .OnComplete(() =>
            {
                Unlock();
                slotContainerTouchable.touchable = true;
            })
            .SetAutoKill();

        return seq;
    }

    public void Reset()
    {
        // Kill(false) skips OnComplete, so the unlock and the touchable reset it would do are
        // repeated below.
        if (pickupTween != null) pickupTween.Kill(false);
        // Deactivate must run while item is still set, because it calls back into the item.
        Deactivate();
        if (item)
        {
            if (slotItemTransform.childCount > 0)
            {
                Destroy(slotItemTransform.GetChild(0).gameObject);
            }
            item = null;
        }
        slotContainerTransform.gameObject.SetActive(false);
        slotContainerTransform.localPosition = Vector2.zero;
        slotContainerTransform.localScale = Vector3.one;
        slotContainerTransform.sizeDelta = initSlotSize;

        slotItemTransform.localPosition = Vector2.zero;
        slotItemTransform.localScale = Vector3.one;
        slotItemTransform.sizeDelta = initSlotSize;
        slotItemImage.color = Color.clear;
        slotItemImage.sprite = null;
        slotItemImage.enabled = false;
        slotContainerTouchable.touchable = false;
        Unlock();
    }

    private void Lock()
    {
        isLocked = true;
    }
    private void Unlock()
    {
        isLocked = false;
    }

    public void ToggleActive()
    {
        if (!isActive) Activate();
        else Deactivate();

        SFXManager.Inst.PlayButton3Click();
    }

    private void Activate()
    {
        if (isActive) return;
        // The inventory is told to deactivate slots before isActive is set, so a Deactivate call
        // on this slot during that step returns early.
        inventory.DeactivateSlots();
        slotLight.color = Color.white;
        // DOKill stops earlier tweens on each transform, so the position tweens and the endless 1
        // to 1.1 scale pulse don't stack on repeated activation.
        slotItemTransform.DOKill();
        slotItemTransform.localPosition = Vector2.zero;
        slotItemTransform.DOLocalMoveX(-5f, 0.3f);

        slotContainerTransform.DOKill();
        slotContainerTransform.localScale = new Vector3(1, 1, 1);
        slotContainerTransform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.3f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

        isActive = true;
        item.OnInventorySlotActivate();
    }
    public void Deactivate()
    {
        if (!isActive) return;
        slotLight.color = Color.clear;
        slotItemTransform.DOKill();
        slotItemTransform.DOAnchorPos(Vector2.zero, 0.3f);

        slotContainerTransform.DOKill();
        slotContainerTransform.localScale = Vector3.one;
        isActive = false;
        item.OnInventorySlotDeactivate();
    }

    private float GetTargetScale(Vector2 startSize)
    {
        float scale;
        if (startSize.x >= startSize.y)
        {
            scale = initSlotSize.x / startSize.x;
        }
        else
        {
            scale = initSlotSize.y / startSize.y;
        }
        return scale;
    }
    private Vector2 GetTargetSize(Vector2 startSize)
    {
        float scale;
        if (startSize.x >= startSize.y)
        {
            scale = initSlotSize.x / startSize.x;
        }
        else
        {
            scale = initSlotSize.y / startSize.y;
        }
        return startSize * scale;
    }
    private float GetProportionalScale(Vector2 fromSize, Vector2 toSize)
    {
        float fromLongestSide = Mathf.Max(fromSize.x, fromSize.y);
        float toLongestSide = Mathf.Max(toSize.x, toSize.y);
        return fromLongestSide / toLongestSide;
    }

    #region pointer handling

    public void OnPointerClick(PointerEventData eventData)
    {
        // An empty unlocked slot ignores clicks, and so does a locked one during a pickup or a
        // drag.
        if (IsFree) return;
        if (isLocked) return;
        ToggleActive();

        Item.OnInventorySlotClick();
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        if (IsFree || isLocked || !Item.draggable)
        {
            draggable = false;
            // Clearing pointerDrag cancels the drag for this gesture, and the draggable field
            // carries the decision to the later drag callbacks.
            eventData.pointerDrag = null;
            return;
        }
        draggable = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!draggable) return;
        Lock();
        Activate();
        slotContainerTouchable.touchable = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!draggable) return;
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!draggable) return;
        Unlock();
        slotContainerTransform.anchoredPosition = Vector2.zero;
        slotContainerTouchable.touchable = true;
    }

    private void SetDraggedPosition(PointerEventData data)
    {
        Vector3 globalMousePos;
        // Converts the screen point to a world point on the plane of this slot's RectTransform;
        // the container moves only when the conversion succeeds.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(), data.position, data.pressEventCamera, out globalMousePos))
        {
            slotContainerTransform.position = globalMousePos;
        }
    }
    #endregion
}
