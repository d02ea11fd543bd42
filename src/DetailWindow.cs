/*
 * Fills a hidden detail panel from one ElementData asset and shows it. Open switches the panel on
 * and copies every text field into its labels, turning the category and state into Japanese. It
 * then shows or blanks the photo, hands the parsed electron configuration to ElectronDiagram and
 * the atomic number to OrbitalManager. Start hides the panel at launch and Close hides it again,
 * so the panel is visible only between an Open and a Close call.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DetailWindow : MonoBehaviour
{
    [Header("基本情報UI")]
    [SerializeField] private TextMeshProUGUI atomicNumberVal;
    [SerializeField] private TextMeshProUGUI symbolVal;
    [SerializeField] private TextMeshProUGUI nameJPVal;
    [SerializeField] private TextMeshProUGUI nameENVal;
    [SerializeField] private TextMeshProUGUI weightVal;
    [SerializeField] private TextMeshProUGUI categoryVal;
    [SerializeField] private TextMeshProUGUI stateVal;

    [Header("詳細説明UI")]
    [SerializeField] private TextMeshProUGUI originVal;
    [SerializeField] private TextMeshProUGUI discoveryVal;
    [SerializeField] private TextMeshProUGUI propertiesVal;
    [SerializeField] private TextMeshProUGUI usageVal;

    [Header("物理化学性質UI")]
    [SerializeField] private TextMeshProUGUI electronConfigVal;
    [SerializeField] private TextMeshProUGUI oxidationVal;
    [SerializeField] private TextMeshProUGUI electronegativityVal;
    [SerializeField] private TextMeshProUGUI radiusVal;
    [SerializeField] private TextMeshProUGUI abundanceVal;
    [SerializeField] private TextMeshProUGUI meltingVal;
    [SerializeField] private TextMeshProUGUI boilingVal;
    [SerializeField] private TextMeshProUGUI densityVal;
    [SerializeField] private TextMeshProUGUI notesVal;

    [Header("ビジュアル要素")]
    [SerializeField] private Image photoImage;
    [SerializeField] private ElectronDiagram electronDiagram; 
    [SerializeField] private OrbitalManager orbitalManager; // 混成軌道マネージャー

    /// <summary>
    /// The panel begins hidden and is shown only through Open.
    /// </summary>
    void Start() => gameObject.SetActive(false);

    public void Open(ElementData data)
    {
        // Activation comes before the rebuild pass, whose true argument also reaches children that
        // are still inactive.
        gameObject.SetActive(true);

        // --- 描画前の再構築 ---
        foreach (var graphic in GetComponentsInChildren<Graphic>(true))
        {
            // Forces each child Graphic through its PreRender rebuild immediately after the panel
            // is switched on.
            graphic.Rebuild(CanvasUpdate.PreRender);
        }

        // テキスト反映
        atomicNumberVal.text = data.atomicNumber.ToString();
        symbolVal.text = data.symbol;
        nameJPVal.text = data.nameJP;
        nameENVal.text = data.nameEN;
        weightVal.text = data.atomicWeight;
        // The category goes through the Japanese mapping, which adds a rare-earth suffix when
        // ElementData.isRareEarth holds.
        categoryVal.text = GetCategoryJapanese(data);
        stateVal.text = GetStateJapanese(data.state);

        originVal.text = data.originOfName;
        discoveryVal.text = data.discovery;
        propertiesVal.text = data.properties;
        usageVal.text = data.usage;

        electronConfigVal.text = data.electronConfig;
        oxidationVal.text = data.oxidationStates;
        electronegativityVal.text = data.electronegativity;
        radiusVal.text = data.atomicRadius;
        abundanceVal.text = data.abundance;
        meltingVal.text = data.meltingPoint;
        boilingVal.text = data.boilingPoint;
        densityVal.text = data.density;
        notesVal.text = data.notes;

        // 写真の反映 
        if (data.elementPhoto != null)
        {
            photoImage.sprite = data.elementPhoto;
            // White leaves the sprite's own colours untinted.
            photoImage.color = Color.white; // 写真がある場合は表示
        }
        else
        {
            // 写真がない場合は「空」にする（黒いドットは出ない）
            photoImage.sprite = null;
            // An Image with no sprite draws a plain block in its colour, so an alpha of zero hides
            // the slot completely.
            photoImage.color = new Color(0, 0, 0, 0); // 完全に透明
        }
        //ホログラム化（電子配置から生成）
        if (electronDiagram != null)
        {              
            // Parse returns seven per-shell counts, e.g. [Ar] 3d10 4s2 gives 2, 8, 18, 2, 0, 0, 0.
            // CreateDiagram draws nothing for the zero shells.
            int[] shells = ElectronParser.Parse(data.electronConfig);
            // 中央の記号（symbol）を渡す
            electronDiagram.CreateDiagram(shells, data.symbol);
        }


        // 混成軌道リストを更新（1s, 2s, 3dなど）
        if (orbitalManager != null)
        {
            // The cast drops any fractional part of the float atomic number, so 26.0 becomes 26.
            orbitalManager.UpdateOrbitalList((int)data.atomicNumber);
        }
    }

    public void Close() => gameObject.SetActive(false);

    /// <summary>
    /// Known category keys map to Japanese names and any other string is returned as it is. For
    /// example, a TransitionMetal with atomic number 21 yields 遷移金属（希土類）, because isRareEarth is
    /// true for 21.
    /// </summary>
    private string GetCategoryJapanese(ElementData data)
    {
        string cat = data.category;
        string result = cat switch
        {
            "AlkaliMetal" => "アルカリ金属",
            "AlkalineEarthMetal" => "アルカリ土類金属",
            "TransitionMetal" => "遷移金属",
            "PostTransitionMetal" => "貧金属",
            "Metalloid" => "半金属",
            "Nonmetal" => "非金属",
            "Halogen" => "ハロゲン",
            "NobleGas" => "希ガス",
            "Lanthanoid" => "ランタノイド",
            "Actinoid" => "アクチノイド",
            _ => cat
        };
        return data.isRareEarth ? result + "（希土類）" : result;
    }

    /// <summary>
    /// Only the three exact English keys are translated; any other value, null included, shows 不明.
    /// </summary>
    private string GetStateJapanese(string st) => st switch
    {
        "Solid" => "固体",
        "Liquid" => "液体",
        "Gas" => "気体",
        _ => "不明"
    };
}
