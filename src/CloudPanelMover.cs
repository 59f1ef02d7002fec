/*
 * Scrolls a UI panel rightwards at moveSpeed per second and moves it back to the left when it
 * passes the screen width.
 */
using UnityEngine;
using UnityEngine.UI;
public class CloudPanelMover : MonoBehaviour
{
    public float moveSpeed = 100f; // 移动速度
    public RectTransform cloudPanel; // 云朵面板的 RectTransform 组件

    private float panelWidth; // 面板的宽度

    void Start()
    {
        if (cloudPanel == null)
        {
            Debug.LogWarning("CloudPanel not assigned.");
            return;
        }

        // 获取面板的宽度
        panelWidth = cloudPanel.rect.width;
    }

    void Update()
    {
        if (cloudPanel == null)
            return;

        // 计算面板移动后的位置
        float nextPosX = cloudPanel.anchoredPosition.x + moveSpeed * Time.deltaTime;

        // 更新面板位置
        cloudPanel.anchoredPosition = new Vector2(nextPosX, cloudPanel.anchoredPosition.y);

        // 如果云朵面板移出右侧边界，则从左侧重新开始
        if (cloudPanel.anchoredPosition.x > Screen.width)
        {
            cloudPanel.anchoredPosition = new Vector2(-panelWidth, cloudPanel.anchoredPosition.y);
        }
    }
}
