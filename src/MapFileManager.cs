/*
 * Writes a level to an XML file and reads it back: the funds, the available block IDs and every
 * cell of a city map with its position, type and facing. Both directions append .xml to the given
 * name and use the same element names, with the map's z size stored as SizeY. Import builds a
 * default map of the stored size and then places each stored block at the x and z it carries.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using System.Globalization;

public class MapFileManager {
	

    public static void exportXml(string name, CityMap cityMap, LevelProperties levelProps)
    {
        
        
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        settings.IndentChars = "  ";

        int sizeX = cityMap.map.Length;
        // The z size comes from the first column, so the map must have at least one column, and
        // every column is taken to match it.
        int sizeZ = cityMap.map[0].Length;

        using (XmlWriter writer = XmlWriter.Create(name + ".xml", settings))
        {
            writer.WriteStartDocument(false);
            writer.WriteStartElement("Level");


            writer.WriteElementString("Funds", "" +levelProps.funds);
            writer.WriteStartElement("AvailableBlocks");
            levelProps.SortBlockIDs();
            // importXml ignores BlockCount and counts the BlockID elements instead.
            writer.WriteElementString("BlockCount", "" + levelProps.availableBlockIDs.Count);
            foreach (int i in levelProps.availableBlockIDs)
            {
                writer.WriteElementString("BlockID", "" + i);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("CityMap");
            writer.WriteElementString("SizeX", "" + sizeX);
            writer.WriteElementString("SizeY", "" + sizeZ);

            // Order is x outer, z inner; import does not rely on it, since each block records its
            // own x and z.
            for (int x = 0; x < sizeX; x++)
            {
                for (int z = 0; z < sizeZ; z++)
                {
                    CityBlock block = cityMap.map[x][z];

                    writer.WriteStartElement("Block");
                    writer.WriteElementString("x", "" + block.x);
                    writer.WriteElementString("z", "" + block.z);
                    writer.WriteElementString("type", "" + block.type);
                    // Facing is written and read back in the invariant number format, so a map
                    // reads the same on a machine with another decimal separator.
                    writer.WriteElementString("facing", block.facing.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                }
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
    }

    
    public static void importXml(string name, out CityMap cityMap, out List<int> availableBlockIDs, out int funds)
    {

        XmlDocument doc = new XmlDocument();
        // With no resolver, the loader does not fetch external resources the file refers to.
        doc.XmlResolver = null;
            XmlNodeList nodes;
        using (FileStream fs = new FileStream(name + ".xml", FileMode.Open, FileAccess.Read))
        {
            
            doc.Load(fs);
            availableBlockIDs = new List<int>();
            // Funds is parsed, so a missing or non-numeric element throws, and returned.
            funds = int.Parse(doc.GetElementsByTagName("Funds")[0].InnerText);

            // Tag lookup covers the whole document, so every BlockID element in the file is added.
            nodes = doc.GetElementsByTagName("BlockID");

            for (int i = 0; i < nodes.Count; i ++)
            {
                int blockID = int.Parse(nodes[i].InnerText);
                availableBlockIDs.Add(blockID);
            }





            int sizeX = int.Parse(doc.GetElementsByTagName("SizeX")[0].InnerText);
            int sizeZ = int.Parse(doc.GetElementsByTagName("SizeY")[0].InnerText);
            
            nodes = doc.GetElementsByTagName("Block");
            // Cells with no stored Block keep the constructor's type 0 block; a stored x or z
            // outside the sizes throws on the assignment below, and a repeated position is
            // overwritten by the later block.
            cityMap = new CityMap(sizeX, sizeZ);

            for (int i = 0; i < nodes.Count; i++)
            {
                CityBlock block = readNextBlock(nodes[i]);
                if (block.type > 0)
                {
                    Debug.Log("Read block type " + block.type + " at x: " + block.x + " z: " + block.z);
                }

                cityMap.map[block.x][block.z] = block;
            }
        }
    }

    /// <summary>
    /// A missing type, x, z or facing child makes the indexer return null, and the InnerText access
    /// then throws.
    /// </summary>
    private static CityBlock readNextBlock(XmlNode blockNode)
    {
        CityBlock result = new CityBlock();
        result.type = int.Parse(blockNode["type"].InnerText);
        result.x = int.Parse(blockNode["x"].InnerText);
        result.z = int.Parse(blockNode["z"].InnerText);
        result.facing = float.Parse(blockNode["facing"].InnerText, CultureInfo.InvariantCulture);
        return result;
    }
}
