/*
 * Float interval in which GetValue maps 0 to min and 1 to max linearly. For 2 to 6, a value of
 * 0.25 gives 3. Values outside 0 to 1 extend past the ends.
 */
using UnityEngine;

// フロート値の範囲を表すクラス
public class Range 
{
    public float min;
    public float max;

    public Range(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public float magnitude
    {
        get
        {
            return max - min;
        }
    }

    // 範囲内の値を取得する 0（最小値が入る）から 1（最大値が入る）まで
    public float GetValue(float percentage)
    {
        return magnitude * percentage + min;
    }
}
