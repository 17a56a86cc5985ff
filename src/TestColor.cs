/*
 * Blends two colors channel by channel and stores the result in dst. Start and the public
 * ChangleColor both write the average of c1 and c2 into dst. The other private methods hold
 * alternative blends: multiply, screen, wrap-around add, and alpha compositing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TestColor : MonoBehaviour
{
    /// <summary>
    /// 目標カラー
    /// </summary>
    public Color dst;

    /// <summary>
    /// 合成色１，２
    /// </summary>
    public Color c1, c2;

    // Start is called before the first frame update
    void Start()
    {
        dst = ColorMixing(c1, c2);
    }

    // Update is called once per frame
    void Update()
    {
    }

    Color ColorMixing6(Color c1, Color c2)
    {
        return c1 * c2;
    }

    public void ChangleColor()
    {
        dst = ColorMixing(c1, c2);
    }

    Color ColorMixing(Color c1, Color c2)
    {
        float r1, g1, b1;

        // Midpoint of the two channels, for example 0.2 and 0.6 give 0.2 + 0.4 * 0.5 = 0.4; alpha
        // is left at Color's default of 1.
        r1 = c1.r - (c1.r - c2.r) * 0.5f;
        g1 = c1.g - (c1.g - c2.g) * 0.5f;
        b1 = c1.b - (c1.b - c2.b) * 0.5f;

        return new Color(r1, g1, b1);
    }

    // 乗算
    Color ColorMixing4(Color c1, Color c2)
    {
        float r1, g1, b1;

        r1 = c1.r * c2.r;
        g1 = c1.g * c2.g;
        b1 = c1.b * c2.b;

        return new Color(r1, g1, b1);
    }

    // スクリーン加算
    Color ColorMixing5(Color c1, Color c2)
    {
        float r1, g1, b1;

        // For inputs in 0..1 the result is never darker than either input, for example 0.5 and 0.5
        // give 0.75.
        r1 = 1 - (1 - c1.r) * (1 - c2.r);
        g1 = 1 - (1 - c1.g) * (1 - c2.g);
        b1 = 1 - (1 - c1.b) * (1 - c2.b);

        return new Color(r1, g1, b1);
    }

    // スクリーン合成　スクリーン色（明るく）
    Color ColorMixing3(Color c1, Color c2)
    {
        int r1, g1, b1;

        // Shifting by 8 divides by 256 rather than 255, so two black inputs give 255 - (65025 >>
        // 8) = 255 - 254 = 1, not 0.
        r1 = 256 - 1 - ((256 - 1 - (int)(c1.r * 255)) * (256 - 1 - (int)(c2.r * 255)) >> 8);
        g1 = 256 - 1 - ((256 - 1 - (int)(c1.g * 255)) * (256 - 1 - (int)(c2.g * 255)) >> 8);
        b1 = 256 - 1 - ((256 - 1 - (int)(c1.b * 255)) * (256 - 1 - (int)(c2.b * 255)) >> 8);

        return new Color(r1 / 255f, g1 / 255f, b1 / 255f);
    }

    // 加算合成
    Color ColorMixing2(Color c1, Color c2)
    {
        float r1, g1, b1;

        r1 = c1.r + c2.r;
        g1 = c1.g + c2.g;
        b1 = c1.b + c2.b;
        // Sums above 1 wrap down rather than clamp, so 0.7 + 0.6 becomes 0.3.
        if (r1 > 1)
        {
            r1 = r1 - 1;
        }
        if (g1 > 1)
        {
            g1 = g1 - 1;
        }
        if (b1 > 1)
        {
            b1 = b1 - 1;
        }

        return new Color(r1, g1, b1);
    }


    private float crCalculateBlend(float a1, float a2, float c1, float c2)
    {
        // Composites cor2 over cor1, then divides by the combined alpha; when both alphas are 0
        // the divisor is 0.
        return (c1 * a1 * (1 - a2) + c2 * a2) / (a1 + a2 - a1 * a2);
    }

    private Color crColorBlend(Color cor1, Color cor2)
    {
        float a1 = cor1.a;
        float a2 = cor2.a;
        // Combined coverage, for example 0.5 and 0.5 give 0.75.
        float a3 = (a1 + a2 - a1 * a2);

        float r3 = crCalculateBlend(a1, a2, cor1.r, cor2.r);

        float g3 = crCalculateBlend(a1, a2, cor1.g, cor2.g);

        float b3 = crCalculateBlend(a1, a2, cor1.b, cor2.b);

        return new Color(r3, g3, b3, a3);
    }
}
