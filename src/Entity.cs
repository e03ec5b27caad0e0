/*
 * Grid helpers for anything placed at cell c. They list the cells between c and a target, find the
 * farthest open cell in a direction and gather cells within a radius or along straight lines.
 * Bounds and open-cell tests go through GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Entity : MonoBehaviour
{
    public int width = 1;
    public int height = 1;
    public Coordinates c;
    public Coordinates[] directions = {
        new Coordinates(0, -1), // down
        new Coordinates(0, 1), // up
        new Coordinates(1, 0), // right
        new Coordinates(-1, 0), // left
    };

    /// <summary>
    /// Walks from c toward destination along the axis where dir is nonzero, including c's position
    /// and stopping before the destination; the other coordinate comes from destination. From (2,5)
    /// to (5,5) with dir (1,0) it gives (2,5), (3,5) and (4,5). For the loop to stop, dir must be a
    /// unit step toward the destination.
    /// </summary>
    public Coordinates[] getBetweenCoords(Coordinates destination, Coordinates dir)
    {
        List<Coordinates> coords = new List<Coordinates>();
        if (dir.y == 0) {
            for (int i = c.x; i != destination.x; i += dir.x) {
                coords.Add(new Coordinates(i, destination.y));
            }
        }
        else {
            for (int i = c.y; i != destination.y; i += dir.y) {
                coords.Add(new Coordinates(destination.x, i));
            }
        }
        return coords.ToArray();
    }

    public Coordinates getOpenSpaceInDirection(Coordinates dir, int radius)
    {
        if (dir.y == 0) {
            // Starts at the farthest cell and steps back toward c, so the open cell farthest away
            // wins. With c at (3,3), dir (1,0) and radius 3, it checks x 6, 5 and 4.
            for (int i = c.x + dir.x * radius; i != c.x; i -= dir.x) {
                Coordinates c1 = new Coordinates(i, c.y);
                if (GameManager.isOpenSpot(c1)) {
                    Debug.Log(c1.ToString());
                    return c1;
                }
            }
        }
        else {
            for (int i = c.y + dir.y * radius; i != c.y; i -= dir.y) {
                Coordinates c1 = new Coordinates(c.x, i);
                if (GameManager.isOpenSpot(c1)) {
                    Debug.Log(c1.ToString());
                    return c1;
                }
            }
        }
        // Coordinates.zero means that no open cell was found, which is also the result for radius
        // 0.
        return Coordinates.zero;
    }


    /// <summary>
    /// Every cell within radius by c.distance, excluding the entity's own cell, kept only inside the
    /// grid.
    /// </summary>
    public List<Coordinates> getRadiusCoords(int radius = 1)
    {
        List<Coordinates> list = new List<Coordinates>();
        for (int i = -(radius) + c.x; i <= radius + c.x; i++) {
            for (int k = -(radius) + c.y; k <= radius + c.y; k++) {
                Coordinates newCoord = new Coordinates(i, k);
                if (i != c.x || k != c.y) { //not same point as Actor
                    if (c.distance(newCoord) <= radius && GameManager.isInBounds(newCoord)) {
                        list.Add(newCoord);
                    }
                }
            }
        }
        return list;
    }

    public List<Coordinates> getAdjacentCoords(int radius = 1)
    {
        List<Coordinates> list = new List<Coordinates>();
        // Covers straight lines only: for each step k up to radius it adds the four cells k away,
        // in the order of directions, so radius 2 gives up to 8 cells.
        for (int k = 0; k <= radius; k++) {
            if (k > 0) {
                foreach (Coordinates dirC in directions) {
                    Coordinates newC = c.add(dirC.multiplyBy(k));
                    if (GameManager.isInBounds(newC)) {
                        list.Add(newC);
                    }
                }
            }
        }
        return list;
    }

    protected virtual void Start() {

    }

    // Update is called once per frame
    private void Update()
    {

    }
}
