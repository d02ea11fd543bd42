/*
 * Start copies tilePrefab once per element under tableParent, names each copy after its symbol,
 * places it on a grid of cellSize and hands it its data and this generator before the first draw;
 * the copies are kept in tiles. SetMode and ToggleMonochrome change the shared mode or flag and
 * then redraw every kept tile, so they reach only the tiles made by Start. SetMode also clears
 * each tile's reveal first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the periodic table from the element list and holds the display mode and monochrome flag
/// that every tile reads.
/// </summary>
public class TableGenerator : MonoBehaviour
{
    public enum DisplayMode { General, SymbolToName, NameToSymbol, BlankToBoth }

    [Header("データ")]
    [SerializeField] private List<ElementData> elements = new List<ElementData>();

    [Header("配置設定")]
    [SerializeField] private GameObject tilePrefab;
    [SerializeField] private Transform tableParent;
    [SerializeField] private DetailWindow detailWindow;
    [SerializeField] private float cellSize = 60f;

    private List<ElementUI> tiles = new List<ElementUI>();

    public DisplayMode CurrentMode { get; private set; } = DisplayMode.General;
    public bool IsMonochrome { get; private set; } = false;
    public DetailWindow DetailWin => detailWindow;

    void Start()
    {
        foreach (var data in elements)
        {
            GameObject tile = Instantiate(tilePrefab, tableParent);
            tile.name = data.symbol;

            // 特殊配置（ランタノイドなど）はdisplayRowを優先
            int row = data.displayRow != 0 ? data.displayRow : data.period;
            // Rows grow downward, hence the negative y: with cellSize 60, column 1 and row 3 give
            // (60, -180).
            tile.GetComponent<RectTransform>().anchoredPosition = new Vector2(data.column * cellSize, -row * cellSize);

            var ui = tile.GetComponent<ElementUI>();
            ui.SetElement(data, this);
            ui.UpdateDisplay();
            tiles.Add(ui);
        }
    }

    // モードボタンに登録する関数
    public void SetMode(int mode)
    {
        // The int is cast to DisplayMode in enum order: 0 General, 1 SymbolToName, 2 NameToSymbol,
        // 3 BlankToBoth.
        CurrentMode = (DisplayMode)mode;
        foreach (var tile in tiles)
        {
            tile.ResetReveal();
            tile.UpdateDisplay();
        }
    }

    // ボタンに登録する関数
    public void ToggleMonochrome()
    {
        IsMonochrome = !IsMonochrome;
        foreach (var tile in tiles) tile.UpdateDisplay();
    }
}
