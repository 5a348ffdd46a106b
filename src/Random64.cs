using System;

/// <summary>
/// Simple wrapper for .NET Random to allow for big numbers.
/// </summary>
public class Random64 
{
    private Random _random;
 
    public Random64(System.Random random)
    {
        _random = random;
    }
 
    /// <summary>
    /// Returns a random non-negative unsigned long integer.
    /// </summary>
    /// <returns>A 64-bit unsigned integer that is greater than or equal to 0 and less than ulong.MaxValue.</returns>
    public ulong Next()
    {
        return Next(ulong.MaxValue);
    }
 
    /// <summary>
    /// Returns a random non-negative unsigned long integer that is less than the specified maximum.
    /// </summary>
    /// <param name="maxValue">The exclusive upper bound of the random number to be generated. maxValue must be greater than or equal to 0.</param>
    /// <returns>A 64-bit unsigned integer that is less than maxValue.</returns>
    public ulong Next(ulong maxValue)
    {
        return Next(0, maxValue);
    }
 
    /// <summary>
    /// Returns a random non-negative unsigned long integer that is within a specified range.
    /// </summary>
    /// <param name="minValue">The inclusive lower bound of the random number returned.</param>
    /// <param name="maxValue">The exclusive upper bound of the random number returned. maxValue must be greater than or equal to minValue.</param>
    /// <returns>A 64-bit unsigned integer greater than or equal to minValue and less than maxValue.</returns>
    public ulong Next(ulong minValue, ulong maxValue)
    {
        // Reversed bounds throw an ArgumentException with no message. Equal bounds are accepted
        // and return minValue.
        if (maxValue < minValue)
        {
            throw new ArgumentException();
        }
 
        // NextDouble lies in [0, 1); it is scaled to the range and truncated. For min 10, max 20
        // and a draw of 0.57, the range scales to 5.7, which truncates to 5, giving 15.
        return (ulong)(_random.NextDouble() * (maxValue - minValue)) + minValue;
    }
}
