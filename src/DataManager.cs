using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One row of the ball table, Resources/BallData.txt.
/// </summary>
public class BallData {
	public string Id;
	public string Name;
	public float Force;
	public float PowerHit;
}

public static class DataManager {
	private static Dictionary<string, BallData> ballDatas;

	/// <summary>
	/// The table is read on first use: a header line, then "Id,Name,Force,PowerHit" a ball.
	/// </summary>
	public static BallData GetBallDataById(string id) {
		if (ballDatas == null) {
			ballDatas = new Dictionary<string, BallData>();
			string[] lines = (Resources.Load("BallData") as TextAsset).text.Split('\n');
			for (int i = 1; i < lines.Length; i++) {
				string[] cells = lines[i].Trim().Split(',');
				if (cells.Length == 4) {
					ballDatas[cells[0]] = new BallData {
						Id = cells[0],
						Name = cells[1],
						Force = float.Parse(cells[2], CultureInfo.InvariantCulture),
						PowerHit = float.Parse(cells[3], CultureInfo.InvariantCulture)
					};
				}
			}
		}
		return ballDatas[id];
	}
}

public class DataCalManager : Singleton<DataCalManager> {
	public string GetName(int id) {
		return DataManager.GetBallDataById(id.ToString()).Name;
	}

	public float GetPowerHit(int id) {
		return DataManager.GetBallDataById(id.ToString()).PowerHit;
	}
}
