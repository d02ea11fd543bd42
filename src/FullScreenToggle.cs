/*
 * Flips Screen.fullScreen each time its bound button calls it.
 */
using UnityEngine;

public class FullScreenToggle : MonoBehaviour
{
    // ボタンに登録する関数
    public void ToggleFullScreen()
    {
        // 現在のフルスクリーン状態を反転させる
        Screen.fullScreen = !Screen.fullScreen;
    }
}
