/*
 * Builds colours from 0–255 channel values. It also blends along an array of colours treated as
 * evenly spaced stops between 0 and 1.
 */
using UnityEngine;



public static class myColor
{
    const float multiple = 1f / 255f; //이걸 곱해줘야 255 -> 1; 이렇게 표기가 됨.

    public static Color GetColor(int r, int g, int b, int a = 255)
    {
        return new Color(r * multiple, g * multiple, b * multiple, a * multiple);
    }


    public static Color LerpArray(float t, params Color[] colorArr)
    {
        // Lerp를 하려면

        // 시작 = arr[몫] / 끝 = arr[몫 + 1] / 얼마만큼 =  0~1 사이 수치 

        int max = colorArr.Length;
        t = Mathf.Clamp01(t); //0~1사이로 만듬.

        Color lerpColor = Color.white;
        if (max >= 2)
        {
            // Each neighbouring pair covers an equal slice. With 8 colours the slice is 1/7, so t
            // = 0.5 gives q = 3 and a ratio of 0.5 between colours 3 and 4.
            float gradient = 1 / (float)(max - 1);
            float remain = t % gradient;
            float lerpRatio = remain / gradient;
            int q = 0;
            if (t > 0 && t < 1)
            {
                q = (int)(t / gradient); //몫 0~ 1에서 거치니 0보다 크고 1보다 작을때만 저번 색상 거치기.
            }
            else if (t >= 1)
            {
                lerpColor = colorArr[max - 1];
                return lerpColor;
            }
            else if (t <= 0)
            {
                lerpColor = colorArr[0];
                return lerpColor;
            }

            // This check keeps q + 1 inside the array if q lands on the last index. In that case
            // white is returned.
            if (q + 1 < max && q >= 0)
            {
                lerpColor = Color.Lerp(colorArr[q], colorArr[q + 1], lerpRatio);
            }
            return lerpColor;

        }
        else
        {
            Debug.Log("카나라즈!! 2개 이상의 컬러배열");
            return Color.white;
        }

    }





}
