/*
 * An integer grid cell with value equality. Constructors take two ints, another cell or a rounded
 * Vector2, and arithmetic returns new cells. Equals and GetHashCode agree, so cells match by x and
 * y.
 */
using System;
using UnityEngine;

/// <summary>
/// A grid cell (x, y). Compared by value; every operation returns a new instance.
/// </summary>
[Serializable]
public class Coordinates
{
    public int x;
    public int y;

    /// <summary>
    /// A new (0, 0) each time, so no caller can change a shared one.
    /// </summary>
    public static Coordinates zero
    {
        get { return new Coordinates(0, 0); }
    }

    public Coordinates(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public Coordinates(Coordinates other) : this(other.x, other.y)
    {
    }

    /// <summary>
    /// Math.Round sends halves to the even integer: (0.5, 1.5) becomes (0, 2) and (2.5, -0.5)
    /// becomes (2, 0).
    /// </summary>
    public Coordinates(Vector2 v) : this((int)Math.Round(v.x), (int)Math.Round(v.y))
    {
    }

    public Coordinates add(Coordinates other)
    {
        return new Coordinates(x + other.x, y + other.y);
    }

    public Coordinates add(Vector2 v)
    {
        return add(new Coordinates(v));
    }

    public Coordinates multiplyBy(int factor)
    {
        return new Coordinates(x * factor, y * factor);
    }

    /// <summary>
    /// Straight-line distance: from (0, 0) to (3, 4) it is 5.
    /// </summary>
    public float distance(Coordinates other)
    {
        float dx = x - other.x;
        float dy = y - other.y;
        return (float)Math.Sqrt(dx * dx + dy * dy);
    }

    public Vector2 toVector2()
    {
        return new Vector2(x, y);
    }

    /// <summary>
    /// Matches by value through Equals, not by reference.
    /// </summary>
    public static bool existsInArray(Coordinates[] array, Coordinates c)
    {
        foreach (Coordinates item in array)
        {
            if (c.Equals(item))
            {
                return true;
            }
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        Coordinates other = obj as Coordinates;
        return other != null && other.x == x && other.y == y;
    }

    public override int GetHashCode()
    {
        // Equal cells always hash alike, as Equals requires; (1, 2) hashes to 399.
        return x * 397 + y;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
