/*
 * Builds a jagged grid of city blocks, sizeX columns of sizeZ cells, each starting as type 0 at
 * its own indexes with facing 0.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("CityMap")]
public class CityMap
{
    [XmlArray("BlockList"), XmlArrayItem("Block")]
    public CityBlock[][] map;

    public CityMap(int sizeX, int sizeZ)
    {
        map = new CityBlock[sizeX][];
        for (int i = 0; i < sizeX; i++)
        {
            map[i] = new CityBlock[sizeZ];

            for (int j = 0; j < sizeZ; j++)
            {
                map[i][j] = new CityBlock(0, i, j, 0);
            }
        }
    }
}
