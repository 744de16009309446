/*
 * One grid cell of a city map: integer x and z coordinates, a type number and a facing value.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class CityBlock
{
    public int x;
    public int z;
    public int type;
    public float facing;

    public CityBlock() { }
    public CityBlock(int type, int x, int z, float facing = 0f)
    {
        this.type = type;
        setPosition(x, z);
        this.facing = facing;
    }

    public void setPosition(int X, int Z)
    {
        x = X;
        z = Z;
    }

    public void setPosition(Vector2 pos)
    {
        // Casting truncates toward zero, so (2.7, -1.5) becomes x 2, z -1.
        x = (int)pos.x;
        z = (int)pos.y;
    }

    public Vector3 getPosition()
    {
        return new Vector3(x, z);
    }
}
