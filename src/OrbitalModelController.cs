using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on OrbitalStage: shows one orbital model at a time, and turns and scales the stage.
/// </summary>
public class OrbitalModelController : MonoBehaviour
{
    [Header("モデル")]
    [Tooltip("名前はOrbitalManagerの表と同じ（1s, 2px, 3dz2 など）")]
    [SerializeField] private List<GameObject> orbitalModels = new List<GameObject>();

    [Header("操作設定")]
    [SerializeField] private float rotationSpeed = 0.5f;
    [SerializeField] private float minScale = 0.5f;
    [SerializeField] private float maxScale = 3f;

    public void ShowOrbital(string orbitalName)
    {
        foreach (var model in orbitalModels)
        {
            model.SetActive(model.name == orbitalName);
        }
    }

    // The front follows the drag: dx turns around the vertical axis, dy around the horizontal one.
    public void RotateModel(float dx, float dy)
    {
        transform.Rotate(dy * rotationSpeed, -dx * rotationSpeed, 0f);
    }

    public void ZoomModel(float amount)
    {
        float scale = Mathf.Clamp(transform.localScale.x + amount, minScale, maxScale);
        transform.localScale = Vector3.one * scale;
    }

    // 新しい元素は等倍から
    public void ResetScaleState() => transform.localScale = Vector3.one;
}
