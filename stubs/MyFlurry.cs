using UnityEngine;

// Stand-in for the game's analytics service: each event is written to the log.
public static class MyFlurry {
	public static void swing_angle(int angle) {
		Debug.Log("Flurry swing_angle " + angle);
	}

	public static void ArrowSelect(int index) {
		Debug.Log("Flurry ArrowSelect " + index);
	}
}
