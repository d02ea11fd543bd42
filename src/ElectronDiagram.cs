/*
 * Draws a rotating shell diagram of an atom inside a UI rectangle and shows a tooltip for the
 * shell under the pointer. CreateDiagram clears the old drawing. Then, for each shell with
 * electrons, it builds a parent object holding an optional ring and evenly spaced electron dots,
 * and records its radius, electron count and ring CanvasGroup in lists. Update reads those lists
 * every frame: it first runs the hover check, which highlights one ring and moves the tooltip, and
 * then, unless a click has paused it, spins each shell parent at its own speed. Clear empties all
 * four lists together before every rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using TMPro; // TextMeshProを使用するため追加

public class ElectronDiagram : MonoBehaviour, IPointerClickHandler
{
    [Header("素材設定")]
    [SerializeField] private GameObject ringPrefab;
    [SerializeField] private GameObject electronPrefab;

    [SerializeField] private TextMeshProUGUI centerSymbolText; // 中央の記号
    /// <summary>
    /// Shell parents in creation order; a parent's index here also picks its rotation speed in
    /// Update.
    /// </summary>
    private List<GameObject> shellObjects = new List<GameObject>();

    [SerializeField] private Vector2 tooltipOffset = new Vector2(30f, 30f);
    [Header("マウス追従機能")]
    [SerializeField] private TextMeshProUGUI shellInfoText; // 殻情報を表示するテキスト

    private List<CanvasGroup> shellCanvasGroups = new List<CanvasGroup>();
    private List<float> shellRadii = new List<float>();
    private List<int> shellElectronCounts = new List<int>(); // 各殻の電子数を保持

    // 回転速度
    private float[] shellRotSpeeds = { 100f, 80f, 60f, 45f, 30f, 20f, 15f };
    private bool isRotating = true;

    private readonly string[] shellNames = { "K", "L", "M", "N", "O", "P", "Q" };

    // クリック時の判定メソッド
    public void OnPointerClick(PointerEventData eventData)
    {
        // Any click on the diagram pauses or resumes rotation; CreateDiagram always turns it back
        // on.
        isRotating = !isRotating;
    }

    public void Clear()
    {
        // 背景は残し、殻だけを消すように調整
        foreach (Transform child in transform)
        {
            // NucleusやNucleusBackground、Imageなどは消さない
            if (child.name == "Nucleus" || child.name == "NucleusBackground" || child.name == "Image" || (shellInfoText != null && child.gameObject == shellInfoText.gameObject)) continue;

            // Children named Nucleus, NucleusBackground or Image and the tooltip text survive.
            // Everything else, old shell parents included, is destroyed. Destroy only takes effect
            // at the end of the frame, so the lists are also cleared here to stop Update from
            // touching the old shells.
            Destroy(child.gameObject);
        }
        shellObjects.Clear();
        shellCanvasGroups.Clear();
        shellRadii.Clear();
        shellElectronCounts.Clear();
        if (shellInfoText != null) shellInfoText.gameObject.SetActive(false);
    }

    public void CreateDiagram(int[] electronsPerShell, string symbol)
    {
        Clear();
        isRotating = true;

        // 中央の文字を設定
        if (centerSymbolText != null) centerSymbolText.text = symbol;

        for (int s = 0; s < electronsPerShell.Length; s++)
        {
            int electronCount = electronsPerShell[s];
            // A shell with zero or fewer electrons adds no object and no list entry.
            if (electronCount <= 0) continue;

            GameObject shellMaster = new GameObject($"Shell_{s}");
            shellMaster.transform.SetParent(transform, false);
            shellObjects.Add(shellMaster);
            shellElectronCounts.Add(electronCount);

            // The radius grows 15 units per shell position: shell 0 gets 40, shell 2 gets 70, and
            // the ring is sized to twice that.
            float radius = 40f + (s * 15f);
            shellRadii.Add(radius);

            // 円周軌道（リング）の生成
            if (ringPrefab != null)
            {
                GameObject ring = Instantiate(ringPrefab, shellMaster.transform);
                ring.GetComponent<RectTransform>().sizeDelta = new Vector2(radius * 2, radius * 2);

                // CanvasGroupの制御用に追加（なければ）
                CanvasGroup cg = ring.GetComponent<CanvasGroup>();
                if (cg == null) cg = ring.AddComponent<CanvasGroup>();
                // This starting alpha lasts only until the next Update, where the hover check sets
                // every ring to 0.1 or 0.6.
                cg.alpha = 0.2f; // 初期状態
                shellCanvasGroups.Add(cg);
            }

            // 電子（ドット）の生成
            if (electronPrefab != null)
            {
                for (int e = 0; e < electronCount; e++)
                {
                    // Electrons sit evenly around the ring starting on the positive x axis; eight
                    // electrons land π/4 radians (45 degrees) apart. As children of the shell
                    // parent they turn with it.
                    float angle = e * (Mathf.PI * 2f / electronCount);
                    Vector3 pos = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * radius;

                    GameObject electron = Instantiate(electronPrefab, shellMaster.transform);
                    electron.GetComponent<RectTransform>().anchoredPosition = pos;
                }
            }
        }

        // 中央の文字を最前面へ移動（SiblingIndexを最後に）
        if (centerSymbolText != null)
        {
            // Moving the symbol text's parent to the end of its sibling list makes it draw above
            // the rings and dots added by this call.
            centerSymbolText.transform.parent.SetAsLastSibling();
        }
    }

    void Update()
    {
        HandleMouseOverAndFollow();

        // The hover check above still runs while rotation is paused.
        if (!isRotating) return;
        for (int i = 0; i < shellObjects.Count; i++)
        {
            if (shellObjects[i] != null)
            {
                // The negative z angle turns each shell clockwise at its degrees-per-second entry
                // times frame time, with outer shells slower.
                shellObjects[i].transform.Rotate(0, 0, -shellRotSpeeds[i] * Time.deltaTime);
            }
        }
    }

    private void HandleMouseOverAndFollow()
    {
        if (shellRadii.Count == 0 || shellInfoText == null) return;

        // Canvasのカメラ情報を取得 (Screen Space - Overlayの場合はnull)
        Canvas canvas = GetComponentInParent<Canvas>();
        // For a Screen Space Overlay canvas the conversion below needs a null camera; other render
        // modes use the canvas's world camera.
        Camera cam = null;
        if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            cam = canvas.worldCamera;
        }

        // ローカル座標系でのポインタ位置を取得
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            GetComponent<RectTransform>(), Input.mousePosition, cam, out localPoint);

        // The pointer's distance from the rectangle's pivot, in local units, is compared with each
        // shell radius.
        float distFromCenter = localPoint.magnitude;
        int hoveredIndex = -1;

        // どの殻の範囲内か判定（±15単位の範囲）
        for (int i = 0; i < shellRadii.Count; i++)
        {
            // Each hover band is 30 units wide while rings are only 15 apart, so bands overlap and
            // the first, inner match wins. At distance 52, shell 0 (band 25–55) is chosen over
            // shell 1 (band 40–70).
            if (distFromCenter > shellRadii[i] - 15f && distFromCenter < shellRadii[i] + 15f)
            {
                hoveredIndex = i;
                break;
            }
        }

        if (hoveredIndex != -1)
        {
            // テキストを表示
            shellInfoText.gameObject.SetActive(true);
            UpdateShellInfoText(hoveredIndex);

            // 最新のマウス位置に移動
            shellInfoText.rectTransform.anchoredPosition = localPoint + tooltipOffset;

            // 最前面に表示
            shellInfoText.transform.SetAsLastSibling();

            // 対象の殻を強調（他は薄く）
            for (int i = 0; i < shellCanvasGroups.Count; i++)
            {
                shellCanvasGroups[i].alpha = (i == hoveredIndex) ? 0.6f : 0.1f;
            }
        }
        else
        {
            // 範囲外ならテキストを非表示にし、リングを通常に戻す
            shellInfoText.gameObject.SetActive(false);
            for (int i = 0; i < shellCanvasGroups.Count; i++)
            {
                shellCanvasGroups[i].alpha = 0.1f;
            }
        }
    }

    private void UpdateShellInfoText(int index)
    {
        int n = index + 1;
        // The capacity is 2n² with n = index + 1. Index 2 gives n = 3 and 18, so the tooltip reads
        // M殻: 電子 count/18.
        int capacity = 2 * n * n;
        int count = shellElectronCounts[index];
        shellInfoText.text = $"{shellNames[index]}殻: 電子 {count}/{capacity}";
    }

}
