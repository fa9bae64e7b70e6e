/*
 * Drives the loaded scene frame by frame through Player.Step and Game.Wait, moves the ball by
 * hand, and checks where the road segments Road_0 to Road_9, the border, the clouds, the sky
 * offsets, the floor bounce and the best-distance flag end up. Each test starts from Game.Load,
 * which clears PlayerPrefs and sets only the keys it is given, so Quality and MaxDistance decide
 * which objects the scene contains. Private road state is reached through reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The endless road, the scenery and the best flag.</summary>
public class RoadTests {
	/// <summary>
	/// Distance a recycled segment's z moves: positions are checked as the segment's start from
	/// Scene.RoadStart plus whole multiples of this.
	/// </summary>
	private const float TURN = 2444.5f;

	/// <summary>
	/// Throws if the segment does not exist, since GameObject.Find then gives null.
	/// </summary>
	private static float RoadZ(int i) {
		return GameObject.Find("Road_" + i).transform.localPosition.z;
	}

	/// <summary>
	/// Sets position and rigidbody velocity directly, with no launch, so a test can put the ball
	/// anywhere.
	/// </summary>
	private static Ball PlaceBall(float x, float y, float z, Vector3 velocity) {
		Ball ball = Game.Find<Ball>("Ball");
		ball.transform.position = new Vector3(x, y, z);
		ball.ballRigid.velocity = velocity;
		return ball;
	}

	[Fact]
	public void LaunchedBallAlwaysHasRoadAroundIt() {
		Game.Load();
		Program.Run("tap");
		// Twenty one-second waits; after each, every segment must lie between 800 behind the ball
		// and one TURN ahead of it.
		for (int second = 0; second < 20; second++) {
			Game.Wait(1);
			float z = Game.Find<Ball>("Ball").transform.position.z;
			for (int i = 0; i < 10; i++) {
				Assert.InRange(RoadZ(i), z - 800f, z + TURN);
			}
		}
		Assert.True(Game.Find<Ball>("Ball").transform.position.z > 1000f);
	}

	[Fact]
	public void FarAheadEverySegmentJumpsWholeTurnsThenBackwardRecyclesTheSegmentAhead() {
		Game.Load();
		PlaceBall(0, 0, 600f + 2 * TURN, Vector3.zero);
		Game.Find<RoadManager>("Road").UpdateFixedRoad();
		Assert.Equal(Scene.RoadStart(1) + 2 * TURN, RoadZ(1), 2);
		Assert.Equal(Scene.RoadStart(9) + 2 * TURN, RoadZ(9), 2);
		// With the ball 600 past two whole turns, segments 1 to 9 are shifted two turns and
		// segment 0 three.
		Assert.Equal(Scene.RoadStart(0) + 3 * TURN, RoadZ(0), 2);

		PlaceBall(0, 0, 300f + 2 * TURN, Vector3.zero);
		// Moving the ball back to 300 past two turns brings segment 0 back one turn, level with
		// segment 1.
		Player.Step();
		Assert.Equal(Scene.RoadStart(0) + 2 * TURN, RoadZ(0), 2);
		Assert.Equal(Scene.RoadStart(1) + 2 * TURN, RoadZ(1), 2);

		Game.Find<RoadManager>("Road").ResetRoad();
		for (int i = 0; i < 10; i++) {
			Assert.Equal(Scene.RoadStart(i), RoadZ(i), 2);
		}
	}

	[Fact]
	public void AboveTheHeightLimitTheRoadGoesOnceToThePredictedLanding() {
		Game.Load();
		Ball ball = PlaceBall(0, 3500f, 1000f, new Vector3(0, 200f, 400f));
		// Read before the first step, from the ball's state as placed.
		float landing = Game.Find<RoadManager>("Road").GetTargetZPos();
		Player.Step();
		float first = float.MaxValue, last = float.MinValue;
		for (int i = 0; i < 10; i++) {
			first = System.Math.Min(first, RoadZ(i));
			last = System.Math.Max(last, RoadZ(i));
		}
		// The road must cover the landing, from the nearest segment start to 260 past the farthest
		// one.
		Assert.InRange(landing, first, last + 260f);
		// Loops until the speed is exactly zero; the ball must then rest at the predicted z to one
		// decimal place.
		while (ball.ballRigid.velocity.magnitude > 0) {
			Player.Step();
		}
		Assert.Equal(landing, ball.transform.position.z, 1);
	}

	[Fact]
	public void LowQualityKeepsThreeSegmentsOnAShortTurnAndNoFlag() {
		// Quality 0 builds fewer segments, so Road_3 is absent, and no flag is made even with a
		// saved best of 800.
		Game.Load("Quality", "0", "MaxDistance", "800");
		Assert.Null(GameObject.Find("Road_3"));
		Assert.Null(GameObject.Find("BestFlag"));
		PlaceBall(0, 0, 550f, Vector3.zero);
		Player.Step();
		Assert.Equal(751.82f, RoadZ(0), 2);
	}

	[Fact]
	public void CloudsBehindGoAheadAndDriftBordersRecentreAndTheSkyScrolls() {
		Game.Load();
		// The ball is 600 to the side; the border takes its z but keeps x at 0.
		PlaceBall(600f, 0, 3000f, Vector3.zero);
		Player.Step();
		Transform border = GameObject.Find("Border").transform;
		Assert.Equal(new Vector3(0, 0, 3000f).ToString(), border.localPosition.ToString());
		Transform cloud = GameObject.Find("cloud").transform;
		for (int i = 0; i < cloud.childCount; i++) {
			Assert.True(cloud.GetChild(i).localPosition.z > 2800f);
		}
		Transform farthest = cloud.GetChild(0);
		for (int i = 1; i < cloud.childCount; i++) {
			if (cloud.GetChild(i).localPosition.z > farthest.localPosition.z) {
				farthest = cloud.GetChild(i);
			}
		}
		float x = farthest.position.x;
		// Moving the ball 200 sideways in one step shifts the farthest cloud by 0.2, a thousandth
		// of the move, while a z move of 50 leaves the border at 3000.
		PlaceBall(400f, 0, 3050f, Vector3.zero);
		Player.Step();
		Assert.Equal(x - 0.2f, farthest.position.x, 3);
		Assert.Equal(3000f, border.localPosition.z);

		RoadManager road = Game.Find<RoadManager>("Road");
		FieldInfo curValue = typeof(RoadManager).GetField("curValue", BindingFlags.NonPublic | BindingFlags.Instance);
		// Set just below 1 through reflection; after the next step the back offset must read
		// between 0 and 0.001, so it does not pass 1.
		curValue.SetValue(road, new Vector2(0.99999f, 0));
		Player.Step();
		Assert.InRange(RenderSettings.skybox.GetTextureOffset("_BackTex").x, 0f, 0.001f);
		Player.Step();
		Assert.True(RenderSettings.skybox.GetTextureOffset("_FrontTex").x > 0f);
		// The assertion right after Destroy depends on the stub destroying at once.
		Object.Destroy(road.gameObject);
		Assert.Equal(0f, RenderSettings.skybox.GetTextureOffset("_FrontTex").x);
	}

	[Fact]
	public void FloorBouncinessIsScaledOnlyWhileUnderHalf() {
		Game.Load();
		RoadManager road = Game.Find<RoadManager>("Road");
		// 0.3 is under half and becomes 0.36, a factor of 1.2; 0.5 is not, so the 0.36 set before
		// stays.
		road.SetFloorMaterial(0.3f);
		Assert.Equal(0.36f, road.FloorMaterial.bounciness, 4);
		road.SetFloorMaterial(0.5f);
		Assert.Equal(0.36f, road.FloorMaterial.bounciness, 4);
	}

	[Fact]
	public void BestFlagStandsAtTheSavedBestAndSinksWithCameraDepth() {
		Game.Load("MaxDistance", "800", "MaxDistancePosZ", "800");
		BestFlagObj flag = Game.Find<BestFlagObj>("BestFlag");
		Assert.Equal("800m", flag.disLabel.text);
		Assert.Equal(new Vector3(0, 0.5f, 800f).ToString(), flag.transform.position.ToString());
		flag.UpdatePos(1f);
		// After UpdatePos(1f) the flag's height drops from 0.5 by the square of 860/58.
		float ratio = 860f / 58f;
		Assert.Equal(0.5f - ratio * ratio, flag.transform.position.y, 2);

		// With a best of 10 no flag is made.
		Game.Load("MaxDistance", "10");
		Assert.Null(GameObject.Find("BestFlag"));
	}
}
