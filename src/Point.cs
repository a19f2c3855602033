/*
 * Holds one grid cell's corner position, its far corner at x+size and y+size, its index id and its
 * wave number.
 */
using UnityEngine;

public class Point
{
    public float x;
    public float y;
    public float xEnd;
    public float yEnd;
    public int number;
    public int id;

    public Point(float x, float y, float size,int id, int number = -1)
    {
        this.x = x;
        this.y = y;
        this.number = number;
        this.id = id;
        xEnd = x + size;
        yEnd = y + size;
    }

    

   

}
