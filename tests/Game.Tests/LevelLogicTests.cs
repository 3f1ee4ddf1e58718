/*
 * Each test builds a small level on a bare canvas with Level, or inside the running game's level 1
 * with GameLevel. It then works the components as a level does, through Press, which makes a
 * button wired like an inspector call and taps it. Count hooks a Value's NextInt onto an event, so
 * its Int reads as a call count. Holds builds a fresh Condition, checks it once and reports which
 * of its two actions fired. Timed behaviour is checked with waits just short of and just past each
 * delay or duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using R = Condition.Requirement;
using K = Condition.Requirement.Type;
using C = Condition.Requirement.Condition;

/// <summary>Level mechanics (conditions, values, events, sprites, sounds, tweens, puzzle panels, debug tools) built as a level prefab holds them and driven by the level's buttons.</summary>
public class LevelLogicTests
{
    /// <summary>
    /// Set by Level, GameLevel or the debug test; Make, Press, Count and Holds all put their
    /// objects under it.
    /// </summary>
    static Transform level;

    /// <summary>Fresh engine; the level's objects built under a canvas (Awake after the build).</summary>
    static void Level(Action build) => PuzzleKit.Level(canvas => { level = canvas; build(); });

    /// <summary>Launches the game, starts level 1 from the main menu and builds the objects under it.</summary>
    static void GameLevel(Action build)
    {
        Play.Launch();
        Assert.True(Play.Do("tap CanvasGUI/MenuPanel/MainMenuScene/NewGameButton"));
        // The level container itself, one step above its stage.
        level = GameObject.Find("CanvasGUI/GameScene/PanelLevels/Objects/Level_001").transform;
        Host.Build(build);
        Host.Frame();
    }

    /// <summary>PuzzleKit.Make under the level, with the given components too.</summary>
    static T Make<T>(string name, Vector2 pos = default, Transform parent = null, params Type[] types) where T : Component =>
        PuzzleKit.Make<T>(name, parent ?? level, pos, t => { foreach (var type in types) t.gameObject.AddComponent(type); });

    /// <summary>A button on the level wired to target.method(arg) as the inspector wires it; the player taps it.</summary>
    static void Press(Object target, string method, object arg = null) =>
        Assert.True(EventSystem.Tap(GameSetup.Button(method, level, target, method, arg)));

    /// <summary>A Value that counts the event's calls (NextInt), as a level keeps its state.</summary>
    static Value Count(UnityEventBase e)
    {
        var v = GameSetup.Add<Value>("Count", level);
        // Wired as a persistent listener, so it runs through the same path as calls set in a
        // level's inspector.
        e.AddPersistentListener(v, "NextInt");
        return v;
    }

    /// <summary>A condition built on the level with these requirements (its own rect the default target), checked by the player: true when its true action fired, false when its false action did.</summary>
    static bool Holds(params R[] requirements)
    {
        Condition c = null;
        // The requirements are set inside the build, so the condition already has them when the
        // engine first runs it.
        Host.Build(() => { c = Make<Condition>("Condition"); c.requirements = requirements.ToList(); });
        // onTrueAction is given a fresh event; onFalseAction is used as the condition already
        // holds it.
        var (yes, no) = (Count(c.onTrueAction = new UnityEvent()), Count(c.onFalseAction));
        Press(c, "CheckCondition");
        // Exactly one of the two actions must fire per check; the result is true when it was the
        // true action.
        Assert.Equal(1, yes.Int + no.Int);
        return yes.Int == 1;
    }

    /// <summary>
    /// The operator joins this requirement to the result of the ones before it; And is the default.
    /// </summary>
    static R Active(GameObject go, R.Operator op = R.Operator.And) => new R { type = K.ObjectActive, target = go.transform, @operator = op };

    [Fact]
    public void ElementMovesFadesTouchesSoundsAndTweensAsTheLevelCallsIt()
    {
        Element box = null;
        Level(() =>
        {
            // The clip is one second long (44100 samples at 44100 Hz). The Up tween moves to (0,
            // 100) over 0.5 s and is not active until called.
            box = Make<Element>("Box", default, null, typeof(AudioSource), typeof(DOTweenAnimation));
            box.audio.playOnAwake = false;
            box.audio.clip = AudioClip.Create("Knock", 44100, 1, 44100, false);
            var up = box.GetComponent<DOTweenAnimation>();
            (up.id, up.animationType, up.endValueV3, up.duration, up.isActive) = ("Up", DOTweenAnimationType.LocalMove, new Vector3(0, 100, 0), 0.5f, false);
        });

        // The position comes in as one "x,y" string, as an inspector argument passes it.
        Press(box, "SetPosition", "120,-40");
        Assert.Equal(new Vector2(120, -40), box.pos);

        // Hide(0.5) fades out: halfway through the box is still active and partly transparent, and
        // after 0.55 s it is inactive.
        Press(box, "Hide", 0.5f);
        Host.Wait(0.25f);
        Assert.True(box.gameObject.activeSelf);
        Assert.InRange(box.image.color.a, 0.1f, 0.9f);
        Host.Wait(0.3f);
        Assert.False(box.gameObject.activeSelf);
        // ShowDelayed(1) keeps the box inactive until the second is over. It then fades in, and
        // after another 0.5 s it is fully opaque.
        Press(box, "ShowDelayed", 1f);
        Host.Wait(0.96f);
        Assert.False(box.gameObject.activeSelf);
        Host.Wait(0.1f);
        Assert.True(box.gameObject.activeSelf);
        Assert.InRange(box.image.color.a, 0f, 0.5f);
        Host.Wait(0.5f);
        Assert.Equal(1f, box.image.color.a);

        Press(box, "DisableTouch");
        Assert.False(EventSystem.Tap(box.gameObject));
        Press(box, "EnableTouch");
        Assert.True(EventSystem.Tap(box.gameObject));

        Press(box, "PlayAudio");
        Assert.True(box.audio.isPlaying);

        // DORestart finds the tween by its id. It is playing at 0.25 s and done at 0.55 s, leaving
        // the box at (0, 100).
        Press(box, "DORestart", "Up");
        Host.Wait(0.25f);
        Assert.True(box.isCustomTweensPlaying());
        Host.Wait(0.3f);
        Assert.False(box.isCustomTweensPlaying());
        Assert.Equal(new Vector2(0, 100), box.pos);
    }

    [Fact]
    public void ConditionReadsObjectsScriptsTouchAndValues()
    {
        GameObject door = null;
        Touchable lid = null;
        Value state = null;
        PuzzleCap cap = null;
        Level(() =>
        {
            door = GameSetup.Node("Door", level);
            lid = Make<Touchable>("Lid");
            state = GameSetup.Add<Value>("State", level);
            cap = Make<PuzzleCap>("Cap");
        });

        // With no target, the condition's own rect is checked, and it is active.
        Assert.True(Holds(new R { type = K.ObjectActive }));
        Assert.True(Holds(new R { type = K.ScriptEnabled, target = lid }));
        lid.enabled = false;
        // C.False inverts the check: a disabled script now holds.
        Assert.True(Holds(new R { type = K.ScriptEnabled, target = lid, condition = C.False }));
        lid.enabled = true;
        // A Condition requirement reads another condition, and the PuzzleCap here holds.
        Assert.True(Holds(new R { type = K.Condition, target = cap }));
        Assert.True(Holds(new R { type = K.Touchable, target = lid }));
        Press(lid, "DisableTouch");
        Assert.True(Holds(new R { type = K.Touchable, target = lid, condition = C.False }));

        // A new Value's bool starts false.
        Assert.False(Holds(new R { type = K.ValueBool, target = state }));
        Press(state, "SetBool", true);
        Assert.True(Holds(new R { type = K.ValueBool, target = state }));
        Press(state, "SetInt", 3);
        Assert.True(Holds(new R { type = K.ValueInt, target = state, intValue = 3 }));
        // With Int at 3, Greater than 2 holds and Less than 3 does not; C.False with 4 holds
        // because 3 is not 4.
        Assert.True(Holds(new R { type = K.ValueInt, target = state, intValue = 2, condition = C.Greater }));
        Assert.False(Holds(new R { type = K.ValueInt, target = state, intValue = 3, condition = C.Less }));
        Assert.True(Holds(new R { type = K.ValueInt, target = state, intValue = 4, condition = C.False }));

        // The value holds the door: it is compared, and it becomes the target of a targetFromValue requirement.
        Press(state, "SetTransform", door.transform);
        Assert.True(Holds(new R { type = K.ValueRect, target = state, rectValue = (RectTransform)door.transform }));
        // With targetFromValue, the Transform held by the Value replaces the requirement's target,
        // here the door.
        Assert.True(Holds(new R { type = K.ObjectActive, target = state, targetFromValue = true }));
        Press(door, "SetActive", false);
        Assert.True(Holds(new R { type = K.ObjectActive, target = state, targetFromValue = true, condition = C.False }));
    }

    [Fact]
    public void ConditionComparesPositionRotationScaleAndRange()
    {
        RectTransform key = null, mark = null;
        Level(() =>
        {
            key = Make<Image>("Key", new Vector2(30, 20)).rectTransform;
            mark = Make<Image>("Mark", new Vector2(30, 90)).rectTransform;
        });

        // The key (30, 20) and the mark (30, 90) match on x only, so adding y fails. On y, Less
        // holds because 20 < 90.
        Assert.True(Holds(new R { type = K.Position, target = key, rectValue = mark, checkX = true }));
        Assert.False(Holds(new R { type = K.Position, target = key, rectValue = mark, checkX = true, checkY = true }));
        Assert.True(Holds(new R { type = K.Position, target = key, rectValue = mark, checkY = true, condition = C.Less }));
        // With no reference rect, the key is compared with value, here (0, 0), and is greater on
        // both axes.
        Assert.True(Holds(new R { type = K.Position, target = key, checkX = true, checkY = true, condition = C.Greater }));

        key.localRotation = Quaternion.Euler(0, 0, 30);
        mark.localRotation = Quaternion.Euler(0, 0, 10);
        // With checkX, the 30 degree key is greater than the 10 degree mark, and the two are not
        // equal.
        Assert.True(Holds(new R { type = K.Rotation, target = key, rectValue = mark, checkX = true, condition = C.Greater }));
        Assert.False(Holds(new R { type = K.Rotation, target = key, rectValue = mark, checkX = true }));

        key.localScale = new Vector3(0.5f, 0.5f, 1);
        // Scale 0.5 is below value (1, 1) on both axes.
        Assert.True(Holds(new R { type = K.Scale, target = key, value = Vector2.one, checkX = true, checkY = true, condition = C.Less }));

        // value.x is the minimum and value.y the maximum on each checked axis.
        var range = new Vector2(0, 50);
        // The key (30, 20) lies in 0..50 on both axes. The mark (30, 90) does on x but not on y,
        // so only C.False holds with both axes.
        Assert.True(Holds(new R { type = K.PositionRange, target = key, value = range, checkX = true, checkY = true }));
        Assert.True(Holds(new R { type = K.PositionRange, target = mark, value = range, checkX = true, checkY = true, condition = C.False }));
        Assert.True(Holds(new R { type = K.PositionRange, target = mark, value = range, checkX = true }));
        // A reference rect gives the area: the mark's own (-20..80, 40..140) holds it, not the key.
        Assert.True(Holds(new R { type = K.PositionRange, target = mark, rectValue = mark }));
        // The key's y of 20 lies below the mark's 40..140.
        Assert.False(Holds(new R { type = K.PositionRange, target = key, rectValue = mark }));
    }

    [Fact]
    public void ConditionJoinsRequirementsLeftToRightAndChecksItsSiblings()
    {
        GameObject on = null, off = null;
        Condition first = null, second = null;
        Level(() =>
        {
            on = GameSetup.Node("On", level);
            off = GameSetup.Node("Off", level);
            off.SetActive(false);
            first = Make<Condition>("Pair");
            first.requirements = new List<R> { Active(on) };
            second = first.gameObject.AddComponent<Condition>();
            second.requirements = new List<R> { Active(off) };
        });

        // A condition with no requirements holds.
        Assert.True(Holds());
        Assert.False(Holds(Active(on), Active(off)));
        // on Or off holds even though the first requirement, off, fails.
        Assert.True(Holds(Active(off), Active(on, R.Operator.Or)));
        // Left to right with no precedence: (on or off) and off.
        Assert.False(Holds(Active(on), Active(off, R.Operator.Or), Active(off)));

        // The first and second conditions are siblings on the Pair object.
        var (firstYes, secondYes, secondNo) = (Count(first.onTrueAction = new UnityEvent()), Count(second.onTrueAction = new UnityEvent()), Count(second.onFalseAction));
        // CheckAllUntilTrue checks the siblings in order and stops at the first that holds. The
        // first one's true action fires, and the second is not checked.
        Press(second, "CheckAllUntilTrue");
        Assert.Equal((1, 0, 0), (firstYes.Int, secondYes.Int, secondNo.Int));
        // CheckAll checks every sibling: the first fires true again, and the second, on the
        // inactive Off, fires false.
        Press(first, "CheckAll");
        Assert.Equal((2, 0, 1), (firstYes.Int, secondYes.Int, secondNo.Int));

        // With onlyWhenEnabled set, a disabled condition fires neither action.
        first.onlyWhenEnabled = true;
        first.enabled = false;
        Press(first, "CheckCondition");
        Assert.Equal(2, firstYes.Int);

        // A listener added from code runs too.
        var opened = 0;
        (second.onTrueAction = new UnityEvent()).AddListener(() => opened++);
        Press(off, "SetActive", true);
        Press(second, "CheckCondition");
        Assert.Equal(1, opened);
    }

    [Fact]
    public void ConditionReadsTheInventoryAndPlayingAnimations()
    {
        InventoryItem key = null;
        Entity chest = null;
        GameLevel(() =>
        {
            key = Make<InventoryItem>("Key", new Vector2(0, 200));
            key.image.sprite = new Sprite { name = "Key" };
            chest = Make<Entity>("Chest", new Vector2(200, 0), null, typeof(DOTweenAnimation));
            var shake = chest.GetComponent<DOTweenAnimation>();
            (shake.id, shake.animationType, shake.endValueV3, shake.duration, shake.autoPlay) = ("Shake", DOTweenAnimationType.LocalMove, new Vector3(200, 20, 0), 0.5f, false);
        });

        // InventoryContains needs the key in a slot; InventoryActive also needs its slot to be
        // selected.
        var held = new R { type = K.InventoryContains, target = key };
        var selected = new R { type = K.InventoryActive, target = key };
        Assert.False(Holds(held));
        Assert.True(EventSystem.Tap(key.gameObject));
        Host.Wait(1.5f);
        Assert.True(Holds(held));
        Assert.False(Holds(selected));
        Assert.True(Play.Do("tap CanvasGUI/GameScene/GUIPanel/Inventory/Slot1"));
        Assert.True(Holds(selected));
        // One key in six slots is not full, so the negated check holds.
        Assert.True(Holds(new R { type = K.InventoryIsFull, condition = C.False }));

        var playing = new R { type = K.AnimationPlaying, target = chest };
        Assert.False(Holds(playing));
        // After DOPlay and one frame the chest counts as animating. It stops once its 0.5 s tween
        // is over, and DORestart by id starts it again.
        Press(chest.GetComponent<DOTweenAnimation>(), "DOPlay");
        Host.Frame();
        Assert.True(Holds(playing));
        Host.Wait(0.6f);
        Assert.False(Holds(playing));
        Press(chest, "DORestart", "Shake");
        Host.Frame();
        Assert.True(Holds(playing));
    }

    [Fact]
    public void ConditionCheckerFiresOnlyWhenEveryConditionHolds()
    {
        ConditionChecker checker = null;
        Value lever = null;
        Level(() =>
        {
            lever = GameSetup.Add<Value>("Lever", level);
            // The checker lists the PuzzleCap and a condition on the lever's bool, so its true
            // action waits for the lever.
            var pulled = Make<Condition>("Pulled");
            pulled.requirements = new List<R> { new R { type = K.ValueBool, target = lever } };
            checker = Make<ConditionChecker>("Checker");
            checker.conditions = new List<ConditionBase> { Make<PuzzleCap>("Cap"), pulled };
            checker.onTrueAction = new UnityEvent();
        });
        var opened = Count(checker.onTrueAction);

        Press(checker, "CheckCondition");
        Assert.Equal(0, opened.Int);
        Press(lever, "SetBool", true);
        Press(checker, "CheckCondition");
        Assert.Equal(1, opened.Int);
    }

    [Fact]
    public void UpdateListenersActEveryFrameAndWhileTheConditionHolds()
    {
        Element cart = null;
        Condition past = null;
        Level(() =>
        {
            cart = Make<Element>("Cart");
            // Each frame the cart moves by MoveDeltaTime("2,0"). The Watch listener checks Past
            // every frame, and Past holds once the cart's x is above 60.
            cart.gameObject.AddComponent<UpdateListener>().onUpdate.AddPersistentListener(cart, "MoveDeltaTime", "2,0");
            past = Make<Condition>("Past");
            past.requirements = new List<R> { new R { type = K.Position, target = cart.rect, value = new Vector2(60, 0), checkX = true, condition = C.Greater } };
            past.onTrueAction = new UnityEvent();
            Make<ConditionUpdateListener>("Watch").condition = past;
        });
        var arrived = Count(past.onTrueAction);

        // 2 units a frame at 30 fps: 1.2 a frame at the engine's 50.
        float x = cart.posX;
        Host.Frame();
        Assert.Equal(1.2f, cart.posX - x, 3);
        // Until x passes 60 the true action never fires. After that it fires on every frame: one,
        // then two more over two frames, making 3.
        while (cart.posX <= 60)
        {
            Assert.Equal(0, arrived.Int);
            Host.Frame();
        }
        Assert.Equal(1, arrived.Int);
        Host.Frame(2);
        Assert.Equal(3, arrived.Int);
    }

    [Fact]
    public void BindKeepsItsOffsetFromTheTargetOrFollowsByPercent()
    {
        Element handle = null;
        Bind shadow = null, half = null;
        Level(() =>
        {
            handle = Make<Element>("Handle");
            // Shadow starts at offset (10, -10) from the handle at the origin. With the handle
            // moved to (40, 60) it sits at (50, 50) and shares the handle's 30 degrees.
            shadow = Make<Bind>("Shadow", new Vector2(10, -10));
            (shadow.targetRect, shadow.bindPosition, shadow.bindRotation, shadow.active) = (handle.rect, true, true, true);
            // Half follows at 0.5 on x only: x becomes 100 + 40 x 0.5 = 120. Scale x becomes 1 +
            // (2 - 1) x 0.5 = 1.5, and scale y stays 1 because bindY is false.
            half = Make<Bind>("Half", new Vector2(100, 0));
            (half.targetRect, half.bindPosition, half.bindScale, half.bindY, half.percent) = (handle.rect, true, true, false, 0.5f);
        });

        Press(handle, "SetPosition", "40,60");
        handle.rotation = 30;
        handle.rect.localScale = new Vector3(2, 2, 1);
        Host.Frame();
        Assert.Equal(new Vector2(50, 50), shadow.pos);
        Assert.Equal(30, shadow.rotation, 3);
        Assert.Equal(new Vector2(120, 0), half.pos);
        Assert.Equal((1.5f, 1f), (half.rect.localScale.x, half.rect.localScale.y));

        // Disabling the handle disables the shadow by the next frame; enabling it brings the
        // shadow back within two frames.
        Press(handle, "DisableObject");
        Host.Frame();
        Assert.False(shadow.gameObject.activeSelf);
        Press(handle, "EnableObject");
        Host.Frame(2);
        Assert.True(shadow.gameObject.activeSelf);
    }

    [Fact]
    public void ValueCallsTheEventsOfTheRectItHolds()
    {
        Value chosen = null;
        Events bell = null;
        Level(() =>
        {
            chosen = GameSetup.Add<Value>("Chosen", level);
            bell = GameSetup.Add<Events>("Bell", level);
        });
        var rang = Count(bell.events);

        Press(chosen, "SetTransform", bell.transform);
        // TransformEventsOnAction fires the Events on the Transform the Value holds. After
        // ResetTransform it holds none, and nothing fires.
        Press(chosen, "TransformEventsOnAction");
        Assert.Equal(1, rang.Int);
        Press(chosen, "ResetTransform");
        Press(chosen, "TransformEventsOnAction");
        Assert.Equal(1, rang.Int);
    }

    [Fact]
    public void EventsFireByIdAllTogetherAndAfterTheirDelay()
    {
        Events door = null, open = null, close = null;
        Level(() =>
        {
            var go = GameSetup.Node("Door", level);
            door = go.AddComponent<Events>();
            open = go.AddComponent<Events>();
            (open.id, open.actionDelay) = ("open", 0.5f);
            close = go.AddComponent<Events>();
            close.id = "close";
            // The three Events share one object; door reaches the other two through
            // eventsComponents by id.
            door.eventsComponents["open"] = open;
            door.eventsComponents["close"] = close;
        });
        var (d, o, c) = (Count(door.events), Count(open.events), Count(close.events));

        // An id fires only its own Events. The unknown "lock" fires nothing, and door's own events
        // stay untouched.
        Press(door, "ActionById", "close");
        Press(door, "ActionById", "lock");
        Assert.Equal((0, 0, 1), (d.Int, o.Int, c.Int));
        // open waits its 0.5 s actionDelay, so it has not fired at 0.46 s and has fired by 0.52 s.
        Press(door, "ActionById", "open");
        Host.Wait(0.46f);
        Assert.Equal(0, o.Int);
        Host.Wait(0.06f);
        Assert.Equal(1, o.Int);

        // ActionAll fires close at once and open after its own delay, and it leaves door's own
        // events alone.
        Press(door, "ActionAll");
        Assert.Equal((1, 2), (o.Int, c.Int));
        Host.Wait(0.52f);
        Assert.Equal(2, o.Int);

        // ActionDelayed(1) fires door's own events once the second is over.
        Press(door, "ActionDelayed", 1f);
        Host.Wait(0.96f);
        Assert.Equal(0, d.Int);
        Host.Wait(0.06f);
        Assert.Equal(1, d.Int);
    }

    [Fact]
    public void EventsArrayFiresEachEventsAtOnceOrAfterADelay()
    {
        EventsArray lights = null;
        Events a = null, b = null;
        Level(() =>
        {
            a = GameSetup.Add<Events>("Lamp1", level);
            // Lamp1 has a 5 s delay of its own.
            a.actionDelay = 5;
            b = GameSetup.Add<Events>("Lamp2", level);
            lights = GameSetup.Add<EventsArray>("Lights", level);
            lights.eventsArray = new List<Events> { a, b };
        });
        var (x, y) = (Count(a.events), Count(b.events));

        // OnAction fires both lamps at once, even Lamp1 with its 5 s delay. DelayedAction(0.5)
        // fires both together after 0.5 s.
        Press(lights, "OnAction");
        Assert.Equal((1, 1), (x.Int, y.Int));
        Press(lights, "DelayedAction", 0.5f);
        Host.Wait(0.46f);
        Assert.Equal((1, 1), (x.Int, y.Int));
        Host.Wait(0.06f);
        Assert.Equal((2, 2), (x.Int, y.Int));
    }

    [Fact]
    public void LevelEventsRemoveTheSelectedItemAndPlayTheGameSounds()
    {
        InventoryItem key = null;
        GameLevel(() =>
        {
            key = Make<InventoryItem>("Key", new Vector2(0, 200));
            key.image.sprite = new Sprite { name = "Key" };
        });
        // The LevelEvents of the game's level 1, found under the level.
        var events = level.GetComponentInChildren<LevelEvents>();
        var slot = Play.Find<InventorySlot>("CanvasGUI/GameScene/GUIPanel/Inventory/Slot1");
        Assert.True(EventSystem.Tap(key.gameObject));
        Host.Wait(1.5f);

        // With no slot selected, nothing is removed. Once slot 1 is selected, its key is taken out
        // and the slot is free.
        Press(events, "InventoryRemoveActiveItem");
        Assert.Same(key, slot.Item);
        Assert.True(Play.Do("tap CanvasGUI/GameScene/GUIPanel/Inventory/Slot1"));
        Press(events, "InventoryRemoveActiveItem");
        Assert.True(slot.IsFree);

        var sfx = SFXManager.Inst;
        var sources = sfx.GetComponents<AudioSource>();
        var creak = AudioClip.Create("Creak", 44100, 1, 44100, false);
        // Each sound method must leave its clip playing on one of the SFX manager's sources;
        // PlaySoundCustom plays the clip passed in.
        foreach (var (method, clip) in new[] { ("PlaySoundSimpleHit", sfx.gameSimpleHit), ("PlaySoundPuzzleFadeIn", sfx.puzzleFadeIn), ("PlaySoundPuzzleFadeOut", sfx.puzzleFadeOut), ("PlaySoundPuzzleSolution", sfx.puzzleSolution), ("PlaySoundCustom", creak) })
        {
            Press(events, method, method == "PlaySoundCustom" ? creak : null);
            Assert.Contains(sources, s => s.clip == clip && s.isPlaying);
        }
    }

    [Fact]
    public void ChangeSpriteStepsThroughItsSpritesAndReportsItsIndex()
    {
        Image image = null;
        ChangeSprite dial = null;
        Sprite off = Sprite.Create("Off", 40, 40), on = Sprite.Create("On", 60, 30);
        Level(() =>
        {
            image = Make<Image>("Dial");
            (image.sprite, image.color) = (off, Color.red);
            dial = image.gameObject.AddComponent<ChangeSprite>();
            // Entries are off (40 x 40), on (60 x 30) with offset (10, 5), and a third with no
            // sprite.
            dial.sprites = new List<ChangeSprite.Entry> { new() { sprite = off }, new() { sprite = on, offset = new Vector2(10, 5) }, new() };
        });

        // Next goes to index 1: the rect takes that entry's offset as its position and the
        // sprite's 60 x 30 as its size.
        Press(dial, "Next");
        Assert.Same(on, image.sprite);
        Assert.Equal(new Vector2(10, 5), image.rectTransform.anchoredPosition);
        Assert.Equal(new Vector2(60, 30), image.rectTransform.sizeDelta);
        Assert.True(Holds(new R { type = K.SpriteIndex, target = dial, intValue = 1 }));

        // An entry without a sprite turns the image clear. The next step wraps to index 0 and
        // brings back the first sprite, the red colour and a zero offset.
        Press(dial, "Next");
        Assert.Equal(Color.clear, image.color);
        Press(dial, "Next");
        Assert.Same(off, image.sprite);
        Assert.Equal(Color.red, image.color);
        Assert.Equal(Vector2.zero, image.rectTransform.anchoredPosition);
        Assert.True(Holds(new R { type = K.SpriteIndex, target = dial, intValue = 1, condition = C.Less }));

        // Prev from index 0 wraps to the last index, 2.
        Press(dial, "Prev");
        Assert.True(Holds(new R { type = K.SpriteIndex, target = dial, intValue = 1, condition = C.Greater }));
        // A negative x scale mirrors the offset on x: (10, 5) becomes (-10, 5).
        image.rectTransform.localScale = new Vector3(-1, 1, 1);
        Press(dial, "SetSpriteIndex", 1);
        Assert.Equal(new Vector2(-10, 5), image.rectTransform.anchoredPosition);
    }

    [Fact]
    public void AnimationTriggersPlayTheDefaultClip()
    {
        Animation drawer = null;
        AnimationTriggers trigger = null;
        Level(() =>
        {
            drawer = GameSetup.Node("Drawer", level, typeof(Animation)).GetComponent<Animation>();
            (drawer.clip, drawer.playAutomatically) = (new AnimationClip { name = "Open", length = 1 }, false);
            trigger = drawer.gameObject.AddComponent<AnimationTriggers>();
        });

        Assert.False(drawer.isPlaying);
        Press(trigger, "Play");
        Assert.True(drawer.IsPlaying("Open"));
        Host.Wait(1.1f);
        Assert.False(drawer.isPlaying);
    }

    [Fact]
    public void AudioSequencePlaysItsSoundsOneAfterAnother()
    {
        AudioSequence tune = null;
        Level(() =>
        {
            tune = GameSetup.Add<AudioSequence>("Tune", level);
            // Low lasts 0.5 s (22050 samples at 44100 Hz) and High 1 s. Each digit of "101" picks
            // a sound by index, so the order is High, Low, High.
            tune.sounds = new[] { AudioClip.Create("Low", 22050, 1, 44100, false), AudioClip.Create("High", 44100, 1, 44100, false) };
            tune.sequenceString = "101";
        });
        var sources = tune.GetComponents<AudioSource>();
        // Names of the clips now playing on the sequence's sources, concatenated.
        string Playing() => string.Concat(sources.Select(s => s.isPlaying ? s.clip.name : ""));

        // High plays during 0 to 1 s, Low during 1 to 1.5 s, then High again, and the checks at
        // 0.5, 1.25 and 2 s fall inside them. The second round repeats this, so Stop silences
        // everything and Play starts again from the first digit.
        for (int round = 0; round < 2; round++)
        {
            Press(tune, "Play");
            Host.Wait(0.5f);
            Assert.Equal("High", Playing());
            Host.Wait(0.75f);
            Assert.Equal("Low", Playing());
            Host.Wait(0.75f);
            Assert.Equal("High", Playing());
            Press(tune, "Stop");
            Assert.Equal("", Playing());
        }
    }

    /// <summary>A level object that puts itself back when reset: what a Resetter lists.</summary>
    sealed class Rewound : MonoBehaviour, IReset
    {
        /// <summary>
        /// Counts the Reset calls this object receives.
        /// </summary>
        public int times;
        public void Reset() => times++;
    }

    [Fact]
    public void ResetterResetsEveryListedObjectThroughNestedResetters()
    {
        Resetter all = null;
        Rewound pins = null, wheel = null;
        Level(() =>
        {
            pins = GameSetup.Add<Rewound>("Pins", level);
            wheel = GameSetup.Add<Rewound>("Wheel", level);
            // The nested Resetter is inactive but still passes the reset on to the wheel. Frame
            // has no IReset and only sits in the list.
            var puzzle = GameSetup.Add<Resetter>("Puzzle", level);
            puzzle.objects = new[] { wheel.gameObject };
            puzzle.gameObject.SetActive(false);
            all = GameSetup.Add<Resetter>("Level", level);
            all.objects = new[] { pins.gameObject, GameSetup.Node("Frame", level), puzzle.gameObject };
        });

        // Two resets give each listed object two calls, however deep it is nested.
        Press(all, "Reset");
        Press(all, "Reset");
        Assert.Equal((2, 2), (pins.times, wheel.times));
    }

    [Fact]
    public void TweenSequenceBuilderPlaysItsStepsInTurn()
    {
        TweenSequenceBuilder lid = null, wheel = null;
        Level(() =>
        {
            lid = GameSetup.Add<TweenSequenceBuilder>("Lid", level);
            lid.types = new List<TweenSequenceBuilder.Type> { TweenSequenceBuilder.Type.Move, TweenSequenceBuilder.Type.Scale };
            (lid.values, lid.durations, lid.count, lid.onComplete) = (new List<Vector3> { new Vector3(100, 0, 0), new Vector3(2, 2, 2) }, new List<float> { 0.5f, 0.5f }, 2, new UnityEvent());
            wheel = GameSetup.Add<TweenSequenceBuilder>("Wheel", level);
            wheel.types = new List<TweenSequenceBuilder.Type> { TweenSequenceBuilder.Type.Rotate };
            (wheel.values, wheel.durations, wheel.count, wheel.onComplete, wheel.playAutomatically) = (new List<Vector3> { new Vector3(0, 0, 90) }, new List<float> { 0.5f }, 1, new UnityEvent(), false);
        });
        var (opened, turned) = (Count(lid.onComplete), Count(wheel.onComplete));

        // At 0.6 s the move is done and the scale is partway. At 1.1 s the scale is done and lid
        // has completed once, while the wheel has not turned.
        Host.Wait(0.6f);
        Assert.Equal(100, lid.transform.localPosition.x, 3);
        Assert.InRange(lid.transform.localScale.x, 1.001f, 1.999f);
        Host.Wait(0.5f);
        Assert.Equal(new Vector3(2, 2, 2), lid.transform.localScale);
        Assert.Equal((1, 0), (opened.Int, turned.Int));
        Assert.Equal(0, wheel.transform.localEulerAngles.z, 3);

        // Play runs the wheel's one step to 90 degrees and fires its onComplete once.
        Press(wheel, "Play");
        Host.Wait(0.6f);
        Assert.Equal(90, wheel.transform.localEulerAngles.z, 3);
        Assert.Equal(1, turned.Int);
    }

    [Fact]
    public void WaitForFramesResumesTheCallerAfterThatManyFrames()
    {
        Element clock = null;
        Level(() => clock = Make<Element>("Clock"));
        int rang = 0;
        // Counts one ring once the wait for the given number of frames is over.
        IEnumerator Ring(int frames) { yield return WaitFor.Frames(frames); rang++; }

        // Zero frames do not wait: the ring is counted within StartCoroutine.
        clock.StartCoroutine(Ring(0));
        Assert.Equal(1, rang);
        // Three frames: not after two, but after the third.
        clock.StartCoroutine(Ring(3));
        Host.Frame(2);
        Assert.Equal(1, rang);
        Host.Frame();
        Assert.Equal(2, rang);
    }

    [Fact]
    public void InterpolatorPingPongsAlongItsEasedRange()
    {
        var swing = new Interpolator(Interpolation.Type.Sine, 10, 20);
        // Each Act adds the given time. The value passes 15 on its way to 20, comes back through
        // 15 to 10, and rises to 15 again.
        Assert.Equal(15, swing.Act(0.5f), 3);
        Assert.Equal(20, swing.Act(0.7f), 3);
        Assert.Equal(15, swing.Act(0.5f), 3);
        Assert.Equal(10, swing.Act(0.9f), 3);
        Assert.Equal(15, swing.Act(0.5f), 3);

        // SineIn at 0.5 gives 1 - sqrt(0.5), about 0.2929; SineOut gives sqrt(0.5), about 0.7071.
        Assert.Equal(1 - Mathf.Sqrt(0.5f), new Interpolation.SineIn().Apply(0.5f), 4);
        Assert.Equal(Mathf.Sqrt(0.5f), new Interpolation.SineOut().Apply(0.5f), 4);
        // For each type, an Interpolator from 20 to 10 with 0.6 and false gives, after one
        // Act(0.3), what the curve's Apply(20, 10, 0.3) returns.
        foreach (var (type, curve) in new (Interpolation.Type, Interpolation)[] { (Interpolation.Type.Sine, Interpolation.sine), (Interpolation.Type.SineIn, new Interpolation.SineIn()), (Interpolation.Type.SineOut, new Interpolation.SineOut()) })
            Assert.Equal(curve.Apply(20, 10, 0.3f), new Interpolator(type, 20, 10, 0.6f, false).Act(0.3f), 4);
    }

    [Fact]
    public void PuzzleControllerShowsAndHidesItsPanelAndCompletesLater()
    {
        PuzzleController puzzle = null;
        Element panel = null;
        Level(() =>
        {
            panel = Make<Element>("SafePanel", default, null, typeof(CanvasGroup));
            puzzle = Make<PuzzleController>("Safe");
            puzzle.puzzleObject = panel;
            // The panel slides in from (0, -600) and fades. Its scale tween is set to be ignored.
            puzzle.posTweenParams = new PuzzleController.PuzzleTweenParams { fromValue = new Vector2(0, -600) };
            puzzle.scaleTweenParams = new PuzzleController.PuzzleTweenParams { ignore = true };
            puzzle.fadeTweenParams = new PuzzleController.PuzzleTweenParams();
            (puzzle.showEvents, puzzle.hideEvents, puzzle.completeEvents, puzzle.onTweenShowedEvents, puzzle.onTweenHidedEvents) = (new UnityEvent(), new UnityEvent(), new UnityEvent(), new UnityEvent(), new UnityEvent());
        });
        var (show, showed, hide, hided, complete) = (Count(puzzle.showEvents), Count(puzzle.onTweenShowedEvents), Count(puzzle.hideEvents), Count(puzzle.onTweenHidedEvents), Count(puzzle.completeEvents));
        var group = panel.adapter.canvasGroup;

        for (int round = 1; round <= 2; round++)
        {
            // Show and hide fire their events at once, and the tween-done events fire after the
            // tween. At 0.25 s the panel is between -600 and 0; after 0.55 s it is shown at (0, 0)
            // with alpha 1, or hidden back at (0, -600) with alpha 0.
            Press(puzzle, "PuzzleShow");
            Assert.Equal((round, round - 1), (show.Int, showed.Int));
            Host.Wait(0.25f);
            Assert.InRange(panel.posY, -599f, -1f);
            Host.Wait(0.3f);
            Assert.Equal((Vector2.zero, 1f, round), (panel.pos, group.alpha, showed.Int));

            Press(puzzle, "PuzzleHide");
            Assert.Equal((round, round - 1), (hide.Int, hided.Int));
            Host.Wait(0.55f);
            Assert.Equal((new Vector2(0, -600), 0f, round), (panel.pos, group.alpha, hided.Int));
        }

        // PuzzleCompleteDelayed(1) fires the complete events only once the second is over.
        Press(puzzle, "PuzzleCompleteDelayed", 1f);
        Host.Wait(0.96f);
        Assert.Equal(0, complete.Int);
        Host.Wait(0.06f);
        Assert.Equal(1, complete.Int);
    }

    [Fact]
    public void ImageMaterialHackGivesTheImagesTheTargetMaterial()
    {
        ImageMaterialHack hack = null;
        Image wall = null, shelf = null, hidden = null;
        GameObject room = null;
        Level(() =>
        {
            hack = GameSetup.Add<ImageMaterialHack>("ImageMaterialHack", level);
            hack.targetMaterial = new Material(Shader.Find("UI/Stage"));
            wall = Make<Image>("Wall");
            // A null entry in mainImages is passed over, and only the listed wall gets the
            // material.
            hack.mainImages = new List<Image> { null, wall };
            room = GameSetup.Node("Room", level);
            shelf = Make<Image>("Shelf", default, room.transform);
            hidden = Make<Image>("Hidden", default, shelf.transform);
            hidden.gameObject.SetActive(false);
        });

        Press(hack, "UpdateMainImages");
        Assert.Same(hack.targetMaterial, wall.material);
        Assert.NotSame(hack.targetMaterial, shelf.material);
        // UpdateImagesInParent reaches images nested in room, even ones on an inactive object.
        Press(hack, "UpdateImagesInParent", room);
        Assert.Same(hack.targetMaterial, shelf.material);
        Assert.Same(hack.targetMaterial, hidden.material);
    }

    [Fact]
    public void ResolutionSetterStretchesTheCameraOver1000By600()
    {
        Camera cam = null;
        ResolutionSetter setter = null;
        Level(() =>
        {
            cam = GameSetup.Node("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
            cam.orthographicSize = 300;
            setter = cam.gameObject.AddComponent<ResolutionSetter>();
            setter.changeResolution = true;
        });

        // With orthographic size 300, the point (500, 300) projects to (1, 1), so the view spans
        // 1000 x 600 units.
        var corner = cam.projectionMatrix.MultiplyPoint(new Vector3(500, 300, 0));
        Assert.Equal((1f, 1f), ((float)Math.Round(corner.x, 4), (float)Math.Round(corner.y, 4)));

        // The screen is restored after the check, so tests run later see the screen as it was.
        var (width, height, full) = (Screen.width, Screen.height, Screen.fullScreen);
        Press(setter, "SetResolution");
        Assert.Equal((1000, 600, true), (Screen.width, Screen.height, Screen.fullScreen));
        Screen.SetResolution(width, height, full);
    }

    [Fact]
    public void FpsCounterShowsTheFrameRate()
    {
        Text label = null;
        Level(() =>
        {
            label = GameSetup.Add<Text>("FPSCounter", level);
            label.gameObject.AddComponent<FPSCounter>().frequency = 0.5f;
        });

        // The label stays empty until the first 0.5 s interval ends, then shows 50 fps at the
        // engine's 50 frames a second.
        Assert.Equal("", label.text);
        Host.Wait(0.5f);
        Assert.Equal("50 fps", label.text);
    }

    [Fact]
    public void DebugPanelTogglesTheLogAndLocksTheLevelsAfterTheContinueLevel()
    {
        Play.NewRun();
        // Levels 1 to 15 are completed, stages 1 to 4 are open, and 15 is the level to continue;
        // after launch, level 16 is open.
        for (int i = 1; i <= 15; i++) PlayerPrefs.SetInt(string.Format("Level_{0:000}", i), (int)State.Completed);
        for (int i = 1; i <= 4; i++) PlayerPrefs.SetInt(string.Format("Stage_{0:00}", i), (int)State.Open);
        PlayerPrefs.SetInt("continue_level", 15);
        Play.Launch(keepPrefs: true);
        // Press puts its buttons under the GUI canvas here, since no level is built.
        level = GameObject.Find("CanvasGUI").transform;
        var debug = GUIManager.Inst.controller.debugPanel;
        Assert.Equal(State.Open, LevelManager.Inst.GetLevel(16).state);

        bool shown = debug.logPanel.activeSelf;
        Press(debug, "ToggleLog");
        Assert.Equal(!shown, debug.logPanel.activeSelf);
        Press(debug, "HideLog");
        Assert.False(debug.logPanel.activeSelf);
        Press(debug, "ShowLog");
        Assert.True(debug.logPanel.activeSelf);

        // LockLastLevels keeps the continue level 15 open and locks the later levels. Stage 3,
        // which holds levels 11 to 15, stays open, while stage 4 is locked and saved as locked.
        Press(debug, "LockLastLevels");
        Assert.Equal(State.Open, LevelManager.Inst.GetLevel(15).state);
        Assert.Equal(State.Locked, LevelManager.Inst.GetLevel(16).state);
        Assert.Equal(State.Open, StagesManager.Inst.GetStage(3).state);
        Assert.Equal(State.Locked, StagesManager.Inst.GetStage(4).state);
        Assert.Equal(State.Locked, (State)PlayerPrefs.GetInt("Stage_04"));
    }
}
