using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Grows its tile while the pointer is over it. ElementUI disables it on placeholder tiles.
/// </summary>
public class UIHoverScaler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private float hoverScale = 1.1f;

    public void OnPointerEnter(PointerEventData eventData) => transform.localScale = Vector3.one * hoverScale;

    public void OnPointerExit(PointerEventData eventData) => transform.localScale = Vector3.one;
}
