/*
 * Each test builds a small level in one of two ways: on a bare canvas (Level) or inside the
 * running game at level 1 (Game). It wires the pieces' events to the shared Heard receiver with
 * On. It then feeds simulated input through EventSystem, Input.touches, Input.acceleration and
 * Host frames or waits. Assertions check positions, forces, rotations, alpha, sprites, playing
 * sounds, or the letters collected in heard.said. Both builders reset the input state and create a
 * new receiver before the build callback runs, so On is only valid inside that callback.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static PuzzleKit;

/// <summary>
/// The level mechanics (issue 8) built as a level prefab holds them and driven as a player drives
/// them: taps, drags, swipes, touches, tilt and frames; checked on what the player sees or what the
/// level's events receive (Heard).
/// </summary>
public class TouchMechanicsTests
{
    /// <summary>A level's event receiver: each call wired to it adds its word.</summary>
    public class Heard : MonoBehaviour { public string said = ""; public void Say(string word) => said += word; }

    /// <summary>A level's drop target: it keeps the object dropped on it.</summary>
    public class Spot : MonoBehaviour, IDropObjectHandler { public GameObject got; public void OnDropObject(PointerEventData e) => got = e.pointerDrag; }

    /// <summary>
    /// Shared receiver for every On call. It is replaced in each build, so heard.said holds only
    /// the current test's words.
    /// </summary>
    static Heard heard;

    /// <summary>
    /// Adds a persistent listener that calls heard.Say with a fixed word. The order of letters in
    /// said therefore records the order in which events fired. heard must already exist when this
    /// is called.
    /// </summary>
    static void On(UnityEventBase e, string word) => e.AddPersistentListener(heard, "Say", word);

    /// <summary>A bare level canvas (PuzzleKit) with the receiver; input values start at rest.</summary>
    static void Level(Action<Transform> build)
    {
        // Touches and tilt are reset to rest so input left by an earlier test cannot reach the new
        // level.
        Input.touches = new Touch[0];
        Input.acceleration = Vector3.zero;
        // The receiver is created before build runs, so calls to On inside build find it.
        PuzzleKit.Level(t => { heard = new GameObject("Heard").AddComponent<Heard>(); build(t); });
    }

    /// <summary>The player's game at level 1 (singletons, GUI, sounds); the pieces are built under the level at (300, 0).</summary>
    static void Game(Action<Transform> build)
    {
        Input.touches = new Touch[0];
        Play.Launch();
        Assert.True(Play.Do("tap CanvasGUI/MenuPanel/MainMenuScene/NewGameButton"));
        // The pieces go under the level 1 object of the running game scene, so they live alongside
        // the real GUI, sounds and singletons.
        var level = GameObject.Find("CanvasGUI/GameScene/PanelLevels/Objects/Level_001").transform;
        Host.Build(() =>
        {
            heard = new GameObject("Heard").AddComponent<Heard>();
            var root = GameSetup.Node("Pieces", level);
            ((RectTransform)root.transform).anchoredPosition = new Vector2(300, 0);
            build(root.transform);
        });
        // One frame lets the newly built components start before the test drives input.
        Host.Frame();
    }

    /// <summary>True when an SFXManager sound with that clip has just started.</summary>
    static bool Played(string clip) => SFXManager.Inst.GetComponents<AudioSource>().Any(a => a.clip && a.clip.name == clip && a.isPlaying && a.time < 0.01f);

    static Vector2 At(Component c) => c.transform.position;

    /// <summary>
    /// Replaces all current touches with one per given position. Calling it with no arguments means
    /// no finger is down.
    /// </summary>
    static void Touch(params Vector2[] fingers) => Input.touches = fingers.Select(p => new Touch { position = p }).ToArray();

    /// <summary>
    /// Tolerance check for float results from frame-based motion; the message shows both vectors.
    /// </summary>
    static void Near(Vector2 want, Vector2 got) => Assert.True((want - got).magnitude < 0.01f, want + " != " + got);

    [Fact]
    public void TouchableTakesTouchesOnlyInItsRegionOrCollider()
    {
        Entity round = null;
        Level(t =>
        {
            var region = Make<Entity>("Region", t);
            region.touchRegion = (RectTransform)GameSetup.Node("Spot", region.transform).transform;
            region.touchRegion.sizeDelta = new Vector2(20, 20);
            region.touchRegion.anchoredPosition = new Vector2(30, 30);
            round = Make<Entity>("Round", t, new Vector2(300, 0), e => e.touchCollider = true);
            round.gameObject.AddComponent<CircleCollider2D>().radius = 50;
            On(region.onTouch, "R");
            On(round.onTouch, "C");
        });
        // Only hits inside the touch area count. (-40,-40) misses the 20x20 spot at (30,30), and
        // (30,30) hits it. (340,40) is about 56.6 from the round's centre, outside its radius of
        // 50, while (300,0) hits. After DisableTouch the same hit adds nothing, so said is RC.
        EventSystem.Tap(new Vector2(-40, -40));
        EventSystem.Tap(new Vector2(30, 30));
        EventSystem.Tap(new Vector2(340, 40));
        EventSystem.Tap(new Vector2(300, 0));
        round.DisableTouch();
        EventSystem.Tap(new Vector2(300, 0));
        Assert.Equal("RC", heard.said);
    }

    [Fact]
    public void EntityFiresOnTouchOnPressOrOnClickUnlessItIgnoresTouches()
    {
        Entity press = null, click = null;
        Level(t =>
        {
            press = Make<Entity>("Press", t);
            click = Make<Entity>("Click", t, new Vector2(300, 0), e => e.onClick = true);
            On(press.onTouch, "P");
            On(click.onTouch, "C");
        });
        // The press entity fires on pointer down. The click entity has onClick set, so it does not
        // fire on the down, and said is only P at this point.
        EventSystem.PointerDown(press.gameObject);
        EventSystem.PointerDown(click.gameObject);
        Assert.Equal("P", heard.said);
        EventSystem.PointerUp();
        EventSystem.Drag(click.gameObject, new Vector2(600, 0));
        // After DisableTouchEvents a full tap on press adds no word, so the only C comes from the
        // click entity's up and drag.
        press.DisableTouchEvents();
        EventSystem.Tap(press.gameObject);
        Assert.Equal("PC", heard.said);
    }

    [Fact]
    public void PasswordListenerFiresOnSuccessForTheRightKeysAndOnErrorForWrongOnes()
    {
        PasswordListener lockCode = null;
        Entity[] keys = null;
        Level(t =>
        {
            lockCode = Make<PasswordListener>("Lock", t, new Vector2(0, 300), p => p.password = "12a");
            // Keys 0, 1 and 2 add "1", "2" and "A". The lock's password is lower-case "12a", yet
            // 1, 2, A is accepted, as the S results show.
            keys = Grid<Entity>("Key", t, 3, 1, 120, (k, i) => k.onTouch.AddPersistentListener(lockCode, "Add", "12A"[i].ToString()));
            On(lockCode.onSuccess, "S");
            On(lockCode.onError, "E");
            On(lockCode.onAdding, ".");
        });
        void Enter(params int[] ks) { foreach (var k in ks) EventSystem.Tap(keys[k].gameObject); }
        // Each accepted key fires onAdding (a dot), but the key that completes the code fires the
        // result instead. So 1A2 gives ..E and 12A gives ..S. With checkEachTime set, the lone
        // wrong first key 2 fails at once with E, and 12A again gives ..S.
        Enter(0, 2, 1);
        Enter(0, 1, 2);
        lockCode.checkEachTime = true;
        Enter(1);
        Enter(0, 1, 2);
        Assert.Equal("..E..SE..S", heard.said);
    }

    [Fact]
    public void KeyboardButtonOpensTheKeypadWhereTheRightCodeFiresOnSuccess()
    {
        KeyboardButton safe = null;
        Keyboard keyboard = null;
        Game(t =>
        {
            keyboard = GUIManager.Inst.controller.gameScene.guiPanel.keyboard;
            for (int d = 0; d < 10; d++) GameSetup.Button("Key" + d, keyboard.keyboardGroup, keyboard, "Press", d);
            safe = Make<KeyboardButton>("Safe", t, default, b => b.password = "42");
            On(safe.onSuccess, "S");
        });
        var dial = keyboard.GetComponentInChildren<Text>(true);
        void Key(int d) => EventSystem.Tap(keyboard.keyboardGroup.Find("Key" + d).gameObject);
        // Tapping the keyboard button reports the tap as handled and opens the keypad.
        Assert.True(EventSystem.Tap(safe.gameObject));
        Assert.True(keyboard.isShowed);
        // A key pressed right after opening leaves the dial at "--". After a 0.6 s wait, keys show
        // on the dial.
        Key(4);
        Assert.Equal("--", dial.text);
        Host.Wait(0.6f);
        Key(4); Key(1);
        Assert.Equal("41", dial.text);
        // A third key after the two-digit "41" resets the dial to "--" within 0.5 s.
        Key(2);
        Host.Wait(0.5f);
        Assert.Equal("--", dial.text);
        // The right code "42" fires nothing at once. Within 1.5 s the keypad closes and onSuccess
        // fires, and afterwards the button no longer takes taps.
        Key(4); Key(2);
        Assert.Equal("", heard.said);
        Host.Wait(1.5f);
        Assert.False(keyboard.isShowed);
        Assert.Equal("S", heard.said);
        Assert.False(EventSystem.Tap(safe.gameObject));
    }

    [Fact]
    public void DragObjectFollowsTheFingerWithinItsBoundsAndIsDroppedOnASpot()
    {
        DragObject piece = null;
        Spot spot = null;
        Level(t =>
        {
            // The bounds box is 600x400 around the origin, so the piece's x is kept in -300..300
            // and its y in -200..200.
            var box = GameSetup.Add<Norvaren.Bounds>("Box", t);
            box.rect.sizeDelta = new Vector2(600, 400);
            spot = Make<Spot>("Spot", t, new Vector2(200, 0));
            piece = Make<DragObject>("Piece", t, new Vector2(-200, 0), p => p.bounds = box);
        });
        // EventSystem.Drag moves the piece to the given position. The target (800,100) is clamped
        // in x only, giving (300,100), and nothing was dropped on the spot.
        Assert.True(EventSystem.Drag(piece.gameObject, new Vector2(800, 100)));
        Assert.Equal(new Vector2(300, 100), piece.pos);
        Assert.Null(spot.got);
        // Dragging onto the spot puts the piece at the spot's (200,0). The spot receives the piece
        // through OnDropObject, and the piece stays touchable.
        Assert.True(EventSystem.Drag(piece.gameObject, spot.gameObject));
        Assert.Equal(new Vector2(200, 0), piece.pos);
        Assert.Same(piece.gameObject, spot.got);
        Assert.True(piece.touchable);
    }

    [Fact]
    public void DragToTargetSnapsAPieceReleasedNearItsTargetAndReports()
    {
        DragToTarget piece = null;
        Level(t =>
        {
            var target = GameSetup.Node("Target", t);
            ((RectTransform)target.transform).anchoredPosition = new Vector2(300, 0);
            // The piece sits at local (-400,0) under the target at (300,0), so it starts at world
            // (-100,0). The target is therefore the piece's local origin.
            var go = Make<DragObject>("Piece", target.transform, new Vector2(-400, 0)).gameObject;
            piece = go.AddComponent<DragToTarget>();
            piece.distance = 30;
            On(piece.onTrueAction, "T");
            Wire(go);
        });
        // Released at world (200,0), the piece is 100 from the target, beyond the distance of 30.
        // It stays where dropped, at local (-100,0), and no event fires.
        EventSystem.Drag(piece.gameObject, new Vector2(200, 0));
        Assert.Equal(new Vector2(-100, 0), piece.pos);
        Assert.Equal("", heard.said);
        // Released at world (310,20), the piece is about 22.4 from the target, within 30. It snaps
        // to local zero and fires onTrueAction. After that it can no longer be dragged.
        EventSystem.Drag(piece.gameObject, new Vector2(310, 20));
        Assert.Equal(Vector2.zero, piece.pos);
        Assert.Equal("T", heard.said);
        Assert.False(EventSystem.Drag(piece.gameObject, new Vector2(0, 0)));
    }

    [Fact]
    public void DragRigidbody2DHangsTheBodyOnASpringToTheFingerWhileDragged()
    {
        DragRigidbody2D crate = null;
        Level(t => crate = Make<DragRigidbody2D>("Crate", t, default, c => c.gameObject.AddComponent<Rigidbody2D>()));
        // The spring handle starts as a child of the crate, with no body attached to its spring.
        var handle = crate.handle;
        var spring = handle.GetComponent<SpringJoint2D>();
        Assert.Same(crate.transform, handle.transform.parent);
        Assert.Null(spring.connectedBody);
        // The first move to (1,0) starts the drag. While dragging, the spring holds the crate's
        // body and the handle moves to the crate's parent. The handle follows the finger's travel
        // from the drag start: (201,50) minus (1,0) gives (200,50).
        EventSystem.PointerDown(handle.gameObject);
        EventSystem.PointerMove(new Vector2(1, 0));
        EventSystem.PointerMove(new Vector2(201, 50));
        Assert.Same(crate.GetComponent<Rigidbody2D>(), spring.connectedBody);
        Assert.Same(crate.transform.parent, handle.transform.parent);
        Assert.Equal(new Vector2(200, 50), handle.pos);
        // On release the body is let go, and the handle returns under the crate at local zero.
        EventSystem.PointerUp();
        Assert.Null(spring.connectedBody);
        Assert.Same(crate.transform, handle.transform.parent);
        Assert.Equal(Vector2.zero, handle.pos);
    }

    [Fact]
    public void DragRigidbody2DSimplePullsTheBodyWithAClampedForceOnlyWhileDragged()
    {
        DragRigidbody2DSimple ball = null;
        Level(t => ball = Make<DragRigidbody2DSimple>("Ball", t, default, b => b.maxForceLimit = 100));
        var body = ball.GetComponent<Rigidbody2D>();
        EventSystem.PointerDown(ball.gameObject);
        // The finger at (300,30) pulls the ball at the origin. maxForceLimit 100 caps x at 100
        // while y stays 30, so the force after one frame is (100,30).
        EventSystem.PointerMove(new Vector2(300, 30));
        Host.Frame();
        Assert.Equal(new Vector2(100, 30), body.totalForce);
        EventSystem.PointerUp();
        // The total stays (100,30) one frame after release, so no force is added once the drag
        // ends.
        Host.Frame();
        Assert.Equal(new Vector2(100, 30), body.totalForce);
    }

    [Fact]
    public void RotateDragObjectTurnsWithTheFingerAroundItAndStopsAtItsBounds()
    {
        RotateDragObject dial = null, lever = null;
        Level(t =>
        {
            dial = Make<RotateDragObject>("Dial", t);
            lever = Make<RotateDragObject>("Lever", t, new Vector2(400, 0), l => { l.clampRotation = true; l.rotateBounds = new Vector2(0, 45); });
        });
        // The finger starts straight above the object's centre and sweeps through (-28,28) to
        // (-40,0), a quarter turn counter-clockwise. The object turns by the same 90 degrees.
        void Turn(RotateDragObject o)
        {
            var c = At(o);
            EventSystem.PointerDown(o.gameObject, c + new Vector2(0, 40));
            EventSystem.PointerMove(c + new Vector2(-28, 28));
            EventSystem.PointerMove(c + new Vector2(-40, 0));
            EventSystem.PointerUp();
        }
        Turn(dial);
        Assert.Equal(90, dial.rotation, 2);
        Turn(dial);
        Assert.Equal(180, dial.rotation, 2);
        // The lever has clampRotation and rotateBounds 0..45, so the same 90-degree sweep stops it
        // at 45.
        Turn(lever);
        Assert.Equal(45, lever.rotation, 2);
    }

    [Fact]
    public void Swipe2SidesListenerFiresTheSideOfALongEnoughSwipe()
    {
        Swipe2SidesListener door = null;
        Level(t => door = Make<Swipe2SidesListener>("Door", t, default, s => { On(s.side1Event, "L"); On(s.side2Event, "R"); }));
        // The swipe vector runs from the door at the origin to the drag position. (-200,0) fires
        // side 1 (L) and (200,30) fires side 2 (R). (-25,0) is too short and fires nothing.
        EventSystem.Drag(door.gameObject, new Vector2(-200, 0));
        EventSystem.Drag(door.gameObject, new Vector2(200, 30));
        EventSystem.Drag(door.gameObject, new Vector2(-25, 0));
        // With accurate set, a straight vertical swipe fires neither side. (-200,50), mostly
        // horizontal, still fires L, so said is LRL.
        door.accurate = true;
        EventSystem.Drag(door.gameObject, new Vector2(0, 200));
        EventSystem.Drag(door.gameObject, new Vector2(-200, 50));
        Assert.Equal("LRL", heard.said);
    }

    [Fact]
    public void SwipeTargetsListenerFiresTheEventOfTheSwipesDirectionOnTheTurnedObject()
    {
        SwipeTargetsListener wheel = null;
        Level(t => wheel = Make<SwipeTargetsListener>("Wheel", t, default, s =>
        {
            s.angleRange = 30;
            // Angles are paired with the events U, R, D, L in order, and angleRange 30 sets how
            // far a swipe may differ from an angle and still count.
            s.angles = new float[] { 0, 90, 180, 270 };
            s.events = "URDL".Select(w => { var e = new UnityEvent(); On(e, w.ToString()); return e; }).ToArray();
        }));
        // A downward swipe fires D. (200,150) lies about 53 degrees from up toward right, more
        // than 30 from both 0 and 90, so it fires nothing.
        EventSystem.Drag(wheel.gameObject, new Vector2(0, -200));
        EventSystem.Drag(wheel.gameObject, new Vector2(200, 150));
        // With the wheel turned 90 degrees, the same downward swipe is read in the wheel's own
        // frame and fires L.
        wheel.rotation = 90;
        EventSystem.Drag(wheel.gameObject, new Vector2(0, -200));
        Assert.Equal("DL", heard.said);
    }

    [Fact]
    public void RubbingTheImageFadesItAndFiresOnceEnoughIsRubbed()
    {
        RubListenner dust = null;
        Image image = null;
        Game(t =>
        {
            var fade = Make<RubListennerAlphaModifier>("Dust", t, default, m => m.targetValue = 0);
            dust = fade.GetComponent<RubListenner>();
            // RubListenner needs 10 of rubbing to fire. The alpha modifier fades the image toward
            // its target alpha of 0 as rubbing builds up.
            dust.targetValue = 10;
            image = fade.GetComponent<Image>();
            On(dust.onAction, "A");
        });
        var c = At(dust);
        // Five touches 8 apart across the image form one stroke. After idle frames and a jump to a
        // point 200 above, the alpha is 0.5.
        for (int i = 0; i < 5; i++) { Touch(c + new Vector2(i * 8 - 20, 0)); Host.Frame(); }
        Host.Frame(3);
        Touch(c + new Vector2(0, 200)); Host.Frame();
        Assert.Equal(0.5f, image.color.a, 3);
        // A second stroke of five vertical touches, then lifting the finger, reaches the target.
        // onAction fires once, and the alpha ends below 0.11.
        for (int i = 0; i < 5; i++) { Touch(c + new Vector2(0, i * 8 - 20)); Host.Frame(); }
        Touch();
        Host.Frame();
        Assert.Equal("A", heard.said);
        Assert.True(image.color.a < 0.11f);
    }

    [Fact]
    public void TiltingMovesThePieceWithinItsBoundsAndPushesTheBody()
    {
        AccelerometerListener piece = null, ball = null;
        Level(t =>
        {
            var box = GameSetup.Add<Norvaren.Bounds>("Box", t);
            // The bounds box is 200x200 around the origin, so the moving piece is kept in
            // -100..100 on each axis.
            box.rect.sizeDelta = new Vector2(200, 200);
            piece = Make<AccelerometerListener>("Piece", t, default, a => { a.action = AccelerometerListener.Action.Move; a.scale = 10; a.bounds = box; });
            ball = Make<AccelerometerListener>("Ball", t, new Vector2(400, 0), a => { a.action = AccelerometerListener.Action.MoveRigidbody; a.scale = 10; a.gameObject.AddComponent<Rigidbody2D>(); });
        });
        // A tilt of (1,-0.5) with scale 10 moves the piece by (6,-3) in one frame and applies a
        // force of (5,-2.5) to the ball, both along the tilt.
        Input.acceleration = new Vector3(1, -0.5f, 0);
        Host.Frame();
        Near(new Vector2(6, -3), ((RectTransform)piece.transform).anchoredPosition);
        Near(new Vector2(5, -2.5f), ball.GetComponent<Rigidbody2D>().totalForce);
        // After 40 more frames, unclamped motion would reach about (246,-123). Each axis is
        // clamped separately, so the piece rests at the box corner (100,-100).
        Host.Frame(40);
        Input.acceleration = Vector3.zero;
        Near(new Vector2(100, -100), ((RectTransform)piece.transform).anchoredPosition);
    }

    [Fact]
    public void RigidbodyActionsPushesTheBodyWithTheValueWhenTheLevelAsks()
    {
        Rigidbody2D body = null;
        Entity spring = null;
        Level(t =>
        {
            body = new GameObject("Ball").AddComponent<Rigidbody2D>();
            spring = Make<Entity>("Spring", t);
            var push = spring.gameObject.AddComponent<Value>();
            push.Vector2 = new Vector2(0, 500);
            var actions = spring.gameObject.AddComponent<RigidbodyActions>();
            actions.rigidbody2D = body;
            // The spring's onTouch calls RigidbodyActions.AddForce with the Value component, so
            // one tap gives the ball a force of exactly the stored (0,500).
            spring.onTouch.AddPersistentListener(actions, "AddForce", push);
        });
        EventSystem.Tap(spring.gameObject);
        Assert.Equal(new Vector2(0, 500), body.totalForce);
    }

    [Fact]
    public void ColliderListenerFiresWhenItsTargetRollsIntoIt()
    {
        ColliderListener basket = null, hole = null;
        Level(t =>
        {
            var ball = Make<AccelerometerListener>("Ball", t, new Vector2(-200, 0), a => { a.action = AccelerometerListener.Action.Move; a.scale = 10; });
            ball.gameObject.AddComponent<Rigidbody2D>();
            ball.gameObject.AddComponent<CircleCollider2D>().radius = 20;
            // The leaf starts on the hole with its own body and collider, but the traps react only
            // to their target, the ball.
            var leaf = Make<Image>("Leaf", t, new Vector2(200, 0)).gameObject;
            leaf.AddComponent<Rigidbody2D>();
            leaf.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
            ColliderListener Trap(string name, float x, string word)
            {
                var trap = Make<ColliderListener>(name, t, new Vector2(x, 0), h => h.target = ball.gameObject);
                var box = trap.gameObject.AddComponent<BoxCollider2D>();
                box.size = new Vector2(40, 40);
                box.isTrigger = true;
                On(trap.onAction, word);
                return trap;
            }
            basket = Trap("Basket", 0, "B");
            // With disableAfterCollision cleared, the basket fires B and keeps its collider
            // enabled. The hole uses the default, fires H once and disables its collider.
            basket.disableAfterCollision = false;
            hole = Trap("Hole", 200, "H");
        });
        // The ball rolls right under the tilt. It reaches the basket at x 0 within 40 frames and
        // the hole at x 200 within 40 more.
        Input.acceleration = new Vector3(1, 0, 0);
        Host.Frame(40);
        Assert.Equal("B", heard.said);
        Host.Frame(40);
        Input.acceleration = Vector3.zero;
        Assert.Equal("BH", heard.said);
        Assert.True(basket.GetComponent<Collider2D>().enabled);
        Assert.False(hole.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void PressButtonIsDownWhileHeldOverItAndFiresOnPressEachFrame()
    {
        PressButton pump = null;
        Level(t => pump = Make<PressButton>("Pump", t, default, p => { On(p.onDown, "D"); On(p.onUp, "U"); On(p.onPress, "."); }));
        // Down fires D, and each frame held over the button adds a dot. Moving off fires U, and no
        // dot is added while away. Moving back fires D again, with a dot for its frame. Releasing
        // fires U, giving D..UD.U.
        EventSystem.PointerDown(pump.gameObject);
        Host.Frame(2);
        EventSystem.PointerMove(new Vector2(300, 0));
        Host.Frame();
        EventSystem.PointerMove(pump.gameObject);
        Host.Frame();
        EventSystem.PointerUp(pump.gameObject);
        Host.Frame();
        Assert.Equal("D..UD.U", heard.said);
    }

    [Fact]
    public void PositionBoundsBringsAPieceDraggedOutBackInsideItsArea()
    {
        PositionBounds piece = null;
        Level(t =>
        {
            var area = GameSetup.Node("Area", t);
            ((RectTransform)area.transform).sizeDelta = new Vector2(200, 200);
            piece = Make<PositionBounds>("Float", t, default, p => p.bounds = (RectTransform)area.transform);
            piece.gameObject.AddComponent<DragObject>();
            Wire(piece.gameObject);
        });
        // The area is 200x200 around the origin. A drop at (60,-50) lies inside and stays.
        EventSystem.Drag(piece.gameObject, new Vector2(60, -50));
        Host.Frame();
        Assert.Equal(new Vector2(60, -50), piece.pos);
        // A drop at (400,-300) is pulled back to the area's corner (100,-100), each axis clamped.
        // The correction needs the frame that follows.
        EventSystem.Drag(piece.gameObject, new Vector2(400, -300));
        Host.Frame();
        Assert.Equal(new Vector2(100, -100), piece.pos);
    }

    [Fact]
    public void ParticlesOnTouchPlayUnderTheNewestFingerUntilItLifts()
    {
        ParticleSystem sparks = null;
        Game(t => GameSetup.Add<ParticlesOnTouch>("Sparks", t).particleSystem = sparks = GameSetup.Add<ParticleSystem>("System", t));
        // The particle system moves under the touch in the same frame and is playing by the next
        // one.
        Touch(new Vector2(120, 80));
        Host.Frame();
        Assert.Equal(new Vector2(120, 80), At(sparks));
        Host.Frame();
        Assert.True(sparks.isPlaying);
        // With two fingers down, the system follows the newest finger, the last in the touches
        // array. When all fingers lift, it stops.
        Touch(new Vector2(120, 80), new Vector2(-50, 10));
        Host.Frame();
        Assert.Equal(new Vector2(-50, 10), At(sparks));
        Touch();
        Host.Frame();
        Assert.False(sparks.isPlaying);
    }

    [Fact]
    public void SoundTouchListenersPlayTheirSoundOnTheTouchesTheyListenTo()
    {
        SoundTouchListener bell = null, gong = null;
        SoundSimpleHitTouchListener knock = null;
        Game(t =>
        {
            bell = Make<SoundTouchListener>("Bell", t, default, s => s.onTouchUp = false);
            bell.customAudio = bell.gameObject.AddComponent<AudioSource>();
            bell.customAudio.playOnAwake = false;
            // The bell's clip is 4410 samples at 44100 Hz, 0.1 s long, so it has ended by the 0.2
            // s wait. With onTouchUp off, the release starts nothing new.
            bell.customAudio.clip = AudioClip.Create("bell", 4410, 1, 44100, false);
            gong = Make<SoundTouchListener>("Gong", t, new Vector2(200, 0), s => { s.onTouchDown = false; s.sound = AudioClip.Create("gong", 0, 1, 44100, false); });
            knock = Make<SoundSimpleHitTouchListener>("Door", t, new Vector2(400, 0));
        });
        EventSystem.PointerDown(bell.gameObject);
        Assert.True(bell.customAudio.isPlaying);
        Host.Wait(0.2f);
        EventSystem.PointerUp();
        Assert.False(bell.customAudio.isPlaying);
        // The gong has onTouchDown off, so it plays through SFXManager on release only. After the
        // setters swap the two flags, it plays on press and not on release.
        EventSystem.PointerDown(gong.gameObject);
        Assert.False(Played("gong"));
        EventSystem.PointerUp();
        Assert.True(Played("gong"));
        gong.SetOnTouchUp(false);
        gong.SetOnTouchDown(true);
        Host.Wait(0.2f);
        EventSystem.PointerDown(gong.gameObject);
        Assert.True(Played("gong"));
        // The 0.2 s waits let Played tell a new start from the earlier one, since it only counts
        // sounds started within 0.01 s.
        Host.Wait(0.2f);
        EventSystem.PointerUp();
        Assert.False(Played("gong"));
        // The plain hit listener plays the shared gameSimpleHit sound on press.
        EventSystem.PointerDown(knock.gameObject);
        Assert.True(Played("gameSimpleHit"));
    }

    [Fact]
    public void GUIButtonsClickOnPressAndTheToggleSwapsItsStateSpriteAndEvent()
    {
        GUIToggleButton lamp = null;
        GameObject menu = null;
        Game(t =>
        {
            menu = GameSetup.Node("Menu", t, typeof(Image), typeof(GUISoundButton));
            var go = GameSetup.Node("Lamp", t, typeof(Image));
            ((RectTransform)go.transform).anchoredPosition = new Vector2(200, 0);
            lamp = go.AddComponent<GUIToggleButton>();
            lamp.image = go.GetComponent<Image>();
            lamp.onSprite = new Sprite { name = "on" };
            lamp.offSprite = new Sprite { name = "off" };
            lamp.isTweening = true;
            On(lamp.onEnableClick, "+");
            On(lamp.onDisableClick, "-");
        });
        // A GUI sound button plays guiClick on pointer down, not on release.
        EventSystem.PointerDown(menu);
        Assert.True(Played("guiClick"));
        EventSystem.PointerUp();
        Host.Wait(0.2f);
        EventSystem.PointerDown(lamp.gameObject);
        Assert.True(Played("guiClick"));
        // While held, the tweening toggle grows above 1.1 scale. Release switches it on, showing
        // the on sprite and firing onEnableClick (+), and within 0.2 s the scale is back to 1.
        Host.Frame(2);
        Assert.True(lamp.transform.localScale.x > 1.1f);
        EventSystem.PointerUp();
        Assert.Equal("on", lamp.image.sprite.name);
        Host.Wait(0.2f);
        Assert.Equal(1f, lamp.transform.localScale.x, 2);
        // A second tap switches it off, showing the off sprite and firing onDisableClick (-), so
        // said is +-.
        EventSystem.Tap(lamp.gameObject);
        Assert.Equal("off", lamp.image.sprite.name);
        Assert.Equal("+-", heard.said);
    }

    [Fact]
    public void BlockTouchPanelStopsTouchesToWhatItIsPutAfter()
    {
        Entity door = null;
        BlockTouchPanel panel = null;
        Level(t =>
        {
            door = Make<Entity>("Door", t);
            GameSetup.Node("Shelf", t);
            GameSetup.Node("Lamp", t);
            panel = Make<Image>("Block", t).gameObject.AddComponent<BlockTouchPanel>();
            On(door.onTouch, "T");
        });
        // The siblings start as Door 0, Shelf 1, Lamp 2, Block 3. SetAfter(door) puts the panel
        // right after the door at index 1. The panel is drawn over the door there, so the tap at
        // zero is blocked.
        panel.SetAfter(door.transform);
        Assert.Equal(1, panel.transform.GetSiblingIndex());
        EventSystem.Tap(Vector2.zero);
        // SetBefore(door) moves the panel to index 0, under the door, so this tap reaches the door
        // and fires the only T.
        panel.SetBefore(door.transform);
        Assert.Equal(0, panel.transform.GetSiblingIndex());
        EventSystem.Tap(Vector2.zero);
        // From Block, Door, Shelf, Lamp, SetAfter(Shelf) gives Door, Shelf, Block, Lamp, which is
        // index 2. SetBefore(Lamp) then leaves it at index 2.
        panel.SetAfter(panel.transform.parent.Find("Shelf"));
        Assert.Equal(2, panel.transform.GetSiblingIndex());
        panel.SetBefore(panel.transform.parent.Find("Lamp"));
        Assert.Equal(2, panel.transform.GetSiblingIndex());
        Assert.Equal("T", heard.said);
    }
}
