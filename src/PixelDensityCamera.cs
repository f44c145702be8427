/*
 * Sets the orthographic camera size so one world unit covers a whole number of screen pixels. It
 * uses the listed pixels-per-unit value closest to what targetSize would give.
 */
using System.Linq;
using UnityEngine;
// 在编辑器模式下生效
[ExecuteInEditMode]
public class PixelDensityCamera : MonoBehaviour
{

    private int[] ppusList = new int[] { 16, 20, 25, 32, 40, 50, 64, 80, 100 };

    /// <summary>
    /// 指定摄像机尺寸，根据目标尺寸和屏幕密度算出正交摄像机尺寸
    /// 使像素点满足整数倍
    /// </summary>
    public float targetSize = 8;


    void Start()
    {
        ChangeOrthographicSize();
    }

    // 距离屏幕的像素密度比较近的像素密度
    private float ProxmitPPU(float cameraSize)
    {
        // 计算最合适的PPU
        float temp = 60;

        // 先计算一个PPU
        temp = Screen.height / (cameraSize * 2f);

        // 阶级排列这些PPU
        // 这些ppu和temp相差很接近的那个
        temp = ppusList.OrderByDescending(x => Mathf.Abs(x - temp)).Last();

        // Sorting by descending distance and taking the last element keeps the closest value. On a
        // tie, such as 22.5 between 20 and 25, the later entry, 25, wins.
        return temp;
    }

    void ChangeOrthographicSize()
    {
        // 最适合的pixelpery unit大小
        float ppu = ProxmitPPU(targetSize);
        // Example: a 1080-pixel screen with targetSize 8 gives 67.5. The closest listed value is
        // 64, so the size becomes 1080/64/2 = 8.4375.
        GetComponent<Camera>().orthographicSize = Screen.height / ppu / 2f;
    }

}
