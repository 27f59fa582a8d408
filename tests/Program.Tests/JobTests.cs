using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Directions;
using static Types;

/// <summary>One short test a job, driven as a player would from the Player's commands.</summary>
public class JobTests
{
    private static bool Near(Vector3 v, float x, float y) => Math.Abs(v.x - x) < 0.05f && Math.Abs(v.y - y) < 0.05f;

    // The pieces on the board, as "show" prints them.
    private static string[] Board(Session s) => s.Show("").Where(l => l.Contains(" - [")).ToArray();

    [Fact]
    public void Start_ShowsLoaderPanelPaletteAndVersion()
    {
        using Session s = new();
        string shown = s.Run("show");
        Assert.Contains("panels: GameLoaderPanel=on GamePanel=off InfoPanel=off", shown);
        Transform palette = s.Game.Find("ProgressPanel").transform;
        Assert.Equal(139, palette.childCount);
        Assert.Equal("#006699", palette.GetChild(0).name);
        Assert.Contains("VersionText: 1.0.0", shown);
    }

    [Fact]
    public void Panels_NewGameOrEscapeSwapThemAndEscapeWithAToolOnlyDropsIt()
    {
        using Session s = new();
        s.Run("click NewGameButton");
        Assert.Equal(new[] { "panels: GameLoaderPanel=off GamePanel=on InfoPanel=off" }, s.Show("panels"));
        string shown = s.Run("click Red_Bucket_B", "key Escape", "show");
        Assert.Contains("panels: GameLoaderPanel=off GamePanel=on InfoPanel=off", shown);
        Assert.Contains("outlined: none", shown);
        Assert.Contains("LMouseDn: none", shown);
        s.Run("key Escape");
        Assert.Equal(new[] { "panels: GameLoaderPanel=on GamePanel=off InfoPanel=off" }, s.Show("panels"));
    }

    [Fact]
    public void Buckets_EachButtonArmsItsColourAndPlacesItFacingRightOnAFreeCell()
    {
        using Session s = new();
        string[] colours = { "Red", "Green", "Blue", "Black", "White" };
        for (int i = 0; i < colours.Length; i++)
        {
            s.Place($"{colours[i]}_Bucket_B", $"{i} 0");
            Assert.Equal(new[] { $"outlined: {colours[i]}_Bucket_B" }, s.Show("outlined"));
        }
        s.Place("Red_Bucket_B", "1 0");
        Assert.Equal(colours.Select((c, i) => $"Buckets/Bucket - [{i},0] at ({i}, 0) z=0 | {c}Bucket(Clone) at ({i}, 0) z=0"), s.Show("Buckets/"));
    }

    [Fact]
    public void Mixer_PlusCoversTheClickedCellAndThreeLeftAndBelowAndTheOthersAreDisabled()
    {
        using Session s = new();
        s.Place("Plus_Mixer_B", "3 3");
        string shown = s.Run("move 3 3", "show");
        Assert.Contains("pointer: (2.5, 2.5) shown text=[2.5,2.5]", shown);
        Assert.Contains("Mixers/Mixer - [3,3][3,2][2,3][2,2] at (2.5, 2.5) z=0 | PlusMixer(Clone) at (2.5, 2.5) z=0", shown);
        Deployer deployer = s.Get<Deployer>("Deployer");
        Assert.Equal(CellType.Mixer, deployer.GetFrMap(new Vector3Int(2, 2, 0)));
        string refused = s.Run("click Minus_Mixer_B", "click Multiply_Mixer_B", "click Divide_Mixer_B");
        Assert.Equal(3, refused.Split("is disabled").Length - 1);
        Assert.Equal(new[] { "LMouseDn: MixerDeployer.DeployPlusMixer" }, s.Show("LMouseDn"));
    }

    [Fact]
    public void Transporters_EachButtonPlacesItsPiece()
    {
        using Session s = new();
        string[] kinds = { "L_R", "L_T", "L_B", "L_TR", "L_RB", "L_TRB" };
        for (int i = 0; i < kinds.Length; i++) s.Place($"{kinds[i]}_Transporter_B", $"{i} 0");
        Assert.Equal(kinds.Select((k, i) => $"Transporters/Transporter - [{i},0] at ({i}, 0) z=0 | {k}(Clone) at ({i}, 0) z=0"), s.Show("Transporters/"));
    }

