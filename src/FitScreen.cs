/*
 * Once, at start, widens the Cinemachine camera's orthographic view so that at least 7.5 world
 * units fit across the screen.
 */
using Cinemachine;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FitScreen : MonoBehaviour
{
    public CinemachineVirtualCamera camera;
    protected void Start()
    {
        FitScreen2D();
    }
    /// <summary>
    /// 强制屏幕适配（2D）
    /// </summary>
    private void FitScreen2D()
    {
        //orthographicSize：如果销毁是该摄影机使用其正交模式,则相机的半垂直大小; 如果相机的摄影机模式是透视模式，设置该属性没效果
        float orthographicSize = camera.m_Lens.OrthographicSize;
        float aspect = Screen.width * 1f / Screen.height;
        float width = orthographicSize  * 2 *aspect;    
        // Example: size 5 on a 9:16 screen gives aspect 0.5625 and width 5.625, which is below
        // 7.5, so the size becomes 7.5 / 1.125 ≈ 6.67. Views that are already wide enough are left
        // alone.
        if (width < 7.5f)
        {
            orthographicSize = 7.5f / (2*aspect);
            camera.m_Lens.OrthographicSize = orthographicSize;
        }
    }

    
}
