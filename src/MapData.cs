/*
 * Parses a TextAsset's bytes into SWorldMapData by handing an in-memory BinaryReader to its Read
 * method.
 */
using System.IO;
using UnityEngine;

public class MapData
{
    public SWorldMapData ReadData(TextAsset ta)
    {
        Stream st = new MemoryStream(ta.bytes);
        BinaryReader rdr = new BinaryReader(st);
        SWorldMapData info = new SWorldMapData();
        info.Read(rdr);
        return info;
    }
}