    [Fact]
    public void DragAndDraw_PreviewsAPathAroundTakenCellsThenLaysItFacingAlong()
    {
        using Session s = new();
        s.Place("L_R_Transporter_B", "2 0");
        s.Run("click DragAndDraw_Transporter_B");
        Input.SetMouseButton(0, true);
        s.Run("move 0 0", "move 4 0");
        string[] preview = s.Show("TempObjects/");
        Input.SetMouseButton(0, false);
        s.Run("move 4 0");
        string[] cells = { "(0, 0)", "(0, 1)", "(1, 1)", "(2, 1)", "(3, 1)", "(3, 0)", "(4, 0)" };
        Assert.Equal(cells, preview.Select(l => l.Split(" at ")[1].Split(" z=")[0]).OrderBy(c => Array.IndexOf(cells, c)));
        Assert.Empty(s.Show("TempObjects/"));
        Assert.Equal(new[]
        {
            "Transporters/Transporter - [2,0] at (2, 0) z=0 | L_R(Clone) at (2, 0) z=0",
            "Transporters/Transporter - [0,0] at (0, 0) z=90 | L_R(Clone) at (0, 0) z=90",
            "Transporters/Transporter - [0,1] at (0, 1) z=90 | L_B(Clone) at (0, 1) z=90",
            "Transporters/Transporter - [1,1] at (1, 1) z=0 | L_R(Clone) at (1, 1) z=0",
            "Transporters/Transporter - [2,1] at (2, 1) z=0 | L_R(Clone) at (2, 1) z=0",
            "Transporters/Transporter - [3,1] at (3, 1) z=0 | L_B(Clone) at (3, 1) z=0",
            "Transporters/Transporter - [4,0] at (4, 0) z=0 | L_R(Clone) at (4, 0) z=0",
            "Transporters/Transporter - [3,0] at (3, 0) z=270 | L_T(Clone) at (3, 0) z=270",
        }, s.Show("Transporters/"));
        s.Place("Red_Bucket_B", "0 -2");
        s.Run("click DragAndDraw_Transporter_B", "ldrag 0 -2 2 -2");
        Assert.Equal(new[] { "Buckets/Bucket - [0,-2] at (0, -2) z=0 | RedBucket(Clone) at (0, -2) z=0" }, s.Show("Buckets/"));
    }

    [Fact]
    public void Storage_ButtonPlacesAStorage()
    {
        using Session s = new();
        s.Place("Storage_B", "2 0");
        Assert.Equal(new[] { "Storages/Storage - [2,0] at (2, 0) z=0 | Storage(Clone) at (2, 0) z=0" }, s.Show("Storages/"));
    }

    [Fact]
    public void Rotate_ButtonsAndTheRKeyTurnEachPieceAndItsSavedDirectionAndAMixerTurnsThroughAnyCell()
    {
        using Session s = new();
        s.Place("L_R_Transporter_B", "1 0", "L_T_Transporter_B", "2 0", "Plus_Mixer_B", "5 5");
        s.Run("click RotateR_B", "lclick 1 0", "lclick 4 4", "click RotateL_B", "lclick 2 0", "lclick 2 0", "key Escape", "move 1 0", "key R");
        Assert.Equal(new[]
        {
            "Transporters/Transporter - [1,0] at (1, 0) z=180 | L_R(Clone) at (1, 0) z=180",
            "Transporters/Transporter - [2,0] at (2, 0) z=180 | L_T(Clone) at (2, 0) z=180",
        }, s.Show("Transporters/"));
        Deployer deployer = s.Get<Deployer>("Deployer");
        Assert.Equal((int)DirectionType.L, deployer.gameData[new Vector3Int(1, 0, 0)].direction);
        Assert.Equal((int)DirectionType.L, deployer.gameData[new Vector3Int(2, 0, 0)].direction);
        Assert.Equal((int)DirectionType.B, deployer.gameData[new Vector3Int(5, 5, 0)].direction);
        s.Run("click RotateL_B", "lclick 4 5", "lclick 5 4");
        Assert.Equal((int)DirectionType.T, deployer.gameData[new Vector3Int(5, 5, 0)].direction);
    }

    [Fact]
    public void Delete_RightClickRemovesThePieceAndThePigmentsInsideWhateverToolIsArmed()
    {
        using Session s = new();
        s.Place("Red_Bucket_B", "0 0", "L_R_Transporter_B", "1 0");
        s.Run("wait 5");
        Assert.Contains(s.Pigments(), p => p.x > 0.5f);
        s.Run("click Storage_B", "rclick 1 0");
        Assert.Empty(s.Show("Transporters/"));
        Assert.DoesNotContain(s.Pigments(), p => p.x > 0.5f);
        Assert.Equal(CellType.None, s.Get<Deployer>("Deployer").GetFrMap(new Vector3Int(1, 0, 0)));
        s.Place("Plus_Mixer_B", "4 4");
        s.Run("rclick 3 4");
        Assert.Empty(s.Show("Mixers/"));
    }

