/*
 * Exercises the puzzles and helper components numbered 028 to 050. Each test builds a small scene
 * inside the callback given to PuzzleKit.Level and wires each component's fields by hand. It then
 * drives the scene with simulated taps, drags, dial turns and timed waits through EventSystem,
 * PuzzleKit and Host. The objects are kept in locals declared before the Level call so the
 * assertions can reach them after setup. The assertions check the state after wrong or partial
 * moves, and check that the object returned by PuzzleKit.Exit turns active only once the puzzle is
 * solved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Puzzles 028 to 050: each built as its level prefab holds it, solved by the player's moves, and not by a wrong one.</summary>
public class PuzzleTests028To050
{
    /// <summary>
    /// Forwards to the GameObject overload through the component's game object.
    /// </summary>
    static void Tap(Component c, int times = 1) => Tap(c.gameObject, times);
    static void Tap(GameObject go, int times = 1)
    {
        // Each tap must be reported as reaching the object. The message names the object, so a
        // blocked tap shows which one failed. With times 0 nothing is tapped.
        for (int i = 0; i < times; i++) Assert.True(EventSystem.Tap(go), go.name + " not reached");
    }

    /// <summary>
    /// The Vector3 is converted to a Vector2, so z is ignored and only x and y must lie within 0.1
    /// of the expected point.
    /// </summary>
    static void Near(Vector2 expected, Vector3 actual) => Assert.True(Vector2.Distance(expected, actual) < 0.1f, actual + " is not " + expected);

    [Fact]
    public void Puzzle028TapsCellsToTheirTrueSprites()
    {
        Cell028[] cells = null; GameObject exit = null;
        var sprites = new[] { new Sprite { name = "a" }, new Sprite { name = "b" }, new Sprite { name = "c" } };
        PuzzleKit.Level(root =>
        {
            // The true index is i + 1, so cell 0 must end on sprites[1] and cell 1 on sprites[2].
            cells = PuzzleKit.Grid<Cell028>("Cell", root, 2, 1, 120, (c, i) => { c.sprites = sprites; c.trueSpriteIndex = i + 1; });
            exit = PuzzleKit.Exit(PuzzleKit.Make<Puzzle028>("Puzzle", root, set: p => p.cells = cells), root);
        });
        // With three sprites, three taps bring cell 1 round to sprites[0], which checks the wrap.
        // One tap then puts cell 0 on its target while cell 1 is still wrong, so the exit stays
        // hidden.
        Tap(cells[1], 3);
        Assert.Same(sprites[0], cells[1].image.sprite);
        Tap(cells[0]);
        Assert.Same(sprites[1], cells[0].image.sprite);
        Assert.False(exit.activeSelf);
        // Two more taps take cell 1 from sprites[0] to sprites[2], its true sprite.
        Tap(cells[1], 2);
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void Puzzle029TurnsTheShaftsUntilEachHoldsItsIds()
    {
        Shaft029[] shafts = new Shaft029[2]; GameObject exit = null; Touchable buttons = null; GameObject[] turn = new GameObject[2];
        PuzzleKit.Level(root =>
        {
            // Item ids by cell: cells 0 to 2 hold id 3, which both shafts share; cells 3 to 7 hold
            // id 1; cells 8 to 12 hold id 2.
            var cells = new Cell029[13]; var items = new Item029[13];
            for (int k = 0; k < 13; k++)
            {
                cells[k] = PuzzleKit.Make<Cell029>("Cell" + k, root, new Vector2(k * 60 - 360, 0));
                items[k] = PuzzleKit.Make<Item029>("Item" + k, root, set: it => it.id = k < 3 ? 3 : k < 8 ? 1 : 2);
            }
            // Each row lists the eight cells one shaft turns. Both rows start with the shared
            // cells 0, 1 and 2.
            int[][] of = { new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, new[] { 0, 1, 2, 8, 9, 10, 11, 12 } };
            for (int s = 0; s < 2; s++)
                shafts[s] = PuzzleKit.Make<Shaft029>("Shaft" + s, root, new Vector2(s * 200 - 100, 0), sh =>
                {
                    sh.cells = of[s].Select(k => cells[k]).ToArray(); sh.commonCells = cells.Take(3).ToArray();
                    // Shaft 0 wants id 1 on its own cells and shaft 1 wants id 2. Both want the
                    // shared id 3 on the common cells.
                    sh.rightSide = s == 1; sh.itemsId = s + 1; sh.commonItemsId = 3;
                });
            // Saved start: one left turn (180 degrees, items 4 cells on) away from the solution.
            var start = items.ToArray(); var positions = new Vector2[2][] { new Vector2[8], new Vector2[8] };
            for (int j = 0; j < 8; j++)
            {
                // For j = 0 the item of cell 0 is saved at cell 4, and for j = 4 the item of cell
                // 4 is saved at cell 0. Every item of shaft 0's ring therefore sits four places,
                // half the ring, from where the solution needs it.
                start[of[0][(j + 4) % 8]] = items[of[0][j]];
                // Offsets are taken from each shaft's own position. Shaft 0's offsets get the same
                // four-place shift, while shaft 1's stay unshifted to match its zero turn.
                positions[0][(j + 4) % 8] = cells[of[0][j]].pos - shafts[0].pos;
                positions[1][j] = cells[of[1][j]].pos - shafts[1].pos;
            }
            var puzzle = PuzzleKit.Make<Puzzle029>("Puzzle", root, set: p => { p.shafts = shafts; p.cells = cells; });
            puzzle.startCondition = PuzzleKit.Make<StartConditionPuzzle029>("Start", root, set: c =>
            {
                c.puzzle = puzzle; c.cellsItems = start; c.cellsItemsRotations = new Vector3[13]; c.lastShaft = 0;
                // The saved rotations match the shifted start: shaft 0 stands at 180 degrees and
                // shaft 1 at 0.
                c.curRotations = new[] { new Vector3(0, 0, 180), Vector3.zero }; c.curRotationsPos = new[] { 1, 0 };
                c.itemsPositions0 = positions[0]; c.itemsPositions1 = positions[1];
            });
            puzzle.buttonsTouchable = buttons = PuzzleKit.Make<Touchable>("Buttons", root, new Vector2(0, -300));
            for (int s = 0; s < 2; s++) turn[s] = GameSetup.Button("Turn" + s, buttons.transform, shafts[s], "Turn", false);
            exit = PuzzleKit.Exit(puzzle, root);
        });
        // A wrong right turn, then three more to bring it back: never solved, the buttons come back.
        for (int i = 0; i < 4; i++)
        {
            // The tap on the other shaft's button must fail while the first turn is still running.
            // The 0.6 second wait lets that turn finish, after which the buttons must accept taps
            // again.
            Assert.True(EventSystem.Tap(turn[1]));
            Assert.False(EventSystem.Tap(turn[0]));
            Host.Wait(0.6f);
            Assert.False(exit.activeSelf);
            Assert.True(buttons.touchable);
        }
        Assert.True(EventSystem.Tap(turn[0]));
        Host.Wait(0.6f);
        Assert.True(exit.activeSelf);
        Assert.False(buttons.touchable);
        // DeltaAngle maps the reading into -180..180, so a z of 359.99 counts as -0.01 and passes
        // the one-decimal check.
        Assert.Equal(0f, Mathf.DeltaAngle(0f, shafts[0].transform.localEulerAngles.z), 1);
    }

    [Fact]
    public void Puzzle030TapsAPathWhoseSumEndsEqualAtTheEqualsCell()
    {
        Cell030[] cells = null; GameObject exit = null;
        PuzzleKit.Level(root =>
        {
            // 3 → + → 4 or 2 → =
            cells = PuzzleKit.Grid<Cell030>("Cell", root, 5, 1, 120, (c, i) => { c.value = new[] { "3", "+", "4", "2", "=" }[i]; c.GetComponent<Image>().raycastTarget = false; });
            // Adjacency: the 3 touches only the +. The + touches the 3, the 4 and the 2. Both the
            // 4 and the 2 touch the + and the =.
            int[][] near = { new[] { 1 }, new[] { 0, 2, 3 }, new[] { 1, 4 }, new[] { 1, 4 }, new[] { 2, 3 } };
            for (int i = 0; i < 5; i++) cells[i].nearCells = near[i].Select(n => cells[n]).ToArray();
            var puzzle = PuzzleKit.Make<Puzzle030>("Puzzle", root, new Vector2(0, 300), p => { p.cells = cells; p.startCell = cells[0]; p.endCell = cells[4]; p.solutionValue = 7; p.lastOperator = ""; });
            exit = PuzzleKit.Exit(puzzle, root);
        });
        // The 4 is not next to the start cell, so a path cannot begin there.
        Assert.False(EventSystem.Tap(cells[2].gameObject));
        Tap(cells[1]); Tap(cells[3]);
        // After 3 + 2, the + is already on the path and the 4 is not next to the 2, so neither tap
        // may be accepted.
        Assert.False(EventSystem.Tap(cells[1].gameObject) || EventSystem.Tap(cells[2].gameObject));
        Tap(cells[4]); // 3 + 2 = 5: the end cell pulses, then the path starts again from the 3
        Assert.False(exit.activeSelf);
        Host.Wait(1.3f);
        // The path 3 + 4 = gives 7, the solution value.
        Tap(cells[1]); Tap(cells[2]); Tap(cells[4]);
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void Item031MarkShowsOnlyUnderTheLens()
    {
        Item031 mark = null; DragObject lens = null;
        PuzzleKit.Level(root =>
        {
            lens = PuzzleKit.Make<DragObject>("Lens", root, new Vector2(100, 0));
            mark = PuzzleKit.Make<Item031>("Mark", root, default, m => m.lens = lens);
        });
        // The lens starts 100 units away, and at that distance the mark is fully transparent.
        Assert.Equal(0f, mark.image.color.a);
        // At 30 units the mark must be only partly visible. Host.Frame lets it update before the
        // alpha is read.
        Assert.True(EventSystem.Drag(lens.gameObject, new Vector2(30, 0)));
        Host.Frame();
        Assert.InRange(mark.image.color.a, 0.1f, 0.9f);
        Assert.True(EventSystem.Drag(lens.gameObject, Vector2.zero));
        Host.Frame();
        Assert.Equal(1f, mark.image.color.a, 3);
        // Once the lens is right over it, the mark is fully opaque and keeps its normal scale.
        Assert.Equal(Vector3.one, mark.transform.localScale);
    }

    [Fact]
    public void Puzzle032TurnsThreeDialsToTheirAngles()
    {
        RotateDragObject[] dials = null; GameObject exit = null;
        PuzzleKit.Level(root =>
        {
            // The range of 5 is wide enough that the readings of 92 and -2 below still solve the
            // puzzle.
            var puzzle = PuzzleKit.Make<Puzzle032>("Puzzle", root, new Vector2(0, 400), p => p.maxSolutionRange = 5);
            dials = new[] { 30f, 45f, 100f }.Select((z, i) => PuzzleKit.Make<RotateDragObject>("Dial" + i, root, new Vector2(i * 200, 0), d =>
            {
                d.transform.localEulerAngles = new Vector3(0, 0, z);
                // Every dial runs CheckCondition when a drag ends, so each PuzzleKit.Turn is
                // followed by a check.
                d.onEndDragEvent.AddPersistentListener(puzzle, "CheckCondition");
            })).ToArray();
            puzzle.item1 = dials[0]; puzzle.item2 = dials[1]; puzzle.item3 = dials[2];
            exit = PuzzleKit.Exit(puzzle, root);
            puzzle.onTrueAction.AddPersistentListener(puzzle, "OnComplete");
        });
        // The dials end at 90, 92 and 50, since 100 - 50 = 50. Dial 2 is still far off, so the
        // exit stays hidden.
        PuzzleKit.Turn(dials[0], 60); PuzzleKit.Turn(dials[1], 47); PuzzleKit.Turn(dials[2], -50);
        Assert.Equal(50f, dials[2].rotation, 1);
        Assert.False(exit.activeSelf);
        // Dial 2 goes from 50 to -2, within 5 of 0, and the puzzle is solved.
        PuzzleKit.Turn(dials[2], -52);
        Assert.True(exit.activeSelf);
        Host.Wait(0.6f);
        // After the wait, dial 1 reads 90 instead of 92 and dial 2 reads about 0, so the solved
        // dials have snapped to exact angles.
        Assert.Equal(90f, dials[1].rotation, 1);
        Assert.Equal(0f, Mathf.DeltaAngle(0, dials[2].rotation), 1);
    }

    [Fact]
    public void Puzzle034DropsThePiecesOnOneWholeSolution()
    {
        Item034[] pieces = null; GameObject exit = null;
        Vector2[][] layouts = { new[] { new Vector2(0, 0), new Vector2(100, 0) }, new[] { new Vector2(0, 100), new Vector2(100, 100) } };
        PuzzleKit.Level(root =>
        {
            // A rejected drop asks GUIManager for the GUI camera.
            new GameObject("CanvasGUI").AddComponent<GUIController>().camera = new GameObject("Camera").AddComponent<Camera>();
            // The field is centred at (50, 50) and is 300 wide, so it spans -100 to 200 on each
            // axis. The drop at x = -250 lies outside it.
            var field = PuzzleKit.Make<Image>("Field", root, new Vector2(50, 50)); field.rectTransform.sizeDelta = new Vector2(300, 300);
            pieces = Enumerable.Range(0, 2).Select(i => PuzzleKit.Make<Item034>("Piece" + i, root, default, p =>
            {
                p.gameObject.AddComponent<DragObject>(); p.startPos = new Vector2(-400, i * -150); p.fieldBounds = field.rectTransform;
            })).ToArray();
            var puzzle = PuzzleKit.Make<Puzzle034>("Puzzle", root, new Vector2(0, 400), p =>
            {
                p.accuracyRange = 20; p.items = pieces;
                // One solution per layout. Items are numbered from 1 and paired with their layout
                // position.
                p.solutions = layouts.Select(l => new Puzzle034.PuzzleSolution(2) { itemsData = l.Select((v, i) => new Puzzle034.PuzzleSolution.ItemData(i + 1, v)).ToArray() }).ToArray();
            });
            exit = PuzzleKit.Exit(puzzle, root);
        });
        // Off every layout: rejected, and left where dropped. Then piece 0 on layout 0 and piece 1 on layout 1: each
        // drop is accepted, but the layouts mix. Then piece 1 on layout 0.
        Assert.True(EventSystem.Drag(pieces[1].gameObject, new Vector2(-250, 0)));
        Assert.Equal(new Vector2(-250, 0), pieces[1].pos);
        // (5, -4) is within the accuracy range of 20 from layout 0's first point. (102, 98) is
        // within 20 of layout 1's second point.
        EventSystem.Drag(pieces[0].gameObject, new Vector2(5, -4));
        EventSystem.Drag(pieces[1].gameObject, new Vector2(102, 98));
        Assert.False(exit.activeSelf);
        // (98, 2) lies near (100, 0), which completes layout 0 with both pieces.
        EventSystem.Drag(pieces[1].gameObject, new Vector2(98, 2));
        Assert.True(exit.activeSelf);
        Host.Wait(0.6f);
        // After the wait, both pieces sit exactly on layout 0's points rather than where they were
        // dropped.
        Assert.Equal(layouts[0], pieces.Select(p => p.pos));
    }

    [Fact]
    public void Puzzle036MovesBothBlocksOntoTheirFinishCells()
    {
        Item036[] blocks = null; Cell036[] cells = null; GameObject exit = null; var move = new GameObject[4];
        PuzzleKit.Level(root =>
        {
            // Cells are numbered row by row: 0 to 2 in the top row and 3 to 5 below. Cell 5,
            // bottom right, is locked.
            cells = PuzzleKit.Grid<Cell036>("Cell", root, 3, 2, 100, (c, i) => c.locked = i == 5);
            for (int i = 0; i < 6; i++) // up, right, down, left
                cells[i].nearCells = new[] { i >= 3 ? cells[i - 3] : null, i % 3 < 2 ? cells[i + 1] : null, i < 3 ? cells[i + 3] : null, i % 3 > 0 ? cells[i - 1] : null };
            // Block 0 goes from cell 0 to cell 1 and block 1 from cell 1 to cell 2, so each
            // finishes where the other block or an empty cell begins.
            blocks = Enumerable.Range(0, 2).Select(i => PuzzleKit.Make<Item036>("Block" + i, root, default, b => { b.startCell = cells[i]; b.finishCell = cells[i + 1]; })).ToArray();
            var puzzle = PuzzleKit.Make<Puzzle036>("Puzzle", root, new Vector2(0, 400), p => { p.cells = cells; p.items = blocks; });
            // The button at index d passes d to Move, in the same up, right, down, left order as
            // the neighbour arrays.
            for (int d = 0; d < 4; d++) move[d] = GameSetup.Button("Move" + d, root, puzzle, "Move", d);
            exit = PuzzleKit.Exit(puzzle, root);
        });
        // Moving down puts the blocks on cells 3 and 4. Each move is given 0.4 seconds to finish.
        Tap(move[2]); Host.Wait(0.4f);
        Tap(move[1]); Host.Wait(0.4f); // blocked: the locked cell ahead of block 1, block 1 ahead of block 0
        Assert.Equal(new[] { cells[3].pos, cells[4].pos }, blocks.Select(b => b.pos));
        Assert.False(exit.activeSelf);
        // Moving up returns them to cells 0 and 1, and moving right then ends them on their finish
        // cells 1 and 2.
        Tap(move[0]); Host.Wait(0.4f);
        Tap(move[1]); Host.Wait(0.4f);
        Assert.Equal(new[] { cells[1].pos, cells[2].pos }, blocks.Select(b => b.pos));
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void Puzzle037TapsSlideItemsIntoTheEmptyCellToTheirFinish()
    {
        Cell037[] cells = null; Item037[] items = null; GameObject exit = null;
        PuzzleKit.Level(root =>
        {
            items = Enumerable.Range(0, 2).Select(i => PuzzleKit.Make<Item037>("Item" + i, root)).ToArray();
            var group = PuzzleKit.Make<Touchable>("Cells", root);
            // Items 0 and 1 start in cells 0 and 1 and must finish in cells 1 and 2, so cell 2
            // starts as the only empty cell.
            cells = PuzzleKit.Grid<Cell037>("Cell", group.transform, 3, 1, 100, (c, i) => { c.startItem = i < 2 ? items[i] : null; c.finishItem = i > 0 ? items[i - 1] : null; });
            for (int i = 0; i < 3; i++) cells[i].nearCells = new[] { i > 0 ? cells[i - 1] : null, i < 2 ? cells[i + 1] : null };
            exit = PuzzleKit.Exit(PuzzleKit.Make<Puzzle037>("Puzzle", root, new Vector2(0, 400), p => { p.cells = cells; p.items = items; p.cellsGroup = group; }), root);
        });
        Tap(cells[0]); Tap(cells[1]); Tap(cells[2]); // no empty neighbour; there; back
        Host.Wait(0.4f);
        Assert.Equal(new[] { cells[0].pos, cells[1].pos }, items.Select(it => it.pos));
        Assert.False(exit.activeSelf);
        // Item 1 slides into cell 2, then item 0 into the cell it freed.
        Tap(cells[1]); Tap(cells[0]);
        Host.Wait(0.4f);
        Assert.Equal(new[] { cells[1].pos, cells[2].pos }, items.Select(it => it.pos));
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void Puzzle038LightSwitchSwapsTheDarkSceneryAndThePaintedBoard()
    {
        Puzzle038 room = null; Element[] parts = null; GameObject light = null, darkDoor = null;
        PuzzleKit.Level(root =>
        {
            var stage = PuzzleKit.Make<StageController>("Stage", root, default, s => s.gameObject.AddComponent<Events>());
            foreach (var id in new[] { "ShowDarkDoor", "HideDarkDoor" })
                stage.adapter.events.eventsComponents[id] = new GameObject(id).AddComponent<Events>();
            darkDoor = PuzzleKit.Opens(stage.adapter.events.eventsComponents["ShowDarkDoor"].events, root, "DarkDoor");
            stage.adapter.events.eventsComponents["HideDarkDoor"].events.AddPersistentListener(darkDoor, "SetActive", false);
            var level = new GameObject("Level_038").AddComponent<LevelController>();
            level.stageController = stage;
            parts = new[] { "BgDark", "Board", "BoardPainted", "BoardDarkPainted", "RollerDark", "KeyboardDark" }.Select(n => PuzzleKit.Make<Element>(n, root)).ToArray();
            // Only the plain board starts active, which is the lit room.
            foreach (var part in parts) part.gameObject.SetActive(part.name == "Board");
            room = PuzzleKit.Make<Puzzle038>("Room", root, default, r =>
            {
                r.levelController = level;
                r.bgDark = parts[0]; r.board = parts[1]; r.boardPainted = parts[2]; r.boardDarkPainted = parts[3]; r.rollerDark = parts[4]; r.keyboardDark = parts[5];
            });
            light = GameSetup.Button("Light", root, room, "ToggleLight");
            // The light button's tween turns it 30 degrees in 0.2 seconds. With autoPlay and
            // autoKill off, it neither starts by itself nor is discarded when it completes.
            room.lightButtonTween = light.AddComponent<DG.Tweening.DOTweenAnimation>();
            room.lightButtonTween.animationType = DG.Tweening.Core.DOTweenAnimationType.LocalRotate;
            room.lightButtonTween.endValueV3 = new Vector3(0, 0, 30); room.lightButtonTween.duration = 0.2f;
            room.lightButtonTween.autoPlay = false; room.lightButtonTween.autoKill = false;
        });
        // The names come out in the array's order, so each expected string follows that order.
        string Shown() => string.Join(",", parts.Where(p => p.gameObject.activeSelf).Select(p => p.name));
        Tap(light); Host.Wait(0.6f);
        Assert.Equal("BgDark,RollerDark,KeyboardDark", Shown());
        Assert.True(darkDoor.activeSelf);
        Tap(light); Host.Wait(0.6f);
        Assert.Equal("Board", Shown());
        Assert.False(darkDoor.activeSelf);
        // The level's events: the roller picked up, then used on the board.
        room.OnRollerPickedUp(); room.PaintBoard(); Host.Wait(0.6f);
        Assert.Equal("BoardPainted", Shown());
        Tap(light); Host.Wait(0.6f);
        // With the roller picked up, RollerDark no longer appears, and the painted board shows in
        // its dark form.
        Assert.Equal("BgDark,BoardDarkPainted,KeyboardDark", Shown());
    }

    [Fact]
    public void Puzzle039ButtonsRotateTheItemsAroundTheirCells()
    {
        Cell039[] cells = null; Item039[] items = null; Button039[] buttons = null; GameObject exit = null;
        PuzzleKit.Level(root =>
        {
            items = Enumerable.Range(0, 4).Select(i => PuzzleKit.Make<Item039>("Item" + i, root)).ToArray();
            // Cell 0 must end with item 2, cell 1 with item 0, cell 2 with item 1, and cell 3 with
            // item 3.
            int[] solved = { 2, 0, 1, 3 };
            cells = PuzzleKit.Grid<Cell039>("Cell", root, 4, 1, 100, (c, i) => { c.startItem = items[i]; c.trueItem = items[solved[i]]; });
            buttons = Enumerable.Range(0, 2).Select(b => PuzzleKit.Make<Button039>("Button" + b, root, new Vector2(b * 100 + 50, -150), bt =>
            {
                // Button 0 turns cells 0 to 2 and button 1 turns cells 1 to 3, so the two buttons
                // share cells 1 and 2.
                bt.gameObject.AddComponent<AudioSource>(); bt.cells = cells.Skip(b).Take(3).ToList();
            })).ToArray();
            exit = PuzzleKit.Exit(PuzzleKit.Make<Puzzle039>("Puzzle", root, new Vector2(0, 400), p =>
            {
                p.buttonsGroup = p.gameObject.AddComponent<CanvasGroup>(); p.cells = cells; p.items = items; p.buttons = buttons;
            }), root);
        });
        // Button 1 moves the item of cell 3 to cell 1, and the others each move one cell on: 1 to
        // 2 and 2 to 3.
        Tap(buttons[1]); Host.Wait(0.4f);
        Assert.Equal(cells[1].pos, items[3].pos);
        Tap(buttons[1]); Host.Wait(0.4f);
        Tap(buttons[1]); Host.Wait(0.4f);
        // Three turns of a three-cell ring put every item back where it started.
        Assert.Equal(cells.Select(c => c.pos), items.Select(it => it.pos));
        Assert.False(exit.activeSelf);
        // Button 0 moves item 0 to cell 1, item 1 to cell 2 and item 2 to cell 0, which is the
        // solved order.
        Tap(buttons[0]); Host.Wait(0.4f);
        Assert.Equal(cells[1].pos, items[0].pos);
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void Puzzle040And043BallAndRingTakeTurnsAndNeverOpenTheExitThemselves()
    {
        Ball043 ball = null; Ring043 ring = null; GameObject[] exits = null; Transform canvas = null;
        PuzzleKit.Level(root =>
        {
            canvas = root;
            var puzzles = new ConditionBase[] { PuzzleKit.Make<Puzzle040>("Puzzle040", root, new Vector2(0, 400)), PuzzleKit.Make<Puzzle043>("Puzzle043", root, new Vector2(0, 500)) };
            ring = PuzzleKit.Make<Ring043>("Ring", root, default, r => { r.radius = 80; r.onEndDragEvent.AddPersistentListener(puzzles[1], "CheckCondition"); });
            ball = PuzzleKit.Make<Ball043>("Ball", root, new Vector2(50, 0), b =>
            {
                b.ring = ring; b.GetComponent<Rigidbody2D>().simulated = false; b.rect.sizeDelta = new Vector2(40, 40);
                b.onEndDragEvent.AddPersistentListener(puzzles[0], "CheckCondition");
            });
            ring.ball = ball;
            exits = puzzles.Select(p => PuzzleKit.Exit(p, root)).ToArray();
        });
        // Dragging the ball pulls it with physics on and the ring locked; turning the ring carries the ball and snaps to 90.
        var body = ball.GetComponent<Rigidbody2D>();
        EventSystem.PointerDown(ball.gameObject);
        EventSystem.PointerMove(ball.gameObject, new Vector2(50, -100));
        Host.Frame(2);
        Assert.True(body.simulated);
        Assert.True(body.totalForce.y < 0);
        Assert.False(ring.touchable);
        EventSystem.PointerUp();
        Assert.False(body.simulated);
        Assert.True(ring.touchable);
        // The ring is turned 100 degrees and must snap to 90. Turning the ball's start point (50,
        // 0) by 90 degrees about the origin gives (0, 50).
        PuzzleKit.Turn(ring, 100);
        Host.Wait(0.4f);
        Assert.Equal(90f, ring.rotation, 1);
        Near(new Vector2(0, 50), ball.worldPos);
        // After the turn, the ball is back under the canvas root and can be dragged again.
        Assert.Same(canvas, ball.transform.parent);
        Assert.True(ball.touchable);
        // Neither puzzle's exit opens from these moves alone.
        Assert.All(exits, e => Assert.False(e.activeSelf));
    }

    [Fact]
    public void Mover041WheelMovesTheChainsOppositeWays()
    {
        Mover041 wheel = null; Element[] chains = null;
        PuzzleKit.Level(root =>
        {
            chains = Enumerable.Range(0, 2).Select(i => PuzzleKit.Make<Element>("Chain" + i, root, new Vector2(i * 300 - 150, 0))).ToArray();
            wheel = PuzzleKit.Make<Mover041>("Wheel", root, default, w => { w.chain1 = chains[0]; w.chain2 = chains[1]; });
        });
        // A turn of 50 moves the chains 10 units, which is 0.2 per degree: chain 0 up and chain 1
        // down.
        PuzzleKit.Turn(wheel, 50);
        Near(new Vector2(-150, 10), chains[0].pos); Near(new Vector2(150, -10), chains[1].pos);
        // The net turn is then -30, so the chains end 6 units from their start, each on the other
        // side.
        PuzzleKit.Turn(wheel, -80);
        Near(new Vector2(-150, -6), chains[0].pos); Near(new Vector2(150, 6), chains[1].pos);
    }

    [Fact]
    public void Puzzle042SwipesItemsIntoAMagicSquare()
    {
        Cell042[] cells = null; Image[] lines = null; Touchable group = null; GameObject exit = null;
        // The solved magic square, row by row. Every row and column sums to 15.
        int[] square = { 2, 7, 6, 9, 5, 1, 4, 3, 8 };
        PuzzleKit.Level(root =>
        {
            group = PuzzleKit.Make<Touchable>("Cells", root);
            // The 3 sits in the last cell and the cell before it is empty; an empty cell counts its own value.
            cells = PuzzleKit.Grid<Cell042>("Cell", group.transform, 3, 3, 100, (c, i) =>
            {
                c.value = i == 8 ? 8 : 0;
                if (i != 7) c.startItem = PuzzleKit.Make<Item042>("Item" + i, root, default, it => it.value = i == 8 ? 3 : square[i]);
            });
            for (int i = 0; i < 9; i++) // up, right, down, left
                cells[i].nearCells = new[] { i >= 3 ? cells[i - 3] : null, i % 3 < 2 ? cells[i + 1] : null, i < 6 ? cells[i + 3] : null, i % 3 > 0 ? cells[i - 1] : null };
            lines = Enumerable.Range(0, 6).Select(i => PuzzleKit.Make<Image>("Line" + i, root)).ToArray();
            exit = PuzzleKit.Exit(PuzzleKit.Make<Puzzle042>("Puzzle", root, new Vector2(0, 400), p => { p.cellsGroup = group; p.cells = cells; p.indicators = lines; }), root);
        });
        bool Swipe(int cell, Vector2 dir) => EventSystem.Drag(cells[cell].gameObject, (Vector2)cells[cell].worldPos + dir * 100);
        // Indicators 0 to 2 follow the rows and 3 to 5 the columns. The bottom row reads 4 + 0 + 3
        // = 7, the middle column 7 + 5 + 0 = 12 and the right column 6 + 1 + 3 = 10. The other
        // three lines sum to 15.
        Assert.Equal(new[] { 1f, 1, 0, 1, 0, 0 }, lines.Select(l => l.color.a));
        Assert.True(Swipe(6, Vector2.right));
        Assert.False(Swipe(7, Vector2.left)); // the grid is locked while the item slides
        Host.Wait(0.4f);
        // After the swipe, the bottom row is 0 + 4 + 3 and the left column is 2 + 9 + 0, so the
        // left column's indicator goes dark too.
        Assert.Equal(new[] { 1f, 1, 0, 0, 0, 0 }, lines.Select(l => l.color.a));
        Assert.False(exit.activeSelf);
        Assert.True(Swipe(7, Vector2.left)); Host.Wait(0.4f);
        // With the 4 back in place, the 3 moves to cell 7 and the empty last cell counts 8. The
        // bottom row, middle column and right column all reach 15.
        Assert.True(Swipe(8, Vector2.left)); Host.Wait(0.4f);
        Assert.True(exit.activeSelf);
        Assert.All(lines, l => Assert.Equal(1f, l.color.a));
        // Once solved, the cells no longer accept touches.
        Assert.False(group.touchable);
    }

    [Fact]
    public void Puzzle045DragsTheChainByEitherHeadOverTheSolutionCells()
    {
        Cell045[] cells = null; Item045[] chain = null; GridTouchController045 grid = null; GameObject exit = null;
        PuzzleKit.Level(root =>
        {
            var field = PuzzleKit.Make<RectTransform>("Cells", root);
            // Cells are numbered row by row, so the solution cells 4 and 5 are the bottom middle
            // and bottom right.
            cells = PuzzleKit.Grid<Cell045>("Cell", field, 3, 2, 100, (c, i) => c.solutionCell = i >= 4);
            for (int i = 0; i < 6; i++) // up, right, down, left
                cells[i].nearCells = new[] { i >= 3 ? cells[i - 3] : null, i % 3 < 2 ? cells[i + 1] : null, i < 3 ? cells[i + 3] : null, i % 3 > 0 ? cells[i - 1] : null };
            // Both ends lead: from the first the chain follows prevItem, from the other nextItem.
            chain = Enumerable.Range(0, 2).Select(i => PuzzleKit.Make<Item045>("Link" + i, field, default, it => { it.isFirst = it.isHead = i == 0; it.SetCell(cells[i]); cells[i].item = it; })).ToArray();
            chain[0].prevItem = chain[1]; chain[1].nextItem = chain[0]; chain[1].isHead = true;
            var puzzle = PuzzleKit.Make<Puzzle045>("Puzzle", root, new Vector2(0, 400), p =>
            {
                // Both links are heads and both are solution items, so either end can lead the
                // chain and both links must end on solution cells.
                p.minActionDistance = 50; p.maxActionDistance = 150; p.cells = cells; p.headItems = chain; p.solutionsItems = chain;
            });
            grid = PuzzleKit.Make<GridTouchController045>("Touch", root, new Vector2(100, -50), g => { g.puzzleController = puzzle; g.cellsParentRect = (RectTransform)field; });
            puzzle.gridTouchController = grid; grid.rect.sizeDelta = new Vector2(400, 300);
            exit = PuzzleKit.Exit(puzzle, root);
        });
        // Builds pointer points from cell to cell, four steps per segment. Only the first segment
        // includes its start point, so joints are not repeated. For the path 1, 4, 5, 2 this gives
        // 5 + 4 + 4 = 13 points.
        void Stroke(params int[] path) => PuzzleKit.Pointer(grid.gameObject, path.Skip(1).SelectMany((c, i) =>
            Enumerable.Range(i == 0 ? 0 : 1, i == 0 ? 5 : 4).Select(k => Vector2.Lerp(cells[path[i]].pos, cells[c].pos, k / 4f))).ToArray());
        Stroke(1, 2); // led by the last link
        Stroke(0, 1); // from an empty cell: nothing
        Host.Wait(0.2f);
        Assert.Equal(new[] { cells[1].pos, cells[2].pos }, chain.Select(it => it.pos));
        Assert.False(exit.activeSelf);
        // Link 0, now on cell 1, leads down to cell 4 and then to cell 5, with link 1 following to
        // cells 1 and then 4.
        Stroke(1, 4, 5, 2); // solved on cell 5: the rest of the stroke moves nothing
        Host.Wait(0.2f);
        Assert.Equal(new[] { cells[5].pos, cells[4].pos }, chain.Select(it => it.pos));
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void Puzzle046ButtonsCycleRowsUntilEveryRowSumIsTrue()
    {
        Button046[] buttons = null; Image[] rows = null; GameObject exit = null;
        var sprites = new[] { new Sprite { name = "row1" }, new Sprite { name = "row2" }, new Sprite { name = "row3" } };
        PuzzleKit.Level(root =>
        {
            buttons = PuzzleKit.Grid<Button046>("Button", root, 3, 1, 100, (b, i) => { b.gameObject.AddComponent<AudioSource>(); b.value = i + 2; b.sprites = sprites; });
            rows = Enumerable.Range(0, 3).Select(i => PuzzleKit.Make<Image>("Row" + i, root, new Vector2(-200, -i * 100))).ToArray();
            // The rows are checked against 2, 3 and 4. Each button has three sprites and a value
            // of its index plus 2.
            exit = PuzzleKit.Exit(PuzzleKit.Make<Puzzle046>("Puzzle", root, new Vector2(0, 400), p => { p.trueValues = new[] { 2, 3, 4 }; p.indicators = rows; p.buttons = buttons; }), root);
        });
        Tap(buttons[0]);
        // Four taps leave button 2 blank with alpha 0. Only the first row is lit, by the single
        // tap on button 0.
        Tap(buttons[2], 4);
        Assert.Equal(0f, buttons[2].image.color.a);
        Assert.Equal(new[] { 1f, 0, 0 }, rows.Select(r => r.color.a));
        // Three more taps, seven in all, leave button 2 on sprites[2], which lights the third row.
        Tap(buttons[2], 3);
        Assert.Same(sprites[2], buttons[2].image.sprite);
        Assert.Equal(new[] { 1f, 0, 1 }, rows.Select(r => r.color.a));
        Assert.False(exit.activeSelf);
        // Two taps on button 1 light the middle row, and the exit opens.
        Tap(buttons[1], 2);
        Assert.True(exit.activeSelf);
        Assert.All(rows, r => Assert.Equal(1f, r.color.a));
    }

    [Fact]
    public void Item047PressPulsesItsImageAndSendsTheTouch()
    {
        Item047 press = null; GameObject opened = null;
        PuzzleKit.Level(root =>
        {
            press = PuzzleKit.Make<Item047>("Press", root, default, b =>
            {
                // The clip lets the test see the audio play. onTouch is created here so that
                // PuzzleKit.Opens has an event to attach to.
                b.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "pulse" }; b.imageRect = PuzzleKit.Make<Image>("Image", b.transform).rectTransform; b.onTouch = new UnityEngine.Events.UnityEvent();
            });
            opened = PuzzleKit.Opens(press.onTouch, root, "Opened");
        });
        Tap(press);
        Assert.True(opened.activeSelf);
        Assert.True(press.audio.isPlaying);
        Host.Wait(0.2f);
        // Halfway through the pulse the image is scaled to 1.2. By 0.4 seconds it is back to 1.
        Assert.Equal(1.2f, press.imageRect.localScale.x, 2);
        Host.Wait(0.2f);
        Assert.Equal(1f, press.imageRect.localScale.x, 2);
    }

    [Fact]
    public void Puzzle049TurnsTheItemsAroundACellToTheirTrueIds()
    {
        Cell049[] cells = null; Item049[] items = null; GameObject exit = null;
        PuzzleKit.Level(root =>
        {
            items = new[] { 1, 2, 3, 9 }.Select(id => PuzzleKit.Make<Item049>("Item" + id, root, default, it => it.id = id)).ToArray();
            // Cells 0 to 3 sit above, right of, below and left of the centre cell 4.
            Vector2[] at = { new Vector2(0, 100), new Vector2(100, 0), new Vector2(0, -100), new Vector2(-100, 0), Vector2.zero };
            // Cell 3 starts empty and the centre holds the id 9 item. Cell 1's target id 0 belongs
            // to no item, and the final assert shows it counts as met by an empty cell.
            int[] start = { 0, 1, 2, -1, 3 }, trueIds = { 3, 0, 1, 2, 9 };
            cells = Enumerable.Range(0, 5).Select(i => PuzzleKit.Make<Cell049>("Cell" + i, root, at[i], c =>
            {
                c.startItem = start[i] < 0 ? null : items[start[i]]; c.trueId = trueIds[i];
            })).ToArray();
            // Each outer cell lists the centre and the next outer cell, going up, right, down,
            // left.
            for (int i = 0; i < 4; i++) cells[i].nearCells = new[] { cells[4], cells[(i + 1) % 4] };
            cells[4].nearCells = cells.Take(4).ToArray();
            exit = PuzzleKit.Exit(PuzzleKit.Make<Puzzle049>("Puzzle", root, new Vector2(0, 400), p => p.cells = cells), root);
        });
        Tap(cells[3]); // empty: nothing
        // Tapping the centre moves every outer item one cell on round the ring: the item in cell 0
        // to cell 1, the one in cell 1 to cell 2, and so on. The centre item stays put.
        Tap(cells[4]); Host.Wait(0.2f);
        Assert.Equal(new[] { cells[1].pos, cells[2].pos, cells[3].pos, cells[4].pos }, items.Select(it => it.pos));
        Assert.False(exit.activeSelf);
        Tap(cells[4]); Host.Wait(0.2f);
        // After a second turn, the cells hold ids 3, none, 1 and 2, with 9 in the centre, matching
        // the target ids.
        Assert.Equal(new[] { cells[2].pos, cells[3].pos, cells[0].pos, cells[4].pos }, items.Select(it => it.pos));
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void Puzzle050FillsTheWholePathOrFlashesTheLeftoversAndResets()
    {
        Cell050[] cells = null; GameObject exit = null;
        // Three separate sprites, so the asserts can tell the locked, start and filled states
        // apart with Assert.Same.
        Sprite locked = new Sprite { name = "locked" }, first = new Sprite { name = "first" }, filled = new Sprite { name = "filled" };
        PuzzleKit.Level(root =>
        {
            cells = PuzzleKit.Grid<Cell050>("Cell", root, 3, 1, 100, (c, i) =>
            {
                c.itemImage = PuzzleKit.Make<Image>("Item", c.transform); c.arrow = PuzzleKit.Make<Image>("Arrow", c.transform);
                c.lockedSprite = locked; c.enabledStartSprite = first; c.enabledSprite = filled;
            });
            for (int i = 0; i < 3; i++) // six directions: 1 right, 4 left
                cells[i].nearCells = new[] { null, i < 2 ? cells[i + 1] : null, null, null, i > 0 ? cells[i - 1] : null, null };
            exit = PuzzleKit.Exit(PuzzleKit.Make<Puzzle050>("Puzzle", root, new Vector2(0, 400), p => p.cells = cells), root);
        });
        Tap(cells[1]); Host.Wait(0.2f);
        // The path started on cell 1 and cannot get back to cell 0, so cell 0 shows the locked
        // sprite as the error.
        Tap(cells[2]); Host.Wait(0.2f); // dead end with the first cell left: it shows the error, then all reset
        Assert.Same(locked, cells[0].itemImage.sprite);
        Assert.False(exit.activeSelf);
        // After the one-second error display, every cell's item image is transparent again.
        Host.Wait(1f);
        Assert.All(cells, c => Assert.Equal(0f, c.itemImage.color.a));
        // Starting from cell 0, two taps solve it. Cell 2 also ends filled even though it was not
        // tapped in this round.
        Tap(cells[0]); Host.Wait(0.2f);
        Tap(cells[1]); Host.Wait(0.4f);
        Assert.True(exit.activeSelf);
        Assert.Equal(new[] { first, filled, filled }, cells.Select(c => c.itemImage.sprite));
    }
}
