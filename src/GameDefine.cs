public enum EularEvaluation {
	Perfect,
	Normal
}

public delegate void Void_EularDetection_Delegate(EularEvaluation evaluation);

public delegate void Void_None_Delegate();

public delegate void Void_Int_Delegate(int value);

public static class GameDefine {
	public enum MISSIONTYPE {
		PERFECT_TIMES,
		LEVEL_UP_TIMES
	}

	/// <summary>
	/// The ball level at which each arrow unlocks; arrow i is the prefab Prefabs/Arrow/Arrow{i}.
	/// </summary>
	public static readonly int[] ArrowUnlocks = new int[] { 1, 5, 10, 20, 30, 45 };
}
