/*
 * Each test launches the game, starts level 1 from the menu, and builds inventory items,
 * listeners, markers and hints under the level inside the build callback. It then taps and drags
 * through the game's own input and checks the inventory slots, markers and hints. StartLevel sets
 * the static level field that Make, Item, Listener and Marker parent to, so objects can only be
 * built inside its callback. Slots are found again by scene path on each lookup. Hints writes the
 * controller's private hint list by reflection, inside the same build.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Inventory (job 19) and hints (job 20) in level 1 of the player's game scene; items, targets and hints built as a level prefab holds them.</summary>
public class InventoryAndHintTests
{
    /// <summary>
    /// Buttons, listeners and hint triggers built here are reached in taps and drags by adding
    /// their names to this path, because they are built directly under the level.
    /// </summary>
    const string LevelPath = "CanvasGUI/GameScene/PanelLevels/Objects/Level_001/Stage_01/Level_001";
    /// <summary>
    /// Shared by every helper and reassigned by StartLevel in each test, so it must run before
    /// anything is made.
    /// </summary>
    static Transform level;

    /// <summary>Launches the game and starts level 1 from the main menu; builds the level's objects under it.</summary>
    static void StartLevel(System.Action build)
    {
        // Launch, then a successful tap on New Game, must come before the lookup, because the
        // level object only exists once the game scene has loaded level 1.
        Play.Launch();
        Assert.True(Play.Do("tap CanvasGUI/MenuPanel/MainMenuScene/NewGameButton"));
        level = GameObject.Find(LevelPath).transform;
        // The build runs after the level is found, so Make can parent to it; one frame then passes
        // before the test acts.
        Host.Build(build);
        Host.Frame();
    }

    /// <summary>PuzzleKit.Make under the level, 100 x 80 with a sprite of its own name.</summary>
    static T Make<T>(string name, Vector2 pos, Transform parent = null) where T : Element =>
        PuzzleKit.Make<T>(name, parent ?? level, pos, t =>
        {
            // A fixed 100 x 80 hit area at pos. In the first test, items 100 apart at y = 200
            // therefore sit edge to edge, and each tap lands on a single item.
            t.rect.sizeDelta = new Vector2(100, 80);
            // Each item gets its own Sprite instance, so a reference check can tell that a slot
            // shows that item's sprite.
            t.GetComponent<Image>().sprite = new Sprite { name = name };
        });

    static InventoryItem Item(string name, Vector2 pos) => Make<InventoryItem>(name, pos);

    /// <summary>
    /// The targets go into targetEntityArray; with none given, the list is empty, and a listener
    /// can use targetEntity instead, as the door does.
    /// </summary>
    static T Listener<T>(string name, Vector2 pos, params Entity[] targets) where T : EntityListener
    {
        var listener = Make<T>(name, pos);
        listener.targetEntityArray = new List<Entity>(targets);
        return listener;
    }

    /// <summary>An inactive marker that the event activates, as a level wires an action's result.</summary>
    static GameObject Marker(UnityEvent e, string name) => PuzzleKit.Opens(e, level, name);

    /// <summary>
    /// n runs from 1 to 6; Slots returns those six slots in order, so it lines up with the items in
    /// pickup order.
    /// </summary>
    static InventorySlot Slot(int n) => Play.Find<InventorySlot>("CanvasGUI/GameScene/GUIPanel/Inventory/Slot" + n);
    static InventorySlot[] Slots => Enumerable.Range(1, 6).Select(Slot).ToArray();

    /// <summary>Taps an item and waits out its flight into the slot.</summary>
    static void PickUp(InventoryItem item)
    {
        // The tap must hit the item. The 1.5 s wait lets the flight end, so the next pickup finds
        // this slot filled and its container at rest.
        Assert.True(EventSystem.Tap(item.gameObject));
        Host.Wait(1.5f);
    }

    [Fact]
    public void PickedUpItemsFlyIntoTheFirstFreeSlotUntilTheInventoryIsFull()
    {
        // Seven items for six slots; item i stands at x = -300 + 100 i, from -300 to 300.
        InventoryItem[] items = null;
        StartLevel(() => items = Enumerable.Range(0, 7).Select(i => Item("Item" + i, new Vector2(-300 + 100 * i, 200))).ToArray());

        // One frame after the tap, the item has left the level and slot 1's container is showing,
        // carrying the same sprite.
        Assert.True(EventSystem.Tap(items[0].gameObject));
        Host.Frame();
        var container = Slot(1).slotContainerTransform;
        Assert.True(container.gameObject.activeSelf);
        Assert.False(items[0].gameObject.activeSelf);
        Assert.Same(items[0].image.sprite, Slot(1).slotItemImage.sprite);
        // A tap on the slot while the item is still flying is taken, but it does not select the
        // slot.
        Assert.True(EventSystem.Tap(Slot(1).gameObject));
        Assert.False(Slot(1).IsActive);
        // After the flight the container rests at the slot's zero position and takes touches
        // again.
        Host.Wait(1.5f);
        Assert.Equal(Vector2.zero, container.anchoredPosition);
        Assert.True(Slot(1).slotContainerTouchable.touchable);

        // Items 1 to 5 fill slots 2 to 6 in turn, so slot n holds item n - 1.
        foreach (var item in items.Skip(1)) PickUp(item);
        Assert.Equal(items.Take(6), Slots.Select(s => s.Item));
        // With no slot free, the seventh item stays in the level and is still marked for pickup.
        Assert.True(items[6].gameObject.activeSelf);
        Assert.True(items[6].pickup);
    }

    [Fact]
    public void SelectedItemIsUsedOnItsTargetOnly()
    {
        InventoryItem key = null, hammer = null;
        EntityListener door = null, box = null, nail = null;
        GameObject opened = null, wrong = null, hit = null;
        // The door accepts only the key through targetEntity. The box and the nail accept only the
        // hammer. The nail keeps the hammer in its slot and also calls LevelEvents to deselect the
        // active slot.
        StartLevel(() =>
        {
            key = Item("Key", new Vector2(-200, 200));
            hammer = Item("Hammer", new Vector2(0, 200));
            door = Listener<EntityListener>("Door", new Vector2(-200, -200));
            door.targetEntity = key;
            opened = Marker(door.onAction, "Opened");
            box = Listener<EntityListener>("Box", new Vector2(0, -200), hammer);
            wrong = Marker(box.onAction, "BoxOpened");
            nail = Listener<EntityListener>("Nail", new Vector2(200, -200), hammer);
            nail.removeInventoryItem = false;
            hit = Marker(nail.onAction, "Hit");
            nail.onAction.AddPersistentListener(level.gameObject.AddComponent<LevelEvents>(), "InventoryDeactivateActiveSlot");
        });
        // The key goes to slot 1 and the hammer to slot 2, in this pickup order.
        PickUp(key);
        PickUp(hammer);

        // Tapping a slot selects it (its light on), tapping another moves the selection.
        Assert.True(Play.Do("tap CanvasGUI/GameScene/GUIPanel/Inventory/Slot1"));
        // A selected slot shows its light in white.
        Assert.True(Slot(1).IsActive);
        Assert.Equal(Color.white, Slot(1).slotLight.color);
        Assert.True(Play.Do("tap CanvasGUI/GameScene/GUIPanel/Inventory/Slot2"));
        Assert.False(Slot(1).IsActive);
        Assert.True(Slot(2).IsActive);

        // The selected hammer used by a tap on the nail: kept, deselected by LevelEvents.
        Assert.True(Play.Do("tap " + LevelPath + "/Nail"));
        // The nail's action fires, but the hammer stays because removeInventoryItem is false. The
        // slot loses its selection only through the LevelEvents call wired above.
        Assert.True(hit.activeSelf);
        Assert.Same(hammer, Slot(2).Item);
        Assert.False(Slot(2).IsActive);

        // The key dragged onto the box (not its target) does nothing; onto the door it opens it and goes.
        Assert.True(Play.Do("drag CanvasGUI/GameScene/GUIPanel/Inventory/Slot1 " + LevelPath + "/Box"));
        // The key is not among the box's targets. The box's action does not fire, and the key
        // returns to slot 1 with its container back at zero.
        Assert.False(wrong.activeSelf);
        Assert.Same(key, Slot(1).Item);
        Assert.Equal(Vector2.zero, Slot(1).slotContainerTransform.anchoredPosition);
        Assert.True(Play.Do("drag CanvasGUI/GameScene/GUIPanel/Inventory/Slot1 " + LevelPath + "/Door"));
        // On its target, the key fires the door's action. The slot is freed and its container
        // hidden.
        Assert.True(opened.activeSelf);
        Assert.True(Slot(1).IsFree);
        Assert.False(Slot(1).slotContainerTransform.gameObject.activeSelf);
    }

    [Fact]
    public void MultipleEntityListenerTakesEachTargetInTurn()
    {
        InventoryItem fuse1 = null, fuse2 = null;
        MultipleEntityListener box = null;
        GameObject first = null, second = null, done = null;
        StartLevel(() =>
        {
            fuse1 = Item("Fuse1", new Vector2(-200, 200));
            fuse2 = Item("Fuse2", new Vector2(0, 200));
            // fuse1 and fuse2 are the targets in that order, with actions[0] and actions[1] wired
            // to separate markers; AfterLastAction has a marker of its own.
            box = Listener<MultipleEntityListener>("FuseBox", new Vector2(0, -200), fuse1, fuse2);
            box.actions = new[] { new UnityEvent(), new UnityEvent() };
            box.AfterLastAction = new UnityEvent();
            first = Marker(box.actions[0], "Fuse1In");
            second = Marker(box.actions[1], "Fuse2In");
            done = Marker(box.AfterLastAction, "Lights");
        });
        PickUp(fuse1);
        PickUp(fuse2);

        // Fuse 2 goes in first by drag. Only actions[1] fires, so an action follows the fuse used
        // and not the drop count. The box stays touchable while a target is still missing.
        Assert.True(Play.Do("drag CanvasGUI/GameScene/GUIPanel/Inventory/Slot2 " + LevelPath + "/FuseBox"));
        Assert.True(second.activeSelf);
        Assert.False(first.activeSelf || done.activeSelf);
        Assert.True(Slot(2).IsFree);
        Assert.True(box.touchable);

        // Fuse 1 goes in by selecting its slot and tapping the box. actions[0] fires and then
        // AfterLastAction, because both fuses are now in, and the box stops taking touches.
        Assert.True(Play.Do("tap CanvasGUI/GameScene/GUIPanel/Inventory/Slot1"));
        Assert.True(Play.Do("tap " + LevelPath + "/FuseBox"));
        Assert.True(first.activeSelf && done.activeSelf);
        Assert.True(Slot(1).IsFree);
        Assert.False(box.touchable);
    }

    [Fact]
    public void CombinedItemIsPickedUpOnceEveryPieceIsHeld()
    {
        InventoryItem half1 = null, half2 = null, map = null;
        StartLevel(() =>
        {
            half1 = Item("MapHalf1", new Vector2(-200, 200));
            half2 = Item("MapHalf2", new Vector2(200, 200));
            // The map shares its adapter with the checker and starts inactive. The checker is
            // called on each half's pickup and holds both halves.
            map = Item("Map", new Vector2(0, 0));
            map.combinedItem = true;
            var combine = map.gameObject.AddComponent<CheckCombinedInventoryItem>();
            combine.adapter = map.adapter;
            combine.subItems = new[] { half1, half2 };
            half1.onPickup.AddPersistentListener(combine, "OnPickupSubItem");
            half2.onPickup.AddPersistentListener(combine, "OnPickupSubItem");
            map.gameObject.SetActive(false);
        });

        // With one half held, it keeps its slot and the map stays out of the inventory.
        PickUp(half1);
        Assert.Same(half1, Slot(1).Item);
        Assert.True(Slot(2).IsFree);

        PickUp(half2);
        // Once both halves are held, the map takes slot 1 alone and slots 2 and 3 stay free. The
        // map is placed where the last half was.
        Assert.Same(map, Slot(1).Item);
        Assert.True(Slot(2).IsFree && Slot(3).IsFree);
        Assert.Equal(half2.pos, map.pos);
        // The slot shows one item copy, and that copy's InventoryItem component is disabled.
        Assert.Equal(1, Slot(1).slotItemTransform.childCount);
        Assert.False(Slot(1).slotItemTransform.GetChild(0).GetComponent<InventoryItem>().enabled);
    }

    /// <summary>The level's hint controller with its hints (serialized list), each hint's image as a child and its controller assigned, as the scene holds them.</summary>
    static Hint[] Hints(HintController controller, params Hint.Type[] types)
    {
        var hints = types.Select(type =>
        {
            // Each hint sits at (100, 100) under the controller, with target (400, 100) and an
            // image child named HintImage.
            var hint = Make<Hint>("Hint" + type, new Vector2(100, 100), controller.transform);
            hint.type = type;
            hint.targetPos = new Vector2(400, 100);
            hint.hintImage = GameSetup.Add<Image>("HintImage", hint.transform);
            hint.hintController = controller;
            return hint;
        }).ToArray();
        // The controller's hints field is private, so the list is set by reflection, inside the
        // build and so before the objects' Awake.
        typeof(HintController).GetField("hints", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(controller, hints.ToList());
        return hints;
    }

    static string Pose(Hint hint)
    {
        // One string holds the hint's position and its image's position, z angle (to one decimal)
        // and scale, so a change in any of them changes it.
        var t = hint.hintImage.transform;
        return $"{hint.transform.localPosition} {t.localPosition} {t.localRotation.eulerAngles.z:F1} {t.localScale}";
    }

    [Fact]
    public void EveryKindOfHintPlaysUntilTheLevelHidesIt()
    {
        Hint[] hints = null;
        StartLevel(() =>
        {
            // Hints of all six types start on their own. The Solve button calls HideCurrentHint
            // once.
            var controller = GameSetup.Add<HintController>("Hints", level);
            hints = Hints(controller, Hint.Type.Point, Hint.Type.Erase, Hint.Type.Shacke, Hint.Type.Swipe, Hint.Type.DeviceRotate, Hint.Type.Tip);
            foreach (var hint in hints) hint.playOnStart = true;
            GameSetup.Button("Solve", level, controller, "HideCurrentHint");
        });
        // Poses taken at 0.4 s and again at 0.55 s must differ for every hint, which shows that
        // each type is still animating.
        Host.Wait(0.4f);
        var poses = hints.Select(Pose).ToArray();
        Host.Wait(0.15f);
        for (int i = 0; i < hints.Length; i++)
        {
            Assert.True(hints[i].isPlaying && hints[i].gameObject.activeSelf, hints[i].name);
            Assert.NotEqual(poses[i], Pose(hints[i]));
        }
        // Index 0 is the Point hint, whose image is fully opaque while it plays.
        Assert.Equal(1f, hints[0].hintImage.color.a);
        // Index 3 is the Swipe hint. Its x has left the start at 100 and has not passed the target
        // at 400.
        Assert.InRange(hints[3].transform.localPosition.x, 101f, 400f);

        // A single HideCurrentHint call stops all six hints and deactivates them.
        Assert.True(Play.Do("tap " + LevelPath + "/Solve"));
        Assert.All(hints, h => Assert.False(h.isPlaying || h.gameObject.activeSelf, h.name));
    }

    [Fact]
    public void HintControllerHidesThePlayingHintAndDisablesThemAll()
    {
        Hint[] hints = null;
        StartLevel(() =>
        {
            var controller = GameSetup.Add<HintController>("Hints", level);
            hints = Hints(controller, Hint.Type.Point, Hint.Type.Tip);
            // The Tip hint waits 1 s before it shows. Each button calls PlaySingle on one hint;
            // NoHints calls DisableAllHints.
            hints[1].delay = 1f;
            GameSetup.Button("Hint1", level, hints[0], "PlaySingle");
            GameSetup.Button("Hint2", level, hints[1], "PlaySingle");
            GameSetup.Button("NoHints", level, controller, "DisableAllHints");
        });
        Assert.True(Play.Do("tap " + LevelPath + "/Hint1"));
        Assert.True(hints[0].isPlaying && hints[0].gameObject.activeSelf);

        // A single hint hides the one playing; with its delay it shows only once the delay is over.
        Assert.True(EventSystem.Tap(GameObject.Find(LevelPath + "/Hint2")));
        // 0.6 s after hint 2 is asked for, hint 1 is hidden. Hint 2 already counts as playing, but
        // its object stays inactive until its 1 s delay is over, as the second 0.6 s wait shows.
        Host.Wait(0.6f);
        Assert.False(hints[0].isPlaying || hints[0].gameObject.activeSelf);
        Assert.True(hints[1].isPlaying);
        Assert.False(hints[1].gameObject.activeSelf);
        Host.Wait(0.6f);
        Assert.True(hints[1].gameObject.activeSelf);

        // After DisableAllHints, the playing hint stops. A later PlaySingle on hint 1 no longer
        // starts it.
        Assert.True(Play.Do("tap " + LevelPath + "/NoHints"));
        Assert.False(hints[1].isPlaying || hints[1].gameObject.activeSelf);
        Assert.True(Play.Do("tap " + LevelPath + "/Hint1"));
        Assert.False(hints[0].isPlaying || hints[0].gameObject.activeSelf);
    }
}
