/*
 * Drives the scene exactly as the console host does. xUnit makes a new SceneTests instance per
 * test, so each test loads the element file again, builds a fresh scene and broadcasts Start
 * before any command. Commands go through Program.Run, each ending in one 0.1 s frame, and the
 * assertions read names, texts, colours and transforms found by name in the tree. Static state
 * such as Screen.fullScreen and Input.mousePosition carries over from one test to the next.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test builds the scene with the start's scene builder and drives it with the start's commands.
public class SceneTests
{
    /// <summary>
    /// The path is relative, so the file must sit in the directory the tests run from.
    /// </summary>
    private readonly List<ElementData> elements = Program.LoadElements("elements.jsonl");
    private readonly GameObject scene;

    public SceneTests()
    {
        scene = Program.BuildScene(elements);
        scene.BroadcastMessage("Start");
    }

    private void Run(params string[] commands)
    {
        // The output is discarded, so an unknown command or a missing name only shows as a failed
        // assertion later.
        foreach (string command in commands) Program.Run(scene, command, TextWriter.Null);
    }

    private GameObject Find(string name) => Program.Find(scene, name);

    private string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    // Number, symbol and name of a tile.
    private string TileTexts(string symbol) =>
        string.Join("|", Find(symbol).GetComponentsInChildren<TextMeshProUGUI>(true).Select(t => t.text));

    private Color TileColour(string symbol) => Find(symbol).GetComponent<Image>().color;

    /// <summary>
    /// Find starts from the tile here, so it returns that tile's own symbolText rather than another
    /// tile's.
    /// </summary>
    private Color SymbolColour(string symbol) => Program.Find(Find(symbol), "symbolText").GetComponent<TextMeshProUGUI>().color;

    /// <summary>
    /// Only active objects are listed, and Skip(1) drops the stage's own Transform, leaving the
    /// names of the models now shown.
    /// </summary>
    private IEnumerable<string> ShownOrbitals() =>
        Find("OrbitalStage").GetComponentsInChildren<Transform>(false).Skip(1).Select(t => t.name);

    [Fact]
    public void TableShowsATilePerElementWithItsValuesAndColours()
    {
        Assert.Equal(elements.Count, Find("Table").transform.childCount);
        // With cellSize 60, x 60 is column 1 and y -180 is row 3.
        Assert.Equal(new Vector2(60f, -180f), Find("Na").GetComponent<RectTransform>().anchoredPosition);
        // x 240 is column 4 and y -540 is row 9, so Ce is placed by its displayRow rather than its
        // period.
        Assert.Equal(new Vector2(240f, -540f), Find("Ce").GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal("11|Na|ナトリウム", TileTexts("Na"));
        Assert.Equal(new Color(1f, 0.7f, 0.7f), TileColour("Na"));
        Assert.Equal(new[] { Color.red, Color.blue, Color.black }, new[] { "H", "Br", "Na" }.Select(SymbolColour));
        Assert.Equal("||ランタノイド", TileTexts("La-Lu"));
        // A placeholder tile such as La-Lu does not open the detail window.
        Run("click La-Lu");
        Assert.False(Find("DetailWindow").activeSelf);
    }

    [Fact]
    public void QuizModesHideTextThatAClickReveals()
    {
        Run("mode 1");
        Assert.Equal("11|Na|", TileTexts("Na"));
        // In a quiz mode the colours are dropped: a white tile and a black symbol.
        Assert.Equal((Color.white, Color.black), (TileColour("H"), SymbolColour("H")));
        Run("click Na");
        Assert.Equal("11|Na|ナトリウム", TileTexts("Na"));
        // A second click on the same tile hides the name again.
        Run("click Na");
        Assert.Equal("11|Na|", TileTexts("Na"));
        Run("mode 2");
        Assert.Equal("11||ナトリウム", TileTexts("Na"));
        // SetMode clears the reveal, so the click before mode 3 leaves nothing shown, and
        // quiz-mode clicks never open the detail window.
        Run("click Na", "mode 3");
        Assert.Equal("11||", TileTexts("Na"));
        Assert.False(Find("DetailWindow").activeSelf);
    }

    [Fact]
    public void MonochromeWhitensTilesUntilToggledBack()
    {
        Run("mono");
        Assert.Equal((Color.white, Color.black), (TileColour("H"), SymbolColour("H")));
        Run("mono");
        Assert.Equal((new Color(0.75f, 1f, 0.75f), Color.red), (TileColour("H"), SymbolColour("H")));
    }

    [Fact]
    public void DetailWindowShowsTheClickedElement()
    {
        var photo = new Sprite();
        // The photo is set after Start; the click sees it because BuildScene passed this same
        // list, so the tiles hold these very objects.
        elements.First(e => e.symbol == "Na").elementPhoto = photo;
        var photoImage = Find("Photo").GetComponent<Image>();
        Run("click Na");
        Assert.True(Find("DetailWindow").activeSelf);
        Assert.Equal(("Sodium", "アルカリ金属", "固体"), (Text("nameENVal"), Text("categoryVal"), Text("stateVal")));
        Assert.Equal((photo, Color.white), (photoImage.sprite, photoImage.color));
        Run("click Sc");
        Assert.Equal("遷移金属（希土類）", Text("categoryVal"));
        // An element with no photo clears the sprite and makes the image fully transparent.
        Assert.Equal((null, new Color(0f, 0f, 0f, 0f)), (photoImage.sprite, photoImage.color));
        Run("click Ce");
        Assert.Equal("ランタノイド（希土類）", Text("categoryVal"));
        Run("click Og");
        Assert.Equal(("Unknown", "不明"), (Text("categoryVal"), Text("stateVal")));
        Run("close");
        Assert.False(Find("DetailWindow").activeSelf);
    }

    [Fact]
    public void OrbitalListOffersTheUnlockedOrbitalsAndShowsTheSelectedOne()
    {
        Run("click C");
        var dropdown = Find("Dropdown").GetComponent<TMP_Dropdown>();
        Assert.Equal(new[] { "1s", "2s", "2px", "2py" }, dropdown.options.Select(o => o.text));
        // Index 3 is the last option, 2py, and only that model is active.
        Assert.Equal(3, dropdown.value);
        Assert.Equal(new[] { "2py" }, ShownOrbitals());
        // A changed index fires onValueChanged, which leaves only 1s shown.
        Run("select 0");
        Assert.Equal(new[] { "1s" }, ShownOrbitals());
    }

    [Fact]
    public void OrbitalViewTurnsAndZoomsTheStageWithinItsBounds()
    {
        var stage = Find("OrbitalStage").transform;
        Run("click C", "drag 10 20");
        // With rotationSpeed 0.5, drag 10 20 calls Rotate(20 × 0.5, -10 × 0.5, 0), which gives
        // (10, -5, 0).
        Assert.Equal(new Vector3(10f, -5f, 0f), stage.localEulerAngles);
        Run("scroll 1");
        // One scroll step takes the scale from 1 to 1.1, and the pinch from 200 to 220 adds
        // another 0.1.
        Assert.Equal(1.1, stage.localScale.x, 3);
        Run("pinch 200 220");
        Assert.Equal(1.2, stage.localScale.x, 3);
        // Large steps stop at maxScale 3 and minScale 0.5.
        Run("scroll 100");
        Assert.Equal(3.0, stage.localScale.x, 3);
        Run("scroll -100");
        Assert.Equal(0.5, stage.localScale.x, 3);
        // Opening another element brings the stage back to unit scale.
        Run("click Na");
        Assert.Equal(Vector3.one, stage.localScale);
    }

    [Fact]
    public void PointerGrowsARealTileButNotAPlaceholder()
    {
        Run("enter Na");
        Assert.Equal(Vector3.one * 1.1f, Find("Na").transform.localScale);
        // The placeholder keeps unit scale because its disabled UIHoverScaler is skipped by Send.
        Run("exit Na", "enter La-Lu");
        Assert.Equal(Vector3.one, Find("Na").transform.localScale);
        Assert.Equal(Vector3.one, Find("La-Lu").transform.localScale);
    }

    [Fact]
    public void ElectronDiagramBuildsTurnsAndDescribesShells()
    {
        // The mouse is parked at (0, 0) first, and clicking C then Na rebuilds the diagram for
        // sodium's shells of 2, 8 and 1, hence ring plus electrons counts of 3, 9 and 2.
        Run("mouse 0 0", "click C", "click Na");
        var shells = Find("ElectronDiagram").transform.Cast<Transform>().Where(t => t.name.StartsWith("Shell_")).ToList();
        Assert.Equal(new[] { 3, 9, 2 }, shells.Select(s => s.childCount)); // a ring and its electrons
        // The ring is child 0, so child 2 is the second electron of the second shell; equal
        // coordinates of 38.89 put it at 45 degrees, about 55 from the centre.
        var second = ((RectTransform)shells[1].GetChild(2)).anchoredPosition;
        Assert.Equal((38.89, 38.89), (System.Math.Round(second.x, 2), System.Math.Round(second.y, 2)));
        Assert.Equal("Na", Text("CenterSymbol"));

        // One 0.1 s frame has run since the last click, leaving the first shell at -10 degrees.
        float angle = shells[0].localEulerAngles.z;
        Assert.Equal(-10.0, angle, 3);
        // The first click on the diagram keeps the angle still through its frame; the second lets
        // it turn another -10 in one frame.
        Run("click ElectronDiagram");
        Assert.Equal(angle, shells[0].localEulerAngles.z);
        Run("click ElectronDiagram");
        Assert.Equal(angle - 10.0, shells[0].localEulerAngles.z, 3);

        // At (70, 0) the mouse is over the third shell, sodium's M shell with 1 of 18 electrons:
        // its ring's alpha is 0.6 and the other two rings drop to 0.1. At (500, 500) no shell is
        // hit and ShellInfo is deactivated.
        Run("mouse 70 0");
        Assert.Equal("M殻: 電子 1/18", Text("ShellInfo"));
        Assert.Equal(new[] { 0.1f, 0.1f, 0.6f }, shells.Select(s => s.GetChild(0).GetComponent<CanvasGroup>().alpha));
        Assert.True(Find("ShellInfo").activeSelf);
        Run("mouse 500 500");
        Assert.False(Find("ShellInfo").activeSelf);
    }

    [Fact]
    public void FullScreenButtonFlipsTheScreenMode()
    {
        // Screen.fullScreen is static and outlives the test, so the test compares against the
        // value it reads first.
        bool before = Screen.fullScreen;
        Run("fullscreen");
        Assert.Equal(!before, Screen.fullScreen);
        Run("fullscreen");
        Assert.Equal(before, Screen.fullScreen);
    }
}

public class ElectronParserTests
{
    [Fact]
    public void ParseAddsTokensToANobleGasCoreAndIgnoresTheRest()
    {
        // [Ne] adds 2 and 8 to the first two shells, and 3s2 3p1 add 3 to the third, out of seven
        // shells.
        Assert.Equal(new[] { 2, 8, 3, 0, 0, 0, 0 }, ElectronParser.Parse("[Ne] 3s2 3p1"));
        // x, 2p without a count, 8s1 beyond the seventh shell and 0s2 are all skipped, leaving
        // only 1s2 and 2s1.
        Assert.Equal(new[] { 2, 1, 0, 0, 0, 0, 0 }, ElectronParser.Parse("1s2 2s1 x 2p 8s1 0s2"));
    }
}
