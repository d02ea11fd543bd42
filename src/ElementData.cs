using UnityEngine;

[CreateAssetMenu(fileName = "NewElement", menuName = "Chemistry/ElementData")]
public class ElementData : ScriptableObject
{
    [Header("基本情報")]
    public float atomicNumber;    //原子番号
    public string symbol;         //元素記号
    public string nameJP;         //日本語名
    public string nameEN;         //英語名
    public string atomicWeight;   //原子量

    [Header("配置情報")]
    public int column;            //列
    public int period;            //周期（行）
    public int displayRow;        //特殊配置用

    [Header("分類・状態")]
    public string category;       //AlkaliMetal, Halogen など
    public string state;          //Gas, Liquid, Solid

    [Header("詳細説明")]
    [TextArea(2, 4)] public string originOfName;   // 名称の由来
    [TextArea(2, 4)] public string discovery;      // 発見の歴史
    [TextArea(3, 6)] public string properties;     // 性質・特性
    [TextArea(3, 6)] public string usage;          // 用途

    [Header("物理・化学的性質")]
    public string electronConfig;     // 電子配置
    public string oxidationStates;    // 酸化数
    public string electronegativity;  // 電気陰性度
    public string atomicRadius;       // 原子半径
    public string abundance;          // 地殻中の存在量
    public string meltingPoint;       // 融点
    public string boilingPoint;       // 沸点
    public string density;            // 密度
    [Header("その他")]
    [TextArea(2, 4)] public string notes; // その他特記事項

    [Header("ビジュアル")]
    public Sprite elementPhoto;       // 元素の写真/サンプル画像

    // 希土類判定
    public bool isRareEarth => atomicNumber == 21 || atomicNumber == 39 || category == "Lanthanoid";
}
