/*
 * Thin wrappers over System.Random for integer and float values and ranges.
 */
using UnityEngine;
using System;

namespace Jalvanor.Thylacine.Commons.Util {
public static class RandomExtensions
{
    public static int NextRange(this System.Random rand, int min, int max)
    {
        return rand.Next(min, max);
    }

    public static float NextRange(this System.Random rand, float min, float max)
    {
        // Scales NextDouble from [0,1) onto [min,max); for example, min 2, max 6 and a draw of
        // 0.25 give 3.
        return (float)(rand.NextDouble() * (max - min) + min);
    }

    public static float NextFloat(this System.Random rand)
    {
        return (float)rand.NextDouble();
    }

    public static int NextInt(this System.Random rand)
    {
        return rand.Next();
    }
}
}
