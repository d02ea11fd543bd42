/*
 * Drives one cell of the periodic table. SetElement stores the element and its TableGenerator, and
 * UpdateDisplay redraws the cell from the generator's current mode and monochrome flag. In General
 * mode a click opens the generator's detail window; in the other modes it shows or hides the text
 * that mode hides. Cells whose atomic number has a nonzero tenths digit ignore clicks and lose
 * hover scaling, and UpdateDisplay shows only the name for digits 1 and 2.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class ElementUI : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TextMeshProUGUI atomicNumberText;
    [SerializeField] private TextMeshProUGUI symbolText;
    [SerializeField] private TextMeshProUGUI nameText;

    private ElementData data;
    private TableGenerator generator;
    private bool isRevealed = false; // 「隠されている文字をクリックで表示」用のフラグ
    private bool canOpenDetail;

    public void SetElement(ElementData elementData, TableGenerator parentGenerator)
    {
        data = elementData;
        generator = parentGenerator;
        // Setting a new element hides the text again for the quiz modes. SetElement itself does
        // not redraw; the cell changes only when UpdateDisplay runs.
        ResetReveal();

        
        // アクタノイドは対象外なので、SetElementで受け取ったdataに対してフラグ判定を行う
        int tenthsDigit = Mathf.RoundToInt((data.atomicNumber * 10f) % 10);
        // Only whole atomic numbers allow opening the detail window or revealing text.
        canOpenDetail = (tenthsDigit == 0);

        // UIHoverScalerの制御
        var scaler = GetComponent<UIHoverScaler>();
        if (scaler != null)
        {
            // Cells with a nonzero tenths digit also lose the hover scaling effect.
            scaler.enabled = (tenthsDigit == 0);
        }
        
    }

    public void ResetReveal() => isRevealed = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Such cells ignore every click, in every mode.
        if (!canOpenDetail) return; 
        if (generator.CurrentMode == TableGenerator.DisplayMode.General)
        {
            if (generator.DetailWin != null)
                generator.DetailWin.Open(data);
        }
        else
        {
            isRevealed = !isRevealed;
            UpdateDisplay();
        }
    }

    public void UpdateDisplay()
    {
        var mode = generator.CurrentMode;
        // The tenths digit is read from the float atomic number: 57.1 times 10 is about 571, and
        // 571 mod 10 rounds to 1. A whole number gives 0, and the rounding absorbs float error in
        // the product.
        int tenthsDigit = Mathf.RoundToInt((data.atomicNumber * 10f) % 10);

        // 1. ランタノイド(.1)とアクタノイド(.2)の特別描画
        if (tenthsDigit == 1 || tenthsDigit == 2) // ここでの判定はインスペクター設定の.10/.20に基づきます
        {
            // 周囲のUIだけを表示し、メインボックスは隠す
            atomicNumberText.text = "";
            symbolText.text = "";
            nameText.text = data.nameJP; // 日本語名を表示

            bool isColored = (mode == TableGenerator.DisplayMode.General && !generator.IsMonochrome);
            GetComponent<Image>().color = isColored ? GetColorByCategory(data.category) : Color.white;
            return;
        }

        // 2. 通常元素の描画
        atomicNumberText.text = Mathf.FloorToInt(data.atomicNumber).ToString();
        symbolText.text = data.symbol;
        nameText.text = data.nameJP;

        // モードごとの隠し処理
        switch (mode)
        {
            // Each quiz mode blanks the field it tests until a click sets isRevealed.
            case TableGenerator.DisplayMode.SymbolToName:
                if (!isRevealed) nameText.text = "";
                break;
            case TableGenerator.DisplayMode.NameToSymbol:
                if (!isRevealed) symbolText.text = "";
                break;
            case TableGenerator.DisplayMode.BlankToBoth:
                if (!isRevealed) { symbolText.text = ""; nameText.text = ""; }
                break;
        }

        // 色の適用
        if (mode == TableGenerator.DisplayMode.General && !generator.IsMonochrome)
        {
            GetComponent<Image>().color = GetColorByCategory(data.category);
            // The symbol colour shows the state: red for Gas, blue for Liquid, black for anything
            // else.
            symbolText.color = GetColorByState(data.state);
        }
        else
        {
            GetComponent<Image>().color = Color.white;
            symbolText.color = Color.black;
        }
    }

    private Color GetColorByState(string state) => state switch
    {
        "Gas" => Color.red,
        "Liquid" => Color.blue,
        _ => Color.black,
    };

    private Color GetColorByCategory(string category)
    {
        // Unlisted categories fall back to white, and EmptySlot gets light grey.
        return category switch
        {
            "AlkaliMetal" => new Color(1f, 0.7f, 0.7f),
            "AlkalineEarthMetal" => new Color(1f, 0.85f, 0.7f),
            "TransitionMetal" => new Color(1f, 0.98f, 0.85f),
            "PostTransitionMetal" => new Color(0.8f, 0.9f, 1f),
            "Metalloid" => new Color(1f, 0.95f, 0.7f),
            "Nonmetal" => new Color(0.75f, 1f, 0.75f),
            "Halogen" => new Color(1f, 1f, 0.7f),
            "NobleGas" => new Color(0.8f, 0.8f, 1f),
            "Lanthanoid" => new Color(0.9f, 1f, 0.9f),
            "Actinoid" => new Color(1f, 0.9f, 0.95f),
            "EmptySlot" => new Color(0.9f, 0.9f, 0.9f),
            _ => Color.white,
        };
    }
}
