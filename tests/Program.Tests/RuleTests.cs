/*
 * Exercises game rules directly and through a loaded scene. The first group calls grid search,
 * direction and gate tables, colour numbering and the text validators as plain methods. The second
 * group opens a Session, places pieces with toolbar clicks and cell clicks, and advances time with
 * "wait". It then reads back what the scene printed, the layout listed by "show", or pigment
 * positions. Session swaps the console writer and drives one static scene, so these tests do not
 * run in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using Xunit;
using static Directions;
using static Gates;
using static Types;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Tile coordinates always sit on layer z=0, matching the cells the grid and deployers use.
    /// </summary>
    private static Vector3Int Cell(int x, int y) => new(x, y, 0);

    /// <summary>
    /// Compares only x and y within 0.05, because pigments move in float steps and their depth is
    /// not checked.
    /// </summary>
    private static bool Near(Vector3 v, float x, float y) => Math.Abs(v.x - x) < 0.05f && Math.Abs(v.y - y) < 0.05f;

    [Fact]
    public void AStar_GoesAroundATakenCellAndRunsFromTheEndBackToTheStart()
    {
        GridManager grid = new();
        grid.AddToMap(Cell(1, 0), CellType.Transporter);
        // The Transporter blocks (1,0), so the shortest 4-neighbour detour is five cells, for
        // example (0,0),(0,1),(1,1),(2,1),(2,0).
        List<Vector3Int> path = grid.AStarSearch(Cell(0, 0), Cell(2, 0));
        Assert.Equal(5, path.Count);
        Assert.Equal(Cell(2, 0), path[0]);
        Assert.Equal(Cell(0, 0), path[^1]);
        Assert.DoesNotContain(Cell(1, 0), path);
        // Each consecutive pair differs by Manhattan distance exactly 1, so the path has no
        // diagonal moves and no jumps.
        Assert.All(path.Zip(path.Skip(1)), step => Assert.Equal(1, Math.Abs(step.First.x - step.Second.x) + Math.Abs(step.First.y - step.Second.y)));
    }

    [Fact]
    public async Task AStar_WalksBucketsGivesTheStartAloneAndNothingAtOnceForAnEndItCannotWalkOrReach()
    {
        GridManager grid = new();
        grid.AddToMap(Cell(1, 0), CellType.Bucket);
        grid.AddToMap(Cell(5, 5), CellType.Storage);
        // These four Transporters close in (8,8) on every side, so it cannot be reached.
        foreach (Vector3Int wall in new[] { Cell(7, 8), Cell(9, 8), Cell(8, 7), Cell(8, 9) }) grid.AddToMap(wall, CellType.Transporter);
        // A Bucket cell does not block the search, so the path goes straight through it.
        Assert.Equal(new[] { Cell(2, 0), Cell(1, 0), Cell(0, 0) }, grid.AStarSearch(Cell(0, 0), Cell(2, 0)));
        // When the start equals the end, the result is that one cell.
        Assert.Equal(new[] { Cell(3, 3) }, grid.AStarSearch(Cell(3, 3), Cell(3, 3)));
        foreach (Vector3Int end in new[] { Cell(5, 5), Cell(8, 8) })
        {
            // The search runs on the thread pool, so a search that never ends fails after 10
            // seconds instead of hanging the run.
            Task<List<Vector3Int>> search = Task.Run(() => grid.AStarSearch(Cell(0, 0), end));
            // Assert.Same passes only if the search, not the delay, finishes first.
            Assert.Same(search, await Task.WhenAny(search, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.Empty(await search);
        }
    }

    [Fact]
    public void ArrangePath_PicksTurnPiecesFacingWhereTheBeltEntersAndTheEndFacingTheLastStep()
    {
        using Session s = new();
        TransporterDeployer transporters = s.Get<TransporterDeployer>("Deployer");
        transporters.ArrangePathByPathList(new List<Vector3Int> { Cell(0, 0), Cell(1, 0), Cell(1, 1), Cell(0, 1), Cell(0, 2) });
        transporters.ArrangePathByPathList(new List<Vector3Int> { Cell(5, 2), Cell(5, 1), Cell(4, 1), Cell(4, 0) });
        transporters.ArrangePathByPathList(new List<Vector3Int> { Cell(8, 8), Cell(9, 8) });
        // The short wait lets the placed pieces appear before "show" lists them.
        s.Run("wait 0.02");
        // Each entry is "cell piece angle". The two-cell path at (8,8) has no entry, so it places
        // no Transporter.
        string[] expected = { "0,0 L_R 0", "1,0 L_T 0", "1,1 L_T 90", "0,2 L_R 90", "0,1 L_B 180", "5,2 L_R 270", "5,1 L_B 270", "4,0 L_R 270", "4,1 L_T 180" };
        // Each entry expands to the format "show" prints: the holder name and position with its z
        // rotation, then the cloned piece under it.
        Assert.Equal(expected.Select(e => e.Split(' ')).Select(e => $"Transporters/Transporter - [{e[0]}] at ({e[0].Replace(",", ", ")}) z={e[2]} | {e[1]}(Clone) at ({e[0].Replace(",", ", ")}) z={e[2]}"), s.Show("Transporters/"));
    }

    [Fact]
    public void Directions_AnglesTakeTheNearestQuarterTurnAndGateNamesPickTheirLocalSide()
    {
        Assert.Equal(DirectionType.B, GetDirectionForAngle(270));
        // Angles snap to the nearest quarter turn: 90.0001 gives T, and 359.9999 wraps round to R.
        Assert.Equal(DirectionType.T, GetDirectionForAngle(90.0001f));
        Assert.Equal(DirectionType.R, GetDirectionForAngle(359.9999f));
        // N has no angle, and the lookup throws instead of returning a default.
        Assert.Throws<KeyNotFoundException>(() => GetAngleForDirection(DirectionType.N));
        Assert.Equal(DirectionType.L, LocalToWorldDirection(DirectionType.T, DirectionType.T));
        // Gate offsets are 0.3 of a tile in the rotated world direction.
        Assert.Equal(Vector3.down * 0.3f, LocalToWorldDistance(DirectionType.B, DirectionType.R));
        Assert.Equal(Vector3.up, TargetDirectionFor(GateType.TGate_t, DirectionType.R));
        Assert.Equal(Vector3.up * 0.3f, TargetDistanceFor(GateType.TGate_t, DirectionType.R));
        Assert.Equal(Vector3.down, TargetDirectionFor(GateType.RGate_b, DirectionType.B));
        Assert.Equal(Vector3.right, TargetDirectionFor(GateType.L1Gate_m, DirectionType.R));
        Assert.Equal(Vector3.left * 0.3f, GetTargetOffset("BGate", DirectionType.B));
        // The entry gate is the one on the opposite side.
        Assert.Equal("RGate", GetEntryGateFor("LGate"));
        Assert.Equal("TGate", GetEntryGateFor("BGate"));
    }

    [Fact]
    public void Gates_EachTypeListsItsSubGatesWithTheEntryAndExitAtTheTileEdges()
    {
        Assert.Equal(new[] { GateSubType.G0, GateSubType.G1, GateSubType.G2, GateSubType.G3 }, GateSubTypes(GateType.LGate_t));
        Assert.Equal(GateFunction.Entry, SubGateFunction(GateType.LGate_t, GateSubType.G3));
        // The entry sub-gate sits at x = -0.45, just inside the left edge of a unit tile.
        Assert.Equal(new Vector3(-.45f, 0, 0), SubGatePos(GateType.LGate_t, GateSubType.G3));
        Assert.Equal(new Vector2(.02f, 0), SubGateOffset(GateType.LGate_t, GateSubType.G0));
        Assert.Equal(GateFunction.Exit, SubGateFunction(GateType.TGate_t, GateSubType.G0));
        Assert.Equal(new Vector2(0.06f, 0.01f), SubGateSize(GateType.TGate_t, GateSubType.G0));
        Assert.Equal(new[] { GateSubType.G0 }, GateSubTypes(GateType.RGate_b));
        Assert.Equal(GateFunction.Both, SubGateFunction(GateType.RGate_b, GateSubType.G0));
        // TGate_t has no G3, and asking for it throws.
        Assert.Throws<KeyNotFoundException>(() => SubGatePos(GateType.TGate_t, GateSubType.G3));
    }

    [Fact]
    public void GateKeeper_AThreeWaySplitterSendsPigmentsRightBottomAndTopInTurn()
    {
        using Session s = new();
        // A red bucket feeds a three-way piece at (1,0), with straight belts east, north and south
        // of it.
        s.Place("Red_Bucket_B", "0 0", "L_TRB_Transporter_B", "1 0", "L_R_Transporter_B", "2 0", "L_R_Transporter_B", "1 1", "L_R_Transporter_B", "1 -1");
        // The upper and lower belts are turned, and the 25-second wait gives time for three
        // pigments.
        s.Run("click RotateL_B", "lclick 1 1", "click RotateR_B", "lclick 1 -1", "wait 25");
        Vector3[] pigments = s.Pigments();
        // Pigments are listed in the order they were made, so the splitter's turn order is right,
        // then bottom, then top.
        Assert.True(Near(pigments[0], 2.4f, 0));
        Assert.True(Near(pigments[1], 0.97f, -1.4f));
        Assert.True(Near(pigments[2], 0.97f, 1.4f));
    }

    [Fact]
    public void GateKeeper_ABucketEmitsOnlyWhenEmptyAndATurnEmptiesTheCell()
    {
        using Session s = new();
        s.Place("Red_Bucket_B", "0 0");
        s.Run("wait 10");
        // The bucket's first pigment stays on its cell, so a second one is never emitted.
        Assert.Single(s.Pigments());
        s.Run("click RotateL_B", "lclick 0 0", "wait 2");
        // After the bucket is turned, its single pigment has moved 0.4 up, off the cell.
        Assert.True(Near(s.Pigments().Single(), 0, 0.4f));
    }

    [Fact]
    public void MixerAgent_EqualPrimariesStayOnThePaletteAndOthersMoveHalfwayAlongItsScale()
    {
        using Session s = new();
        s.Place("Plus_Mixer_B", "3 3", "Red_Bucket_B", "1 3", "Red_Bucket_B", "1 2");
        s.Place("Plus_Mixer_B", "3 7", "Red_Bucket_B", "1 7", "Black_Bucket_B", "1 6");
        string log = s.Run("wait 8");
        // Colours are RGBA hex: red plus red stays FF0000FF.
        Assert.Contains("FF0000FF [Plus] FF0000FF = FF0000FF", log);
        // Red plus black moves halfway, giving 80 in the red channel.
        Assert.Contains("FF0000FF [Plus] 000000FF = 800000FF", log);
    }

    [Fact]
    public void Deployer_AMixerIsOnePieceOnAllFourOfItsCells()
    {
        using Session s = new();
        s.Place("Red_Bucket_B", "2 2", "Plus_Mixer_B", "3 3", "Plus_Mixer_B", "5 5");
        // The mixer at (3,3) would cover (2,2), which the bucket holds, so only the one at (5,5)
        // is listed, centred at (4.5, 4.5).
        Assert.Equal(new[] { "Mixers/Mixer - [5,5][5,4][4,5][4,4] at (4.5, 4.5) z=0 | PlusMixer(Clone) at (4.5, 4.5) z=0" }, s.Show("Mixers/"));
        s.Run("rclick 5 5");
        Deployer deployer = s.Get<Deployer>("Deployer");
        // Right-clicking one cell clears all four cells and removes the mixer's dictionary entry.
        Assert.All(new[] { Cell(5, 5), Cell(5, 4), Cell(4, 5), Cell(4, 4) }, c => Assert.Equal(CellType.None, deployer.GetFrMap(c)));
        Assert.Empty(deployer.mixerDict);
    }

    [Fact]
    public void GameData_ItsBinderRefusesATypeThatIsNotASaveEntry()
    {
        string path = Path.GetTempFileName();
        using (FileStream stream = File.Create(path))
        {
#pragma warning disable SYSLIB0011
            new BinaryFormatter().Serialize(stream, new List<string> { "board" });
#pragma warning restore SYSLIB0011
        }
        // Loading fails in deserialization because the binder refuses any type that is not a save
        // entry.
        Assert.Throws<SerializationException>(() => GameData.LoadGameData(path));
    }

    [Fact]
    public void ColorManager_UnknownColoursAreZeroAlphaIsPartOfTheKeyAndHexTruncates()
    {
        ColorManager colours = new();
        // A colour never numbered gives 0.
        Assert.Equal(0, colours.GetNumber(Color.blue));
        Color clear = colours.AddNumberWithZeroA(3);
        Assert.Equal(0f, clear.a);
        Assert.Equal(3, colours.GetNumber(clear));
        // The same RGB with alpha 1 is not found, so alpha is part of the key.
        Assert.Equal(0, colours.GetNumber(new Color(clear.r, clear.g, clear.b, 1)));
        // Channels are clamped and truncated: 0.999×255 = 254.7 becomes FE, -1 becomes 00, and 2
        // becomes FF.
        Assert.Equal("#FE00FF", ColorManager.ToRGBHex(new Color(0.999f, -1, 2)));
    }

    [Fact]
    public void Validators_RejectOtherCharactersAppendAtTheEndAndStopAPhoneAtFourteen()
    {
        string text = "12";
        int pos = 0;
        TMP_DigitValidator digits = new();
        // A rejected character returns '\0' and leaves the text unchanged.
        Assert.Equal('\0', digits.Validate(ref text, ref pos, 'x'));
        // The digit is appended at the end even though pos was 0, and pos moves from 0 to 1.
        Assert.Equal(('5', "125", 1), (digits.Validate(ref text, ref pos, '5'), text, pos));
        TMP_PhoneNumberValidator phone = new();
        Assert.Equal('\0', phone.Validate(ref text, ref pos, '-'));
        text = "(123";
        // After "(123" the validator adds ") " before the digit, and pos becomes the new length,
        // 7.
        Assert.Equal(('4', "(123) 4", 7), (phone.Validate(ref text, ref pos, '4'), text, pos));
        text = "(123) 456-7890";
        // At fourteen characters the character is still returned, but the text and pos stay
        // unchanged.
        Assert.Equal(('1', "(123) 456-7890", 14), (phone.Validate(ref text, ref pos, '1'), text, pos));
    }
}
