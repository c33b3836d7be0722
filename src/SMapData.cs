/*
 * Structs that move map data to and from a binary stream, with each Read consuming fields in
 * exactly the order its Write emits them. STerrain builds on two of the others: it writes three
 * count-prefixed lists (strings, SIsland records, SReff records) and reads them back in that same
 * order. A change to field order or type in any Write has to be matched in its Read.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// One record is 5 bytes on the stream: the byte first, then the Int32, which BinaryWriter stores
/// little-endian.
/// </summary>
public struct SMapData
{
    public byte landType;
    public int key;

    public void Read(System.IO.BinaryReader br)
    {
        landType = br.ReadByte();
        key = br.ReadInt32();
    }

    public void Write(System.IO.BinaryWriter bw)
    {
        bw.Write(landType);
        bw.Write(key);
    }
}

/// <summary>
/// One record is 13 bytes: a byte followed by three Int32 values.
/// </summary>
public struct SIsland
{
    public byte i;
    public int x;
    public int y;
    public int s;

    public void Read(System.IO.BinaryReader br)
    {
        i = br.ReadByte();
        x = br.ReadInt32();
        y = br.ReadInt32();
        s = br.ReadInt32();
    }

    public void Write(System.IO.BinaryWriter bw)
    {
        bw.Write(i);
        bw.Write(x);
        bw.Write(y);
        bw.Write(s);
    }
}

/// <summary>
/// One record is 37 bytes: a byte followed by nine Int32 values, in the order x, y, z, rx, ry, rz,
/// sx, sy, sz.
/// </summary>
public struct SReff
{
    public byte i;
    public int x;
    public int y;
    public int z;
    public int rx;
    public int ry;
    public int rz;
    public int sx;
    public int sy;
    public int sz;

    public void Read(System.IO.BinaryReader br)
    {
        i = br.ReadByte();
        x = br.ReadInt32();
        y = br.ReadInt32();
        z = br.ReadInt32();
        rx = br.ReadInt32();
        ry = br.ReadInt32();
        rz = br.ReadInt32();
        sx = br.ReadInt32();
        sy = br.ReadInt32();
        sz = br.ReadInt32();
    }

    public void Write(System.IO.BinaryWriter bw)
    {
        bw.Write(i);
        bw.Write(x);
        bw.Write(y);
        bw.Write(z);
        bw.Write(rx);
        bw.Write(ry);
        bw.Write(rz);
        bw.Write(sx);
        bw.Write(sy);
        bw.Write(sz);
    }
}

public struct SMetaData
{
    public int v;
    public string scene;
    public int mapType;
    public int w;
    public int h;

    public void Read(System.IO.BinaryReader br)
    {
        v = br.ReadInt32();
        // ReadString expects the length-prefixed form written by BinaryWriter.Write(string), so a
        // null scene makes Write throw rather than round-trip.
        scene = br.ReadString();
        mapType = br.ReadInt32();
        w = br.ReadInt32();
        h = br.ReadInt32();
    }

    public void Write(System.IO.BinaryWriter bw)
    {
        bw.Write(v);
        bw.Write(scene);
        bw.Write(mapType);
        bw.Write(w);
        bw.Write(h);
    }
}

public struct STerrain
{
    public List<string> pref;
    public List<SIsland> island;
    public List<SReff> reff;

    public void Read(System.IO.BinaryReader br)
    {
        // Existing lists are cleared rather than replaced, so any other holder of the same list
        // sees the freshly read contents.
        if (pref == null) pref = new List<string>();
        else pref.Clear();
        // A zero or negative count skips the loop and leaves the list empty.
        var c = br.ReadInt32();
        for (int i = 0; i < c; i++)
        {
            pref.Add(br.ReadString());
        }
        if (island == null) island = new List<SIsland>();
        else island.Clear();
        c = br.ReadInt32();
        for (int i = 0; i < c; i++)
        {
            SIsland ist = new SIsland();
            ist.Read(br);
            // The struct is added only after Read has filled it, because Add stores a copy.
            island.Add(ist);
        }


        if (reff == null) reff = new List<SReff>();
        else reff.Clear();
        c = br.ReadInt32();
        for (int i = 0; i < c; i++)
        {
            SReff ist = new SReff();
            ist.Read(br);
            reff.Add(ist);
        }
    }

    /// <summary>
    /// All three lists must be non-null, so a default STerrain has to be read or filled before it
    /// is written.
    /// </summary>
    public void Write(System.IO.BinaryWriter bw)
    {

        var c = pref.Count;

        bw.Write(c);
        for (int i = 0; i < c; i++)
        {
            bw.Write(pref[i]);
        }
        c = island.Count;
        bw.Write(c);
        for (int i = 0; i < c; i++)
        {
            island[i].Write(bw);
        }
        c = reff.Count;
        bw.Write(c);
        for (int i = 0; i < c; i++)
        {
            reff[i].Write(bw);
        }
    }
}
