/*
 * Reads and writes a world map as binary in a fixed order: metadata, an Int32 count followed by
 * that many SMapData records, then terrain. Read must mirror Write's order.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public struct SWorldMapData
{
	public SMetaData metaData;
	public List<SMapData> mapData;
	public STerrain terrain;

	public void Read(BinaryReader br)
	{
		//meta data
		metaData.Read(br);

		//map data
		if(mapData == null) mapData = new List<SMapData>();
		else mapData.Clear();
		// If the count is zero, mapData is left as an empty list.
		int len = br.ReadInt32();
		for(int i = 0; i < len; i++)
		{
			SMapData smd = new SMapData();
			smd.Read(br);
			mapData.Add(smd);
		}

		//terrain
		terrain.Read(br);
	}

	public void Write(BinaryWriter bw)
	{
		//meta data
		metaData.Write(bw);

		//map data
		int len = this.mapData.Count;
		bw.Write(len);
		for(int i = 0; i < len; i++)
		{
			this.mapData[i].Write(bw);
		}

		//terrain
		terrain.Write(bw);
	}

	/// <summary>
	/// Parses the raw bytes of a TextAsset.
	/// </summary>
	public void Read(TextAsset ta)
	{
		Stream sm = new MemoryStream(ta.bytes);
		BinaryReader br = new BinaryReader(sm);
		this.Read(br);
	}

}
