/*
 * Adds an in-place array Shuffle that walks from the end, swapping each position with a random
 * index at or below it, so every order is equally likely.
 */
using System;

public static class MSSystemExtenstions
{
    private static System.Random rng = new System.Random();

    public static void Shuffle<T>(this T[] array)
    {
        rng = new System.Random();
        int n = array.Length;
        while (n > 1)
        {
            int k = rng.Next(n);
            n--;
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;
        }
    }
}