    [Fact]
    public void Flow_BucketEmitsEveryThreeSecondsAndASplitterSendsPigmentsOutByTurns()
    {
        using Session s = new();
        s.Place("Red_Bucket_B", "0 0", "L_TR_Transporter_B", "1 0", "L_R_Transporter_B", "2 0", "L_R_Transporter_B", "1 1");
        s.Run("click RotateL_B", "lclick 1 1", "wait 3");
        Assert.Single(s.Pigments());
        s.Run("wait 22");
        Vector3[] pigments = s.Pigments();
        Assert.Contains(pigments, p => Near(p, 2.4f, 0));
        Assert.Contains(pigments, p => Near(p, 0.97f, 1.4f));
    }

    [Fact]
    public void Mixing_APigmentAtEachInputBecomesOneBlendAtTheOutputAndIsLogged()
    {
        using Session s = new();
        s.Place("Plus_Mixer_B", "3 3", "Red_Bucket_B", "1 3", "Green_Bucket_B", "1 2");
        string log = s.Run("wait 8");
        Assert.StartsWith("FF0000FF [Plus] 00FF00FF = FFFF00FF", log);
        Assert.Contains(s.Show("Pigments/"), l => l.EndsWith("#FFFF00"));
    }

    [Fact]
    public void Progress_APigmentEnteringAStorageIsDestroyedAndTintsItsPaletteCell()
    {
        using Session s = new();
        s.Place("Red_Bucket_B", "0 0", "L_R_Transporter_B", "1 0", "Storage_B", "2 0");
        s.Run("wait 9");
        Assert.Equal(new[] { "palette #FF0000 = #FF0000" }, s.Show("palette"));
        Assert.True(s.Get<Deployer>("Deployer").pigmentIndex > s.Pigments().Length);
    }

    [Fact]
    public void SaveAndLoad_LoadReplacesTheBoardByTheSavedOneAndWithNoFileChangesNothing()
    {
        using Session s = new();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        s.Place("Red_Bucket_B", "0 0", "L_R_Transporter_B", "1 0", "Storage_B", "2 0", "Plus_Mixer_B", "5 5", "L_T_Transporter_B", "5 0");
        s.Run("click RotateR_B", "lclick 5 0", "key Escape", "key Escape");
        string[] board = Board(s);
        Assert.Equal(5, board.Length);
        Assert.Contains("Save file not find", s.Run("click LoadGameButton"));
        Assert.Equal(board, Board(s));
        s.Run("click SaveGameButton", "click NewGameButton", "rclick 0 0", "rclick 1 0", "rclick 2 0", "rclick 5 5", "rclick 5 0", "wait 1");
        Assert.Empty(Board(s));
        s.Run("key Escape", "click LoadGameButton", "wait 9");
        Assert.Equal(board, Board(s));
        Assert.Equal(new[] { "palette #FF0000 = #FF0000" }, s.Show("palette"));
    }

    [Fact]
    public void Pointer_FollowsTheMouseCellAndHidesOverUIAndWithNoTool()
    {
        using Session s = new();
        s.Run("click NewGameButton", "move 3 2");
        Assert.Equal(new[] { "pointer: (3, 2) hidden text=[3,2]" }, s.Show("pointer"));
        s.Run("click Red_Bucket_B");
        Assert.Equal(new[] { "pointer: (3, 2) hidden text=[3,2]" }, s.Show("pointer"));
        s.Run("move 4 1");
        Assert.Equal(new[] { "pointer: (4, 1) shown text=[4,1]" }, s.Show("pointer"));
    }

    [Fact]
    public void Camera_WheelZoomsWithinLimitsMiddleDragPansAndMoveCameraTurnsItsVector()
    {
        using Session s = new();
        s.Run("scroll 1", "scroll 1", "scroll 1", "scroll 1");
        Assert.Equal(new[] { "camera: (0, 0, -10) size=2" }, s.Show("camera"));
        for (int i = 0; i < 14; i++) s.Run("scroll -1");
        s.Run("mdrag 0 0 2 1");
        Assert.Equal(new[] { "camera: (-2, -1, -10) size=15" }, s.Show("camera"));
        s.Get<CameraManager>("Main Camera").MoveCamera(Vector3.right);
        Vector3 eye = Camera.main.transform.position;
        Assert.Equal(-2 + Math.Cos(Math.PI / 6) * 0.02, eye.x, 4);
        Assert.Equal(-10 - 0.5 * 0.02, eye.z, 4);
    }

