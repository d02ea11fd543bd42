/*
 * Turns pointer drags, scroll-wheel turns and two-finger pinches into rotate and zoom calls on one
 * OrbitalModelController. Every input is ignored while no controller is linked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OrbitalInputHandler : MonoBehaviour, IDragHandler, IScrollHandler
{
    [Header("Link")]
    [Tooltip("HierarchyにあるOrbitalStageをここにセットしてください")]
    [SerializeField] private OrbitalModelController targetController;

    [Header("Input Settings")]
    [SerializeField] private float mouseScrollSensitivity = 0.1f;
    [SerializeField] private float pinchSensitivity = 0.005f;

    // マウスドラッグ
    public void OnDrag(PointerEventData eventData)
    {
        if (targetController != null)
        {
            targetController.RotateModel(eventData.delta.x, eventData.delta.y);
        }
    }

    // マウスホイール (OSの倍率を考慮して scrollDelta を直接使用)
    public void OnScroll(PointerEventData eventData)
    {
        if (targetController != null)
        {
            // The wheel's vertical step is scaled by the sensitivity, so one notch of 1 passes 0.1
            // at the default.
            targetController.ZoomModel(eventData.scrollDelta.y * mouseScrollSensitivity);
        }
    }

    // スマホ ピンチ操作
    void Update()
    {
        if (targetController == null || Input.touchCount != 2) return;

        Touch t0 = Input.GetTouch(0);
        Touch t1 = Input.GetTouch(1);

        // Subtracting this frame's movement recovers where each finger was on the previous frame.
        Vector2 t0Prev = t0.position - t0.deltaPosition;
        Vector2 t1Prev = t1.position - t1.deltaPosition;

        float prevDist = (t0Prev - t1Prev).magnitude;
        float currDist = (t0.position - t1.position).magnitude;
        float diff = prevDist - currDist;

        // Spreading the fingers from 200 to 240 pixels apart gives diff −40 and passes 0.2 at the
        // default sensitivity. A change of 1 pixel or less is ignored.
        if (Mathf.Abs(diff) > 1f)
        {
            targetController.ZoomModel(-diff * pinchSensitivity);
        }
    }
}
