// The level blocks of scene 0 (what the editor's scene held under GameLogic), read from the data
// file that ships with the game: src/Resources/levels.txt, whose format is described at its top.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Levels
{
	// design pixels per world unit (the 1920 px screen is 2 world units high)
	const float PixelsPerUnit = 960f;

	/// <summary>
	/// Creates a "Block N" child of parent with a LevelBlock for every block line, and under it a
	/// "Point N" child with a ClusterSpawnPoint for every point line that follows. A block's local
	/// units are design pixels; the path and the cluster positions are set in world coordinates.
	/// </summary>
	public static LevelBlock[] Build(Transform parent)
	{
		TextAsset data = Resources.Load("levels") as TextAsset;
		List<LevelBlock> blocks = new List<LevelBlock>();
		LevelBlock block = null;
		int points = 0;

		foreach (string raw in data.text.Split('\n'))
		{
			string line = raw;
			int comment = line.IndexOf('#');
			if (comment >= 0)
				line = line.Substring(0, comment);
			string[] t = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (t.Length == 0)
				continue;

			if (t[0] == "block")
			{
				GameObject go = new GameObject("Block " + t[1]);
				go.transform.parent = parent;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3(1f / PixelsPerUnit, 1f / PixelsPerUnit, 1f);

				block = go.AddComponent<LevelBlock>();
				block.levelMin = Int(t[1]);
				block.levelMax = Int(t[2]);
				block.speedOffset = Float(t[3]);
				block.rotationSpeed = Float(t[4]);
				List<Vector3> path = new List<Vector3>();
				for (int i = 6; i < t.Length; i++)
					path.Add(go.transform.TransformPoint(Pixels(t[i])));
				block.path = path.ToArray();

				blocks.Add(block);
				points = 0;
			}
			else if (t[0] == "point" && block != null)
			{
				GameObject go = new GameObject("Point " + (++points));
				go.transform.parent = block.transform;
				go.transform.localPosition = Pixels(t[4]);

				ClusterSpawnPoint point = go.AddComponent<ClusterSpawnPoint>();
				point.type = (ClusterSpawnPoint.ClusterType)Enum.Parse(typeof(ClusterSpawnPoint.ClusterType), t[1]);
				point.clusterSize = Int(t[2]);
				point.progressFrom = Float(t[3]);
				point.clusterPosition = go.transform.position;
				if (t.Length > 5)
					point.clusterPosition1 = block.transform.TransformPoint(Pixels(t[5]));
				if (t.Length > 6)
					point.clusterPosition2 = block.transform.TransformPoint(Pixels(t[6]));
			}
			else
			{
				throw new FormatException("levels.txt: " + raw.Trim());
			}
		}
		return blocks.ToArray();
	}

	// "x,y" in design pixels
	static Vector3 Pixels(string xy)
	{
		string[] v = xy.Split(',');
		return new Vector3(Float(v[0]), Float(v[1]), 0f);
	}

	static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }

	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