    [Fact]
    public void DragATile_MovesItSnappingToTheGridAndEmptiesAndPausesItsCellWhileMoving()
    {
        using Session s = new();
        s.Place("Red_Bucket_B", "0 0", "L_R_Transporter_B", "1 0");
        s.Run("wait 5", "key Escape");
        TransporterAgent agent = s.Game.Find("Transporters").transform.GetChild(0).GetComponentInChildren<TransporterAgent>();
        Input.SetMouseButton(0, true);
        s.Run("move 1.3 0.2", "move 3 2");
        Assert.True(agent.pause);
        Assert.Empty(agent.containedObjects);
        Assert.True(Near(agent.transform.position, 2.7f, 1.8f));
        Input.SetMouseButton(0, false);
        s.Run("move 3 2");
        Assert.False(agent.pause);
        Assert.Equal(new Vector3(3, 2, 0), agent.transform.position);
        Assert.Equal(new Vector3(3, 2, 0), agent.spawnPos);
    }

    [Fact]
    public void InfoPanel_HoverShowsAndHidesItAndMailButtonOpensAMailAddress()
    {
        using Session s = new();
        s.Run("hover InfoButton");
        Assert.Equal(new[] { "panels: GameLoaderPanel=on GamePanel=off InfoPanel=on" }, s.Show("panels"));
        Assert.Contains("OpenURL: mailto:", s.Run("click MailButton"));
        Assert.Equal(Application.version, s.Get<Text>("VersionText").text);
        s.Run("hover InfoButton");
        Assert.Equal(new[] { "panels: GameLoaderPanel=on GamePanel=off InfoPanel=off" }, s.Show("panels"));
    }

    [Fact]
    public void DropdownSample_WritesBothValuesOrAnErrorWithNoSelection()
    {
        using Session s = new();
        s.Run("click ShowSelectionButton");
        Assert.Equal(new[] { "SelectionText: Error: Please make a selection" }, s.Show("SelectionText"));
        s.Run("set Dropdown 2", "set DropdownWithPlaceholder 1", "click ShowSelectionButton");
        Assert.Equal(new[] { "SelectionText: Selected values:\\n2 - 1" }, s.Show("SelectionText"));
    }

    [Fact]
    public void Validators_DigitKeepsDigitsAndPhoneShapesTenDigits()
    {
        using Session s = new();
        Assert.Contains("text: 12 caret: 2", s.Run("type digit a1-b2"));
        Assert.Contains("text: (123) 456-7890 caret: 14", s.Run("type phone 1234567890"));
    }

    [Fact]
    public void GateTestBench_EachGateThePigmentIsInLogsWhatItsRayHits()
    {
        using Session s = new(Game.GateTestScene);
        string log = s.Run("wait 8");
        Assert.Contains("GateB\nG1\n(0.47, 0.00)\n", log);
        Assert.Contains("GateC\nG2\n(0.98, 0.00)\n", log);
        Assert.True(s.Game.Find("TestPigment").transform.position.x > 1);
    }

    [Fact]
    public void ForCallers_ColoursNumbersPaletteTintPointToPointPathAndPieceLookups()
    {
        using Session s = new();
        Deployer deployer = s.Get<Deployer>("Deployer");
        Color seven = deployer.cMap.AddNumber(7);
        Assert.Equal(seven, deployer.cMap.AddNumber(7));
        Assert.Equal(7, deployer.cMap.GetNumber(seven));
        Assert.Equal(1, deployer.cMap.GetNumber(Color.red));
        s.Get<ProgressManager>("ProgressPanel").UpdateProgress(Color.blue);
        s.Get<ProgressManager>("ProgressPanel").UpdateProgress(new Color(0.5f, 0.5f, 0.5f));
        Assert.Equal(new[] { "palette #0000FF = #0000FF" }, s.Show("palette"));
        TransporterDeployer transporters = s.Get<TransporterDeployer>("Deployer");
        transporters.Deploy_P2P_Transporter(new Vector3Int(0, 0, 0));
        transporters.Deploy_P2P_Transporter(new Vector3Int(3, 0, 0));
        Assert.Equal(Enumerable.Range(0, 4).Select(i => $"Transporters/Transporter - [{i},0] at ({i}, 0) z=0 | L_R(Clone) at ({i}, 0) z=0"), s.Show("Transporters/").Order());
        Assert.Equal("Transporter - [1,0]", deployer.GetObjectFromGame(new Vector3Int(1, 0, 0)).name);
        Assert.Equal(new[] { "Transporter - [0,0]", null, "Transporter - [2,0]", null }, deployer.NeighbourObjects(new Vector3Int(1, 0, 0)).Select(o => o == null ? null : o.name));
    }
}
