using System;
using EnhancedUI.EnhancedScroller;

namespace SoldeFen
{
    /// <summary>
    /// 공용 유틸리티
    /// </summary>
    public static class Utils
    {
        static readonly string[] METRIC_PREFIXES = { "", "K", "M", "G", "T", "P", "E", "Z", "Y" };

        /// <summary> 큰 수를 짧게 표시한다: 999 -> "999", 1234 -> "1.23K", 5600000 -> "5.6M". </summary>
        public static string ToMetricPrefixString(this double value)
        {
            if (double.IsInfinity(value) || double.IsNaN(value))
                return value.ToString();

            int i = 0;
            while (Math.Abs(value) >= 1000 && i < METRIC_PREFIXES.Length - 1)
            {
                value /= 1000;
                i++;
            }
            return value.ToString("0.##") + METRIC_PREFIXES[i];
        }

        public static string ToMetricPrefixString(this int value)
        {
            return ((double)value).ToMetricPrefixString();
        }

        /// <summary> 배열에서 임의의 원소 하나 </summary>
        public static int GetRandom(int[] array)
        {
            return array[UnityEngine.Random.Range(0, array.Length)];
        }

        /// <summary> 배열을 제자리에서 섞는다 (Fisher-Yates). </summary>
        public static void RandomizeBuiltinArray(int[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                int t = array[i];
                array[i] = array[j];
                array[j] = t;
            }
        }

        /// <summary> 스크롤 위치를 유지한 채 목록을 다시 읽는다. </summary>
        public static void Reload(EnhancedScroller scroller)
        {
            scroller.ReloadData(scroller.NormalizedScrollPosition);
        }
    }
}
