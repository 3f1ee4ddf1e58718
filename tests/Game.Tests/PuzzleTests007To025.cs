/*
 * Builds puzzles 007 to 025 one per test and checks each by the player's moves. Each test declares
 * locals, assigns them inside the build callback given to PuzzleKit.Level, and reads them only
 * after Level returns, once the first frame has run. Moves go through EventSystem taps, drags and
 * PuzzleKit pointer paths. Host.Wait advances game time so animations and busy states end before
 * the next move or assertion. Success is read from the Exit object that the puzzle's true action
 * activates; a false return from Tap or Drag marks input the puzzle refused while busy, solved or
 * locked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Puzzles 007-025: each built as its level prefab holds it, solved by the player's moves; a wrong move does not solve it.</summary>
public class PuzzleTests007To025
{
    /// <summary>
    /// Make&lt;Image&gt; finds the Image the new object already carries, so the result is that
    /// component, not a second one.
    /// </summary>
    static Image Img(string name, Transform parent, Vector2 pos = default) => PuzzleKit.Make<Image>(name, parent, pos);
    /// <summary>
    /// A named sprite with no texture; the tests compare sprites by reference with Assert.Same, so
    /// only identity matters.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
    /// <summary>
    /// One straight move from the object's screen position by (dx, dy), then a 0.6 s wait so the
    /// slide animation ends before the next swipe or assertion.
    /// </summary>
    static void Swipe(Component c, float dx, float dy)
    {
        var at = EventSystem.ScreenPositionOf(c.gameObject);
        PuzzleKit.Pointer(c.gameObject, at, at + new Vector2(dx, dy));
        Host.Wait(0.6f);
    }

    /// <summary>
    /// Groups are row-major: rows 1,0,2 / 1,2,0 / 2,0,1. All three rows are distinct and only
    /// column 2 is, so 4 of 6 lines are true at the start.
    /// </summary>
    [Fact]
    public void Puzzle007SwapsTilesUntilNoGroupRepeatsInALine()
    {
        // Solved layout 012/120/201 with the first two tiles swapped.
        int[] groups = { 1, 0, 2, 1, 2, 0, 2, 0, 1 };
        // Assigned inside the build callback and read only after Level has returned.
        Puzzle007 puzzle = null; Item007[] items = null; GameObject exit = null;
        PuzzleKit.Level(canvas =>
        {
            puzzle = PuzzleKit.Make<Puzzle007>("Puzzle007", canvas, default, p =>
            {
                p.gridRange = 3;
                p.puzzleFieldIndicators = new Image[0];
                // The label sits outside the grid at y 500, so the assertions can read its "n / 6"
                // text.
                p.trueLinesCountLabel = PuzzleKit.Make<Text>("Lines", canvas, new Vector2(0, 500));
            });
            var cells = PuzzleKit.Grid<Cell007>("Cell", puzzle.transform, 3, 3, 150, (c, i) =>
            {
                c.coverIndicator = Img("Cover", c.transform);
                c.indicatorRow = Img("Row", c.transform);
                c.indicatorColumn = Img("Column", c.transform);
            });
            // Items share the cells' 150-unit grid, and each item and cell are linked both ways
            // before the first frame.
            items = PuzzleKit.Grid<Item007>("Item", puzzle.transform, 3, 3, 150, (it, i) =>
            {
                it.groupId = groups[i];
                it.cell = cells[i];
                cells[i].item = it;
            });
            puzzle.cells = cells; puzzle.items = items;
            exit = PuzzleKit.Exit(puzzle, canvas);
        });

        // Swapping items 3 and 4 gives row 2,1,0; columns 0 and 1 still repeat a group, so the
        // label stays at 4 / 6 and the exit stays shut.
        Assert.True(EventSystem.Drag(items[3].gameObject, items[4].gameObject));
        Host.Wait(1f);
        Assert.False(exit.activeSelf);
        Assert.Equal("4 / 6", puzzle.trueLinesCountLabel.text);

        // Swapping back and then swapping items 0 and 1 gives rows 0,1,2 / 1,2,0 / 2,0,1, where
        // every row and column is distinct: 6 / 6.
        EventSystem.Drag(items[4].gameObject, items[3].gameObject);
        EventSystem.Drag(items[0].gameObject, items[1].gameObject);
        Host.Wait(1f);
        Assert.True(exit.activeSelf);
        Assert.Equal("6 / 6", puzzle.trueLinesCountLabel.text);
        // Item 0 now sits at cell 1's grid spot: x 1 * 150, y 0.
        Assert.Equal(new Vector3(150, 0, 0), items[0].transform.localPosition);
        Assert.True(puzzle.cells[4].coverIndicator.enabled);
    }

    [Fact]
    public void Puzzle009FillsTheSolutionCellsWithinTheMovesOrResets()
    {
        Puzzle009 puzzle = null; Cell009[] cells = null; Item009[] items = null; GameObject exit = null;
        PuzzleKit.Level(canvas =>
        {
            // The cells hang under a Touchable board that the puzzle takes as puzzleParent.
            var board = PuzzleKit.Make<Touchable>("Board", canvas);
            // Step 0 stacks the cells; the assertions after Level show their positions come from
            // the puzzle's xRange, yRange and startPosY instead.
            cells = PuzzleKit.Grid<Cell009>("Cell", board.transform, 2, 2, 0);
            items = new[] { 0, 1 }.Select(i => PuzzleKit.Make<Item009>("Item" + i, board.transform, default, it => cells[i].item = it)).ToArray();
            puzzle = PuzzleKit.Make<Puzzle009>("Puzzle009", canvas, new Vector2(0, 600), p =>
            {
                p.puzzleParent = board;
                p.cells = cells; p.items = items; p.solutionCells = new[] { cells[2], cells[3] };
                p.rowCounts = new[] { 2, 2 }; p.xRange = 200; p.yRange = 200; p.startPosY = 100;
                // Two move indicators, one per allowed move; the assertions read sprite index 0 as
                // off and 1 as used.
                p.indicators = new[] { 0, 1 }.Select(i => PuzzleKit.Make<ChangeSprite>("Move" + i, canvas, new Vector2(i * 150, 800), cs =>
                    cs.sprites = new[] { "off", "used", "blink" }.Select(n => new ChangeSprite.Entry { sprite = Art(n) }).ToList())).ToArray();
            });
            exit = PuzzleKit.Exit(puzzle, canvas);
        });
        // With these settings cell 3 (second row, second column) sits at (100, -100), and item 1
        // snaps onto cell 1.
        Assert.Equal(new Vector2(100, -100), cells[3].pos);
        Assert.Equal(cells[1].pos, items[1].pos);

        // Two moves that leave cell 3 empty: the board resets and the indicators go dark.
        Assert.True(EventSystem.Drag(items[0].gameObject, cells[2].gameObject));
        Host.Wait(0.3f);
        // The first move turns indicator 0 to its used sprite.
        Assert.Equal(1, puzzle.indicators[0].SpriteIndex);
        Assert.True(EventSystem.Drag(items[1].gameObject, cells[0].gameObject));
        Host.Wait(0.3f);
        Assert.False(exit.activeSelf);
        // During the reset the puzzle refuses taps; after the wait item 0 is back in cell 0, cell
        // 2 is empty and the indicators read off again.
        Assert.False(EventSystem.Tap(items[0].gameObject));
        Host.Wait(1f);
        Assert.Same(cells[0], items[0].cell);
        Assert.Equal(cells[0].pos, items[0].pos);
        Assert.Null(cells[2].item);
        Assert.Equal(0, puzzle.indicators[1].SpriteIndex);

        // Filling solution cells 2 and 3 within the two moves opens the exit.
        EventSystem.Drag(items[0].gameObject, cells[2].gameObject);
        Host.Wait(0.3f);
        EventSystem.Drag(items[1].gameObject, cells[3].gameObject);
        Host.Wait(0.3f);
        Assert.True(exit.activeSelf);
        Assert.Equal(cells[3].pos, items[1].pos);
    }

    [Fact]
    public void Puzzle010SwapsTilesToTheirOwnCells()
    {
        Cell010[] cells = null; Item010[] items = null; GameObject exit = null;
        PuzzleKit.Level(canvas =>
        {
            var puzzle = PuzzleKit.Make<Puzzle010>("Puzzle010", canvas);
            cells = PuzzleKit.Grid<Cell010>("Cell", puzzle.transform, 2, 2, 0);
            items = PuzzleKit.Grid<Item010>("Item", puzzle.transform, 2, 2, 0);
            // startPositions puts item 2 in cell 1 and item 1 in cell 2. With cellSize 150 on a 2
            // x 2 grid the cells are centred at ±75, so cell 0 is at (-75, 75).
            puzzle.gridRange = 2; puzzle.cellSize = 150; puzzle.startPositions = "2,1,3,4";
            puzzle.cells = cells; puzzle.items = items;
            exit = PuzzleKit.Exit(puzzle, canvas);
        });
        Assert.Equal(new Vector2(-75, 75), cells[0].pos);
        Assert.Equal(cells[0].pos, items[1].pos);

        // Dropped where no tile is: it slides back to its cell.
        EventSystem.Drag(items[1].gameObject, new Vector2(600, 600));
        Host.Wait(0.3f);
        Assert.Equal(cells[0].pos, items[1].pos);
        Assert.False(exit.activeSelf);

        // Dropping item 1 on item 0 swaps them, so both land in their own cells and the puzzle is
        // solved.
        Assert.True(EventSystem.Drag(items[1].gameObject, items[0].gameObject));
        Host.Wait(0.6f);
        Assert.True(exit.activeSelf);
        Assert.Equal(cells[1].pos, items[1].pos);
        Assert.Equal(cells[0].pos, items[0].pos);
    }

    [Fact]
    public void Puzzle011PicksThePinsOnlyWithThePicklockSelected()
    {
        // The full game runs to a new game so the inventory, its slots and the level panel exist.
        // Level gets that panel as parent, so it skips the fresh engine, EventSystem and canvas.
        Play.Launch();
        Play.Do("tap CanvasGUI/MenuPanel/MainMenuScene/NewGameButton");
        Host.Wait(2f);
        Puzzle011 puzzle = null; Item011[] pins = null; InventoryItem picklockItem = null; GameObject exit = null;
        PuzzleKit.Level(level =>
        {
            puzzle = PuzzleKit.Make<Puzzle011>("Puzzle011", level, default, p => p.gameObject.AddComponent<Touchable>());
            pins = new[] { 0, 1 }.Select(i => PuzzleKit.Make<Item011>("Pin" + i, puzzle.transform, new Vector2(i * 150, 0), pin =>
            {
                pin.gameObject.AddComponent<Touchable>();
                // Each pin moves deltaY per step, up to maxStep, and is right at trueStep: one tap
                // puts it at step 1, posY 20.
                pin.id = i; pin.deltaY = 20; pin.maxStep = 2; pin.trueStep = 1;
            })).ToArray();
            puzzle.items = pins;
            puzzle.picklock = PuzzleKit.Make<Picklock011>("Picklock", level, new Vector2(0, -300), pl => pl.image = Img("Pick", pl.transform).transform);
            picklockItem = PuzzleKit.Make<InventoryItem>("Picklock_inv", level, new Vector2(400, 0), it => it.GetComponent<Image>().sprite = Art("picklock"));
            exit = PuzzleKit.Exit(puzzle, level);
        }, GameObject.Find("CanvasGUI/GameScene/PanelLevels/Objects").transform);

        // Without the picklock selected the pins do not move.
        EventSystem.Tap(pins[0].gameObject);
        Host.Wait(1.5f);
        Assert.Equal(0, pins[0].step);

        // Tapping the scene item collects it into the inventory. Tapping Slot1 then makes it the
        // active item, the only state in which the pins respond.
        Assert.True(EventSystem.Tap(picklockItem.gameObject));
        Host.Wait(2f);
        var slot = GameObject.Find("CanvasGUI/GameScene/GUIPanel/Inventory/Slot1");
        Assert.True(EventSystem.Tap(slot));
        Assert.Same(picklockItem, InventoryManager.Inst.ActiveItem);

        Assert.True(EventSystem.Tap(pins[0].gameObject));
        // A second pin refuses taps while the first one is still moving.
        Assert.False(EventSystem.Tap(pins[1].gameObject));
        Host.Wait(1.5f);
        Assert.Equal(20, pins[0].posY, 3);
        Assert.False(exit.activeSelf);
        Assert.True(EventSystem.Tap(pins[1].gameObject));
        Host.Wait(1.5f);
        Assert.True(exit.activeSelf);
        Assert.Equal(new[] { 1, 1 }, pins.Select(p => p.step));
        Assert.Equal(20, pins[1].posY, 3);
    }

    [Fact]
    public void Puzzle012SwipesItemsIntoTheEmptyNeighbourToTheRequiredIds()
    {
        // 2 x 2 cells, neighbours listed clockwise; items 1 and 2 and two empty cells; cell 1 wants 1, cell 3 wants 2.
        Cell012[] cells = null; Item012[] items = null; GameObject exit = null;
        PuzzleKit.Level(canvas =>
        {
            var puzzle = PuzzleKit.Make<Puzzle012>("Puzzle012", canvas, new Vector2(0, 600));
            // Only cells 1 and 3 require an item (ids 1 and 2); -1 marks no requirement.
            cells = puzzle.cells = PuzzleKit.Grid<Cell012>("Cell", canvas, 2, 2, 200, (c, i) => c.requiredItemId = new[] { -1, 1, -1, 2 }[i]);
            // Step 0 stacks the items; linking them to cells 0 and 1 is what places them, as the
            // position assertion after Level shows.
            items = puzzle.items = PuzzleKit.Grid<Item012>("Item", canvas, 2, 1, 0, (it, i) =>
            {
                it.gameObject.AddComponent<Touchable>();
                it.id = i + 1; cells[i].item = it;
            });
            cells[0].nearCells = new[] { cells[1], cells[2] };
            cells[1].nearCells = new[] { cells[3], cells[0] };
            cells[2].nearCells = new[] { cells[0], cells[3] };
            cells[3].nearCells = new[] { cells[2], cells[1] };
            exit = PuzzleKit.Exit(puzzle, canvas);
        });
        Assert.Equal(cells[1].pos, items[1].pos);
        // A swipe on an empty cell toward an empty neighbour moves nothing.
        Assert.DoesNotContain("Exception", Play.Printed(() => Swipe(cells[2], 100, 0)));
        Assert.Null(cells[3].item);

        // Cell 1 still holds item 1, so the swipe right is blocked and item 0 stays in cell 0.
        Swipe(items[0], 100, 0);
        Assert.Same(items[0], cells[0].item);
        // Item 1 moves down into the empty cell 3, its required cell. Then item 0 can move right
        // into the freed cell 1.
        Swipe(items[1], 0, -100);
        Assert.Same(items[1], cells[3].item);
        Assert.Equal(cells[3].pos, items[1].pos);
        Assert.False(exit.activeSelf);

        Swipe(items[0], 100, 0);
        Assert.True(exit.activeSelf);
        Assert.Equal(cells[1].pos, items[0].pos);
    }

    [Fact]
    public void Puzzle015TurnsShaftsUntilTheCheckingCellHoldsId1()
    {
        // Shaft A turns cells 0,1,2 and shaft B cells 2,3,4; item id 1 starts in cell 3.
        int[] ids = { 2, 3, 4, 1, 5 };
        Puzzle015 puzzle = null; Cell015[] cells = null; Item015[] items = null; GameObject exit = null, aRight = null, bLeft = null;
        PuzzleKit.Level(canvas =>
        {
            puzzle = PuzzleKit.Make<Puzzle015>("Puzzle015", canvas, default, p => p.gameObject.AddComponent<Touchable>());
            // The five cells lie on one row 100 apart. Shafts A and B share cell 2, so a turn of
            // one changes what the other turns.
            cells = PuzzleKit.Grid<Cell015>("Cell", puzzle.transform, 5, 1, 100);
            items = PuzzleKit.Grid<Item015>("Item", puzzle.transform, 5, 1, 0, (it, i) => { it.id = ids[i]; cells[i].item = it; });
            var a = PuzzleKit.Make<Shaft015>("ShaftA", puzzle.transform, new Vector2(100, 0), s => s.cells = cells.Take(3).ToArray());
            var b = PuzzleKit.Make<Shaft015>("ShaftB", puzzle.transform, new Vector2(300, 0), s => s.cells = cells.Skip(2).ToArray());
            // GameSetup.Button wires a tappable object to the shaft method of that name.
            aRight = GameSetup.Button("ARight", puzzle.transform, a, "TurnRight");
            bLeft = GameSetup.Button("BLeft", puzzle.transform, b, "TurnLeft");
            puzzle.cells = cells; puzzle.checkingCells = new[] { cells[0] }; puzzle.shafts = new[] { a, b };
            exit = PuzzleKit.Exit(puzzle, canvas);
        });
        Assert.Equal(cells[3].pos, items[3].pos);

        // TurnRight on A moves each item one cell along and wraps the last: ids 2,3,4 become
        // 4,2,3. B refuses the tap while A is turning.
        EventSystem.Tap(aRight);
        Assert.False(EventSystem.Tap(bLeft));
        Host.Wait(0.5f);
        Assert.Equal(new[] { 4, 2, 3 }, cells.Take(3).Select(c => c.item.id));
        Assert.False(exit.activeSelf);

        // B left: cells 2,3,4 hold 3,1,5 and become 1,5,3. A right then turns 4,2,1 into 1,4,2, so
        // checking cell 0 holds id 1 and the puzzle is solved.
        Assert.True(EventSystem.Tap(bLeft));
        Host.Wait(0.5f);
        Assert.True(EventSystem.Tap(aRight));
        Host.Wait(0.5f);
        Assert.True(exit.activeSelf);
        Assert.Same(items[3], cells[0].item);
        Assert.Equal(cells[0].pos, items[3].pos);
        // After turning, the item is back under the puzzle object, and the solved puzzle refuses
        // further taps.
        Assert.Same(puzzle.transform, items[3].transform.parent);
        Assert.False(EventSystem.Tap(aRight));
    }

    [Fact]
    public void Puzzle016SwipesEnterTheDirectionsAsThePassword()
    {
        Item016 item = null; GameObject exit = null, error = null;
        PuzzleKit.Level(canvas =>
        {
            var cells = PuzzleKit.Grid<Cell016>("Cell", canvas, 3, 1, 200);
            // Eight neighbour slots per cell. This layout uses slot 2 for the right neighbour and
            // slot 6 for the left one.
            for (int i = 0; i < 3; i++) cells[i].nearCells = new Cell016[8];
            cells[0].nearCells[2] = cells[1]; cells[1].nearCells[2] = cells[2];
            cells[1].nearCells[6] = cells[0]; cells[2].nearCells[6] = cells[1];
            // The password "22" is two moves in direction 2, to the right.
            var password = PuzzleKit.Make<PasswordListener>("Password", canvas, new Vector2(0, 500), pl => pl.password = "22");
            var puzzle = PuzzleKit.Make<Puzzle016>("Puzzle016", canvas, new Vector2(0, 700), p => p.passwordListener = password);
            item = puzzle.item016 = PuzzleKit.Make<Item016>("Item", canvas, new Vector2(0, -300), it => it.cell = cells[0]);
            // A matching password calls the puzzle's true action, which opens the exit.
            password.onSuccess.AddPersistentListener(puzzle, "OnConditionTrueAction");
            exit = PuzzleKit.Exit(puzzle, canvas);
            error = PuzzleKit.Opens(password.onError, canvas, "Error");
        });
        Assert.Equal(Vector2.zero, item.pos);

        // Cell 0 has no upward neighbour, so the item stays where it is. The entries up, right and
        // left make the listener fire onError.
        Swipe(item, 0, 100);
        Assert.Equal(Vector2.zero, item.pos);
        Swipe(item, 100, 0);
        Swipe(item, -100, 0);
        Assert.True(error.activeSelf);
        Assert.False(exit.activeSelf);

        // Two rights from cell 0 land in cell 2 at x 400 and match the password.
        Swipe(item, 100, 0);
        Assert.Equal(new Vector2(200, 0), item.pos);
        Swipe(item, 100, 0);
        Assert.True(exit.activeSelf);
        Assert.Equal(new Vector2(400, 0), item.pos);
    }

    [Fact]
    public void Puzzle019TurnsEveryDialIntoItsRange()
    {
        Item019[] dials = null; GameObject exit = null;
        PuzzleKit.Level(canvas =>
        {
            var puzzle = PuzzleKit.Make<Puzzle019>("Puzzle019", canvas, new Vector2(0, 500));
            // Targets 270 and 90 degrees, each accepted within 10 degrees.
            dials = new[] { 270f, 90f }.Select((target, i) => PuzzleKit.Make<Item019>("Dial" + i, canvas, new Vector2(i * 300, 0), d =>
            {
                d.targetRotate = target; d.accuracyRange = 10;
            })).ToArray();
            puzzle.items = dials;
            exit = PuzzleKit.Exit(puzzle, canvas);
        });
        // A point at (±50, 0) or (0, 50) lies 50 units from the dial centre. The diagonal (35, 35)
        // is close to that radius, about 49.5.
        Vector2 up = new Vector2(0, 50), right = new Vector2(50, 0), left = new Vector2(-50, 0);
        // The path points are relative to the dial, so each is shifted by the dial's position
        // before the pointer uses it.
        void Turn(int i, params Vector2[] path) => PuzzleKit.Pointer(dials[i].gameObject, path.Select(p => p + dials[i].pos).ToArray());

        // A clockwise quarter turn, from up to right, brings dial 0 to 270 and into its range. The
        // same turn leaves dial 1, which targets 90, wrong.
        Turn(0, up, (up + right) * 0.7f, right);
        Assert.Equal(270, dials[0].rotation, 1);
        Assert.True(dials[0].isTrue);
        Turn(1, up, (up + right) * 0.7f, right);
        Assert.False(dials[1].isTrue);
        Assert.False(exit.activeSelf);

        // A counter-clockwise half turn, from right through up to left, moves dial 1 from 270 to
        // 90, so every dial is in range.
        Turn(1, right, (up + right) * 0.7f, up, (up + left) * 0.7f, left);
        Assert.Equal(90, dials[1].rotation, 1);
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void Puzzle020SlidesAPathThatMustFillTheGrid()
    {
        // 3 x 2 grid; nearCells by direction: up, right, down, left.
        Cell020[] cells = null; GameObject exit = null;
        Sprite free = Art("free"), start = Art("start"), on = Art("on");
        PuzzleKit.Level(canvas =>
        {
            var puzzle = PuzzleKit.Make<Puzzle020>("Puzzle020", canvas, new Vector2(0, 600));
            cells = PuzzleKit.Grid<Cell020>("Cell", canvas, 3, 2, 150, (c, i) =>
            {
                c.itemImage = Img("Item", c.transform); c.arrow = Img("Arrow", c.transform);
                c.itemImage.sprite = c.defaultSprite = free;
                c.lockedSprite = Art("locked"); c.enabledStartSprite = start; c.enabledSprite = on;
            });
            // Off-grid coordinates give null, so edge cells have no neighbour in that direction.
            Cell020 At(int col, int row) => col >= 0 && col < 3 && row >= 0 && row < 2 ? cells[row * 3 + col] : null;
            for (int i = 0; i < 6; i++)
                cells[i].nearCells = new[] { At(i % 3, i / 3 - 1), At(i % 3 + 1, i / 3), At(i % 3, i / 3 + 1), At(i % 3 - 1, i / 3) };
            puzzle.cells = cells;
            exit = PuzzleKit.Exit(puzzle, canvas);
        });
        // Every tap in a path must be accepted, and the wait lets each slide finish.
        void Path(params int[] taps)
        {
            foreach (var i in taps) { Assert.True(EventSystem.Tap(cells[i].gameObject)); Host.Wait(0.5f); }
        }

        // From the top middle the path dead-ends with two cells free: it resets.
        Path(1, 4);
        Assert.False(EventSystem.Tap(cells[2].gameObject));
        Path(3, 0);
        Assert.False(exit.activeSelf);
        Host.Wait(1f);
        Assert.All(cells, c => Assert.Same(free, c.itemImage.sprite));

        // Down, right (slides on to the corner), up, left (stops before the start cell).
        Path(0, 3, 4);
        Assert.Same(on, cells[5].itemImage.sprite);
        Path(2, 1);
        Assert.True(exit.activeSelf);
        Assert.Same(start, cells[0].itemImage.sprite);
        Assert.All(cells.Skip(1), c => Assert.Same(on, c.itemImage.sprite));
    }

    [Fact]
    public void Puzzle023RepeatsTheLightPatternAfterTheButton()
    {
        Puzzle023 puzzle = null; Cell023[] cells = null; Button023 button = null; GameObject exit = null;
        PuzzleKit.Level(canvas =>
        {
            puzzle = PuzzleKit.Make<Puzzle023>("Puzzle023", canvas, new Vector2(0, 600), p =>
            {
                // Cells 0 and 2 form the pattern, shown one cell per step with a 0.5 s delay.
                p.trueCellsIndexes = new[] { 0, 2 }; p.stepDelay = 0.5f; p.cellsInStepCount = 1;
            });
            var panel = puzzle.cellsTouchable = PuzzleKit.Make<Touchable>("Cells", canvas);
            cells = puzzle.cells = PuzzleKit.Grid<Cell023>("Cell", panel.transform, 2, 2, 150);
            button = puzzle.button = PuzzleKit.Make<Button023>("Button", canvas, new Vector2(0, -400), b =>
            {
                b.onElement = PuzzleKit.Make<Element>("On", b.transform);
                b.offElement = PuzzleKit.Make<Element>("Off", b.transform);
                (b.onEnableEvent = new UnityEngine.Events.UnityEvent()).AddPersistentListener(puzzle, "Play");
            });
            exit = PuzzleKit.Exit(puzzle, canvas);
        });

        Assert.True(EventSystem.Tap(button.gameObject));
        Host.Frame();
        // One frame after the tap, exactly one cell is lit and it belongs to the pattern.
        var lit = cells.Where(c => c.isEnabled).ToList();
        Assert.Single(lit);
        Assert.Contains(System.Array.IndexOf(cells, lit[0]), puzzle.trueCellsIndexes);
        // Taps on the cells are refused during playback. After 1 s, two steps, every cell and the
        // button are off.
        Assert.False(EventSystem.Tap(cells[1].gameObject));
        Host.Wait(1f);
        Assert.All(cells, c => Assert.False(c.isEnabled));
        Assert.False(button.isEnabled);

        // The exit stays shut after 1, 0, 2 and opens after the second tap on 1. The solved puzzle
        // then refuses the tap on cell 3.
        EventSystem.Tap(cells[1].gameObject);
        EventSystem.Tap(cells[0].gameObject);
        EventSystem.Tap(cells[2].gameObject);
        Assert.False(exit.activeSelf);
        EventSystem.Tap(cells[1].gameObject);
        Assert.True(exit.activeSelf);
        Assert.False(EventSystem.Tap(cells[3].gameObject));
    }

    [Fact]
    public void Puzzle024RevealsAndPlacesEveryPiece()
    {
        Cell024[] cells = null; Item024[] items = null; SceneItem024 scene = null; GameObject exit = null;
        PuzzleKit.Level(canvas =>
        {
            var puzzle = PuzzleKit.Make<Puzzle024>("Puzzle024", canvas, new Vector2(0, 600));
            cells = PuzzleKit.Grid<Cell024>("Cell", canvas, 2, 1, 200);
            items = PuzzleKit.Grid<Item024>("Item", canvas, 2, 1, 200, (it, i) =>
            {
                // Pieces start 400 units below their cells, so piece 1 starts at (200, -400).
                it.rect.anchoredPosition += new Vector2(0, -400);
                it.GetComponent<Image>().sprite = Art("piece" + i);
                cells[i].requiredItem = it;
            });
            scene = PuzzleKit.Make<SceneItem024>("Found", canvas, new Vector2(600, 0), s => { s.refItem = items[1]; s.gameObject.AddComponent<AudioSource>(); });
            puzzle.cells = cells; puzzle.Items = items;
            exit = PuzzleKit.Exit(puzzle, canvas);
        });
        // The level shows piece 1 only once found in the scene.
        items[1].SetImageAlpha(0);
        items[1].DisableTouch();
        Assert.False(EventSystem.Drag(items[1].gameObject, cells[1].gameObject));

        // Tapping the scene item shows piece 1 at full alpha. A second tap is refused.
        Assert.True(EventSystem.Tap(scene.gameObject));
        Assert.Equal(1, items[1].image.color.a);
        Assert.False(EventSystem.Tap(scene.gameObject));

        // A piece dropped on the wrong cell stays there. Moving it to its own cell empties the
        // cell it left.
        EventSystem.Drag(items[0].gameObject, cells[1].gameObject);
        Host.Wait(0.5f);
        Assert.Equal(cells[1].pos, items[0].pos);
        Assert.False(exit.activeSelf);
        EventSystem.Drag(items[0].gameObject, cells[0].gameObject);
        Host.Wait(0.5f);
        Assert.Null(cells[1].item);
        // Dropped where no cell is, piece 1 returns to its start at (200, -400).
        EventSystem.Drag(items[1].gameObject, new Vector2(700, 700));
        Host.Wait(0.5f);
        Assert.Equal(new Vector2(200, -400), items[1].pos);

        EventSystem.Drag(items[1].gameObject, cells[1].gameObject);
        Assert.True(exit.activeSelf);
        // After 3 s the placed pieces have settled: piece 0 at rotation 0 and piece 1 on cell 1.
        Host.Wait(3f);
        Assert.Equal(0, items[0].rotation, 1);
        Assert.Equal(cells[1].pos, items[1].pos);
    }

    [Fact]
    public void Puzzle025SwipesItemsIntoTheirCells()
    {
        // A row of four cells: x in cell 0, y in cell 2; x belongs in cell 2.
        Cell025[] cells = null; Item025[] items = null; GameObject exit = null;
        PuzzleKit.Level(canvas =>
        {
            var puzzle = PuzzleKit.Make<Puzzle025>("Puzzle025", canvas, new Vector2(0, 600));
            cells = puzzle.cells = PuzzleKit.Grid<Cell025>("Cell", canvas, 4, 1, 200);
            // The items take no raycasts, so swipes land on the cells beneath them. Items fill
            // cells 0 and 2.
            items = PuzzleKit.Grid<Item025>("Item", canvas, 2, 1, 0, (it, i) => { it.GetComponent<Image>().raycastTarget = false; cells[i * 2].item = it; });
            // Each cell's neighbours are its left and right cells; the end cells have one
            // neighbour each.
            for (int i = 0; i < 4; i++) cells[i].nearCells = cells.Where((c, j) => j == i - 1 || j == i + 1).ToArray();
            cells[2].requiredItem = items[0];
            exit = PuzzleKit.Exit(puzzle, canvas);
        });
        Assert.Equal(cells[2].pos, items[1].pos);

        Swipe(cells[0], 100, 0);
        Assert.Same(items[0], cells[1].item);
        Assert.Equal(cells[1].pos, items[0].pos);
        // Cell 2 holds y, so x cannot move right and both items stay in place.
        Swipe(cells[1], 100, 0);
        Assert.Same(items[0], cells[1].item);
        Assert.Same(items[1], cells[2].item);
        Assert.False(exit.activeSelf);

        // y moves on to cell 3. Then x enters cell 2, its required cell, and the exit opens.
        Swipe(cells[2], 100, 0);
        Swipe(cells[1], 100, 0);
        Assert.True(exit.activeSelf);
        Assert.Null(cells[1].item);
        Assert.Equal(cells[2].pos, items[0].pos);
        // Swiping the empty cell 0 logs no exception and leaves cell 1 empty.
        Assert.DoesNotContain("Exception", Play.Printed(() => Swipe(cells[0], 100, 0)));
        Assert.Null(cells[1].item);
    }
}
