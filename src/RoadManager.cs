/*
 * Keeps an endless track under the ball by recycling a fixed ring of road segments along Z. It
 * also moves the side border colliders, scrolls the skybox textures and recycles a ring of
 * drifting clouds. Awake builds everything and then calls ResetRoad, Start fetches the ball, and
 * each Update moves the segments, border, sky and clouds in that order. Recycling rests on shared
 * state: curIndex counts segments passed, start_Z and end_Z bound the current segment, and every
 * move shifts a segment by SUM_LENGTH_OF_ONE_TURN. The per-frame methods read ball, which is only
 * set in Start.
 */
using UnityEngine;

public class RoadManager: MonoBehaviour {
	#region Constant
	private const int MAX_ROAD_AMOUNT = 7;
	/// <summary>
	/// Starting value of curIndex: segment 0 sits behind the current segment 1, and the ring keeps
	/// one segment behind the current one from then on.
	/// </summary>
	private const int CHECK_INDEX = 1;
	/// <summary>
	/// No segment is recycled until the ball's local Z passes this value.
	/// </summary>
	private const float START_RANGE_LENGTH = 290f;
	/// <summary>
	/// The border colliders sit at plus and minus this X, and clouds wrap across twice this width.
	/// </summary>
	private const float BORDER_WIDTH = 560f;
	private const float WEATHER_MOVE_SPEED = 0.003f;
	private const float CLOUD_MOVE_SPEED = 10f;
	/// <summary>
	/// A cloud is recycled once it is more than this far behind the ball in Z.
	/// </summary>
	private const float REMOVE_DISTANCE_OFFSET = 200f;
	private const float CLOUD_GENERATE_HEIGHT = 80f;
	private const float CLOUD_MAX_DISTANCE = 200f;
	private const float CLOUD_MIN_DISTANCE = 50f;
	private const float MAX_HIGH_HEIGHT = 3000f;
	/// <summary>
	/// Public and static, so other code can change the X at which the border recentres.
	/// </summary>
	public static float UPDATE_BORDER_WIDTH = 500f;
	#endregion
	/// <summary>
	/// Both values are set again in Init from the quality setting.
	/// </summary>
	private int ROAD_TYPE = 10;
	private float SUM_LENGTH_OF_ONE_TURN = 2444.4f;
	/// <summary>
	/// curIndex grows or shrinks without wrapping, and this maps it into the arrays: curIndex 12
	/// with 10 segments gives segment 2.
	/// </summary>
	private int curIndexWithOutCirculation {
		get { return curIndex % ROAD_TYPE; }
	}
	/// <summary>
	/// Local Z of each segment as loaded, which ResetRoad restores.
	/// </summary>
	private float[] roadStartPos;
	private Transform[] roadsTrans;
	private Transform[] roadsPointsTrans;
	private RoadPart[] roadsParts;
	private Ball ball;
	private Transform ballTrans;
	public BestFlagObj BestObj;

	private float start_Z;
	private float end_Z;

	private float updateDistance;
	private int curIndex;
	public PhysicMaterial FloorMaterial;
	/// <summary>
	/// Makes RoadDirMove run once per climb above MAX_HIGH_HEIGHT instead of every frame.
	/// </summary>
	private bool DirMoveFlag = false;
	private float targetZBall = 0f;
	private string[] weatherPropertyNames = new string[] { "_FrontTex", "_RightTex", "_BackTex" };
	private Transform borderParent;
	/// <summary>
	/// Skybox texture offset; its x is kept in the range [0, 1).
	/// </summary>
	private Vector2 curValue;
	private Material weatherMat;

	private Transform cloudParent;
	private Transform camTrans;
	private Transform[] moveCloudArray;
	/// <summary>
	/// Index of the rearmost cloud; the cloud before it in ring order is the frontmost.
	/// </summary>
	private int nearestIndex;
	
	
	/// <summary>
	/// Order matters: Init fills roadsTrans and roadStartPos, and InitCloud fills cloudParent and
	/// moveCloudArray, before ResetRoad reads them.
	/// </summary>
	private void Awake() {
		Init();
		InitBorder();
		InitWeather();
		updateDistance = START_RANGE_LENGTH;
		InitCloud();
		ResetRoad();
	}
	private void Start() {
		ball = MonoSingleton<GameController>.Instance.ball;
		ballTrans = ball.transform;
        
	}

	private void Update() {
		UpdateRoad();
		UpdateBorderPos();
		WeatherMove();
		CloudUpdate();
	}

	private void OnDestroy() {
		ResetWeatherMat();
	}

	/// <summary>
	/// The scaled value is applied only when it is below 0.5. For example, 0.4 gives 0.48 and is
	/// used, while 0.5 would give 0.6 and leaves the old bounciness in place.
	/// </summary>
	public void SetFloorMaterial(float bouncer)
	{
		if (bouncer * 1.2f < 0.5f) {
			FloorMaterial.bounciness = bouncer * 1.2f;
		}
	}

	void Init() {
		string filepre = "Prefabs/Roads/";
		string pointsFilePre = "Prefabs/RoadsPoints/";
        // High quality loads ten segments and low quality three. SUM_LENGTH_OF_ONE_TURN is how far
        // a recycled segment is shifted, so it goes with the count chosen here.
        if(QualityManager.WillShowFx)
        {
            ROAD_TYPE = 10;
            SUM_LENGTH_OF_ONE_TURN = 2444.5f;
        }
        else{
            ROAD_TYPE = 3;
            SUM_LENGTH_OF_ONE_TURN = 751.82f;
        }
        roadsTrans = new Transform[ROAD_TYPE];
		roadsPointsTrans = new Transform[ROAD_TYPE];
		roadsParts = new RoadPart[ROAD_TYPE];		
		// The start piece is not stored in roadsTrans, so it is never recycled.
		GameObject go = Instantiate(Resources.Load(filepre + "Start_Point")) as GameObject;
		go.transform.parent = transform;
		for (int i = 0; i < roadsTrans.Length; i++) {
			roadsTrans[i] = (Instantiate(Resources.Load(filepre + "Road_" + i)) as GameObject).transform;
			roadsTrans[i].name = string.Format("Road_{0}", i);
			roadsTrans[i].parent = transform;

			RoadPart road = roadsTrans[i].transform.GetComponent<RoadPart>();
			if (road != null) {
				roadsParts[i] = road;
				roadsParts[i].HideHideObjs();
			}
            // Point prefabs load only with effects on. Each is parented to its segment at zero
            // offset, so it travels with it when recycled.
            if(QualityManager.WillShowFx)
            {
                GameObject roadPointGo = Instantiate(Resources.Load(pointsFilePre + "Road_" + i + "_point")) as GameObject;
                roadPointGo.name = string.Format("RoadPoint_{0}", i);
                if (roadPointGo != null)
                {
                    roadsPointsTrans[i] = roadPointGo.transform;
                    roadsPointsTrans[i].parent = roadsTrans[i].transform;
                    roadsPointsTrans[i].localPosition = Vector3.zero;
                    roadsPointsTrans[i].localRotation = Quaternion.identity;
                }
            }
		}
		// ball is still unset during Awake, so this measures against Z 0.
		UpdateRoadPoint();

		// Recorded after every segment is instantiated, so ResetRoad can put each one back.
		roadStartPos = new float[ROAD_TYPE];
		for (int i = 0; i < roadsTrans.Length; i++) {
			roadStartPos[i] = roadsTrans[i].transform.localPosition.z;
		}
	}


	/// <summary>
	/// Puts each segment back at its loaded Z, re-enables its collision checks and hides its
	/// optional objects. It then sets curIndex back to CHECK_INDEX and rebuilds the bounds before
	/// resetting weather, clouds and the best flag.
	/// </summary>
	public void ResetRoad() {
		if (roadsTrans == null) {
			return;
		}
		for (int i = 0; i < roadsTrans.Length; i++) {
			roadsTrans[i].transform.localPosition = new Vector3(roadsTrans[i].transform.localPosition.x, roadsTrans[i].transform.localPosition.y, roadStartPos[i]);
			if (roadsParts[i] != null) {
				roadsParts[i].reset();
				roadsParts[i].HideHideObjs();
			}
		}
		curIndex = CHECK_INDEX;
		CalculateStartAndEndPos();
		if (SingletonUnity<ItemsToolManager>.Exists) {
			SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
		}
		ResetWeather();
		ResetCloudPos();
		ResetBestFlag();
	}


    void ResetBestFlag()
    {
        // The best-distance flag shows only when the recorded max distance is above 10 and effects
        // are on.
        if(PlayerPrefsManager.MaxDistance > 10 && QualityManager.WillShowFx)
        {
            BestObj.ShowBest();
        }
        else{
            BestObj.HideBest();
        }
    }

	/// <summary>
	/// Runs the same recycling steps as UpdateRoad without the high-altitude branch.
	/// </summary>
	public void UpdateFixedRoad() {

        // Skipped while the ball rises faster than 450 along Y.
        if (ball.ballRigid.velocity.y > 450)
        {
            return;
        }

        float distanceZ = ball.transform.localPosition.z;
        if (distanceZ < updateDistance) {
            return;
        }
        if (distanceZ > end_Z) {
            while (distanceZ > end_Z) {
                GenerateRoad(true, distanceZ);
                CalculateStartAndEndPos();
            }
            if (SingletonUnity<ItemsToolManager>.Exists) {
                SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
            }
            UpdateRoadPoint();
        } else if (distanceZ < start_Z) {
            while (distanceZ < start_Z) {
                GenerateRoad(false, distanceZ);
                CalculateStartAndEndPos();
            }
            if (SingletonUnity<ItemsToolManager>.Exists) {
                SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
            }
            UpdateRoadPoint();
        }
    }
	/// <summary>
	/// Above MAX_HIGH_HEIGHT, advances the road once toward the predicted landing Z and then waits.
	/// Below it, recycles segments around the ball's actual Z.
	/// </summary>
	public void UpdateRoad() {
		if (ball.transform.localPosition.y > MAX_HIGH_HEIGHT) {
			if (!DirMoveFlag) {
				DirMoveFlag = true;
				RoadDirMove();
			}
			return;
		} else {
			// Clearing the flag lets the next climb trigger RoadDirMove again.
			DirMoveFlag = false;
		}

		if (ball.ballRigid.velocity.y > 450)
		{
            return;
        }

        float distanceZ = ball.transform.localPosition.z;
		if (distanceZ < updateDistance) {
			return;
		}
		// A loop is used because the ball can cross several segments in one frame. Each
		// GenerateRoad call moves at least one segment, and CalculateStartAndEndPos then refreshes
		// the bounds the loop tests.
		if (distanceZ > end_Z) {
			while (distanceZ > end_Z) {
				GenerateRoad(true, distanceZ);
				CalculateStartAndEndPos();
			}
			if (SingletonUnity<ItemsToolManager>.Exists) {
				SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
			}
			UpdateRoadPoint();
		} else if (distanceZ < start_Z) {
			while (distanceZ < start_Z) {
				GenerateRoad(false, distanceZ);
				CalculateStartAndEndPos();
			}
			if (SingletonUnity<ItemsToolManager>.Exists) {
				SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
			}
			UpdateRoadPoint();
		}
	}


	/// <summary>
	/// Moves segments only forward, to the predicted landing Z, so the road is in place before the
	/// ball comes down. Skipped when the ball is moving back in Z.
	/// </summary>
	public void RoadDirMove() {

        if (ball.ballRigid.velocity.z < 0)
        {
            return;
        }
        float curPosZ = GetTargetZPos();
		if (curPosZ < updateDistance) {
			return;
		}
		if (curPosZ > end_Z) {
			while (curPosZ > end_Z) {
				GenerateRoad(true, curPosZ);
				CalculateStartAndEndPos();
			}
			if (SingletonUnity<ItemsToolManager>.Exists) {
				SingletonUnity<ItemsToolManager>.Instance.EnableDisGroundItem();
			}
			UpdateRoadPoint();
		}
	}

    public float GetTargetZPos() {
		Vector3 targetPos = ball.transform.position;
		Vector3 checkPosition = targetPos;
		Vector3 ballVelocity = ball.ballRigid.velocity;
		
		// Drag is applied as a per-step factor, and the gravity step is damped by the same factor.
		float damping = 1 - Time.fixedDeltaTime * ball.ballRigid.drag;
		Vector3 gAcc = Physics.gravity * Time.fixedDeltaTime * Time.fixedDeltaTime * damping;
		Vector3 nextSpeed = ballVelocity * Time.fixedDeltaTime;
		
		// 以物体速度计算的最大循环数
		int maxIndex = 10000;
		
		/*
        * while循环次数是为了不用牛顿定律，因为这样计算需要知道小球的阻力系数。
        * 而我们在这里是要让小球计算出落点。所以计算循环次是为了求出物体落到地面的循环次数。
        */
		for (int i = 0; i < 10000; i++) {
			nextSpeed *= damping;
			nextSpeed += gAcc;
			checkPosition += nextSpeed;
			if (checkPosition.y < 0) {
				maxIndex = i;
				break;
			}
		}
		
		/*
        * 重置速度
        */
		nextSpeed = ballVelocity * Time.fixedDeltaTime;
		// The second pass replays one step fewer. If the crossing came at i = k, after k + 1
		// steps, it replays k steps, so the result is the last point not below y 0. If y never
		// drops below 0, the result is the point after 10000 steps.
		checkPosition = targetPos;
		for (int i = 0; i < maxIndex; i++) {
			nextSpeed *= damping;
			nextSpeed += gAcc;
			checkPosition += nextSpeed;
		}
		
		return checkPosition.z;
	}

	/// <summary>
	/// Activates point objects within 1000 of the ball's Z and deactivates the rest.
	/// </summary>
	public void UpdateRoadPoint() {
		if (roadsPointsTrans == null || roadsPointsTrans.Length == 0 || !QualityManager.WillShowFx) {
			return;
		}
		if (ball == null) {
			targetZBall = 0;
		} else {
			targetZBall = ball.transform.localPosition.z;
		}
		for (int i = 0; i < roadsPointsTrans.Length; i++) {
			if (Mathf.Abs(roadsPointsTrans[i].transform.position.z - targetZBall) > 1000) {
				UnityVersionUtil.SetActiveRecursive(roadsPointsTrans[i].gameObject, false);
			} else {
				UnityVersionUtil.SetActiveRecursive(roadsPointsTrans[i].gameObject,true);
			}
		}
	}

	/// <summary>
	/// With 3 segments and curIndex 1, start_Z is segment 1's Z and end_Z is segment 2's.
	/// </summary>
	private void CalculateStartAndEndPos() {
		Transform road = roadsTrans[curIndexWithOutCirculation];
		start_Z = road.localPosition.z;
		int nextIndex = (curIndex + 1) % ROAD_TYPE;
		end_Z = roadsTrans[nextIndex].localPosition.z;
	}

	//是否为前进，为true时road靠Z大的重hide到小

	/*
	 * 应该往前还是往后加路
	 * 已知当前路的出发Z坐标START_Z以及下个路的起点即目前大部分路的终点（除了上个route的第一段没有终点和下一个route的起点）END_Z
	 * 当isForward = true时：传入的Z坐标若大于END_Z，则将属于小index关于目前index路段的两段更新。同时将以当前end_Z转换为start_Z。
	 *                      接着就生成下一段；反则则不做任何改变。
	 * 当isForward = false时：传入的Z坐标若小于start_Z，则将属于大index关于目前index路段的两段更新。同时将以当前start_Z转换为end_Z。
	 *                       接着就生成前一段；反则则不做任何改变。
	 */
	private void GenerateRoad(bool isForward, float distanceZ) {
		int generateIndex;
		if (isForward) {
			// A ball far past end_Z first moves every segment by whole turns. With a turn of
			// 2444.5 and the ball 5000 past end_Z, n is 2, all segments move 4889, and curIndex
			// grows by 2 * ROAD_TYPE, which leaves the segment index unchanged.
			int n = (int)((distanceZ - end_Z) / SUM_LENGTH_OF_ONE_TURN);
			if (n >= 1) {
				for(int i = 0; i < roadsTrans.Length; i++) {
					roadsTrans[i].localPosition += SUM_LENGTH_OF_ONE_TURN * (isForward ? n : -n) * Vector3.forward;
					//重置道路亦或者显示隐藏道路
					if (roadsParts[i] != null) {
						roadsParts[i].reset();
						roadsParts[i].ShowHideObjs();
					}
				}
				curIndex += ROAD_TYPE * n;
				Transform nCurRoad = roadsTrans[curIndexWithOutCirculation];
				start_Z = nCurRoad.localPosition.z;
				int nNextIndex = (curIndex + 1) % ROAD_TYPE;
				end_Z = roadsTrans[nNextIndex].localPosition.z;
			}
			if (distanceZ > end_Z) {
				// Recycles the rearmost segment, curIndex - 1. With 3 segments and curIndex 1,
				// segment 0 moves one turn forward past segment 2, and curIndex becomes 2.
				generateIndex = (curIndex - 1) % ROAD_TYPE;
				curIndex++;
				roadsTrans[generateIndex].localPosition += SUM_LENGTH_OF_ONE_TURN * (isForward ? 1 : -1) * Vector3.forward;
				//重置道路亦或者显示隐藏道路
				if (roadsParts[generateIndex] != null) {
					roadsParts[generateIndex].reset();
					roadsParts[generateIndex].ShowHideObjs();
				}
					
            }
        } else {
            // Same whole-turn jump as the forward case, measured from start_Z back to the ball.
            int n = (int)((start_Z - distanceZ)/ SUM_LENGTH_OF_ONE_TURN);
			if (n >= 1) {
				for(int i = 0; i < roadsTrans.Length; i++) {
					roadsTrans[i].localPosition += SUM_LENGTH_OF_ONE_TURN *  (isForward ? n : -n) * Vector3.forward;
					//重置道路亦或者显示隐藏道路
					if(roadsParts[i] != null) {
						roadsParts[i].reset();
						roadsParts[i].ShowHideObjs();
					}
				}
				curIndex -= ROAD_TYPE * n;
				Transform nCurRoad = roadsTrans[curIndexWithOutCirculation];
				start_Z = nCurRoad.localPosition.z;
				int nNextIndex = (curIndex + 1) % ROAD_TYPE;
				end_Z = roadsTrans[nNextIndex].localPosition.z;
			}
			if (distanceZ < start_Z) {
				// Recycles the foremost segment, curIndex - 2 modulo ROAD_TYPE. With 3 segments
				// and curIndex 2, segment 0 moves one turn back behind segment 1, and curIndex
				// returns to 1.
				generateIndex = (curIndex + (ROAD_TYPE - 1 - CHECK_INDEX)) % ROAD_TYPE;
				curIndex--;
				roadsTrans[generateIndex].localPosition += SUM_LENGTH_OF_ONE_TURN * (isForward ? 1 : -1) * Vector3.forward;
				//重置道路亦或者显示隐藏道路
				if(roadsParts[generateIndex] != null) {
					roadsParts[generateIndex].reset();
					roadsParts[generateIndex].ShowHideObjs();
				}
			}
		}
	}

	void SetRoad()
	{

	}

	/// <summary>
	/// The Border child must hold Collider_L and Collider_R. They are placed at X -560 and +560,
	/// keeping their other coordinates.
	/// </summary>
	void InitBorder() {
		borderParent = transform.Find("Border");
		Transform tranL = borderParent.Find("Collider_L");
		Vector3 v = tranL.localPosition;
		v.x = 0 - BORDER_WIDTH;
		tranL.localPosition = v;
		v.x = BORDER_WIDTH;
		Transform tranR = borderParent.Find("Collider_R");
		tranR.localPosition = v;
	}

	/// <summary>
	/// Once the ball is more than 500 to either side, the border moves to the ball's local Y and Z
	/// with X 0, which keeps the ball inside the 560 half-width.
	/// </summary>
	void UpdateBorderPos() {
		if (ball.transform.localPosition.x > UPDATE_BORDER_WIDTH || ball.transform.localPosition.x < -UPDATE_BORDER_WIDTH) {
			Vector3 v = ball.transform.localPosition;
			v.x = 0;
			borderParent.transform.localPosition = v;
		}
	}




	void InitWeather() {
		weatherMat = RenderSettings.skybox;
	}

	/// <summary>
	/// At 0.003 per second, x wraps back to 0 after about 333 seconds.
	/// </summary>
	void WeatherMove() {
		curValue += Time.deltaTime * WEATHER_MOVE_SPEED * Vector2.right;
		if (curValue.x >= 1) {
			curValue -= Vector2.right;
		}
		for (int i = 0; i < weatherPropertyNames.Length; i++) {
			weatherMat.SetTextureOffset(weatherPropertyNames[i], curValue);
		}
	}

	void ResetWeather() {
		curValue = Vector2.zero;
	}

	/// <summary>
	/// Zeroes the offsets on the skybox material so it is not left scrolled after this object is
	/// destroyed.
	/// </summary>
	void ResetWeatherMat() {
		if (weatherMat == null) {
			return;
		}
		for (int i = 0; i < weatherPropertyNames.Length; i++) {
			weatherMat.SetTextureOffset(weatherPropertyNames[i], Vector2.zero);
		}
	}



	void InitCloud() {
		cloudParent = transform.Find("cloud");
		// Reads the camera from GameController during Awake.
		camTrans = MonoSingleton<GameController>.Instance.camController.transform;
		moveCloudArray = new Transform[cloudParent.childCount];
		for (int i = 0; i < cloudParent.childCount; i++) {
			moveCloudArray[i] = cloudParent.GetChild(i);
		}
		ResetCloudPos();
	}

	/// <summary>
	/// Cloud i gets z = i * 400 plus 400 to 599, so index order matches Z order, which RemoveCloud
	/// and GetLastCloudPosZ rely on.
	/// </summary>
	void ResetCloudPos() {
		nearestIndex = 0;
		for (int i = 0; i < cloudParent.childCount; i++) {
			SetCloudPos(moveCloudArray[i], 0, i * 400);
		}
	}



	void CloudUpdate() {
		// Skipped under the same height and rising-speed limits as the road.
		if (ball.transform.localPosition.y > MAX_HIGH_HEIGHT || ball.ballRigid.velocity.y > 450) {
			return;
		}
		RemoveCloud();
		CloudLookAtCam();
		CloudMove();
	}

	void RemoveCloud() {
		// Clouds are treated as a ring ordered by Z, and nearestIndex marks the one closest behind.
		float ballPosZ = ball.transform.localPosition.z;
		while (true) {
			// A loop, so a ball that jumped far can send several clouds ahead in one frame.
			if (moveCloudArray[nearestIndex].localPosition.z < ballPosZ - REMOVE_DISTANCE_OFFSET) {
				// The new cloud is centred on the ball's X and placed 400 to 599 beyond the
				// current frontmost cloud.
				SetCloudPos(moveCloudArray[nearestIndex], ball.transform.localPosition.x, GetLastCloudPosZ());
				nearestIndex++;
				if (nearestIndex >= moveCloudArray.Length) {
					nearestIndex = 0;
				}
			} else {
				break;
			}
		}
	}

	float GetLastCloudPosZ() {
		int cloudCount = moveCloudArray.Length;
		// With 5 clouds and nearestIndex 0, lastIndex is 4.
		int lastIndex = (nearestIndex + cloudCount - 1 ) % cloudCount;
		return moveCloudArray[lastIndex].localPosition.z;
	}

	void CloudMove() {
		Vector3 offsetV = Vector3.left * CLOUD_MOVE_SPEED * Time.deltaTime;
		for (int i = 0; i < moveCloudArray.Length; i++) {
			// A cloud below world X -560 jumps 1120 to the right, to the +560 side.
			if (moveCloudArray[i].transform.position.x < -BORDER_WIDTH) {
				moveCloudArray[i].transform.position += Vector3.right * BORDER_WIDTH * 2;
			}
			moveCloudArray[i].Translate(offsetV, Space.World);
		}
	}

	void SetCloudPos(Transform cloud, float ballPosX, float lastCloudPosZ) {
		float targetX = ballPosX + Random.Range(-100, 100);
		float targetY = CLOUD_GENERATE_HEIGHT + Random.Range(-20.0f, 20.0f);
		float targetZ = lastCloudPosZ + Random.Range(400, 600);
		cloud.localPosition = new Vector3(targetX, targetY, targetZ);
	}

	void CloudLookAtCam() {
		for (int i = 0; i < moveCloudArray.Length; i++) {
			// The direction from ball to camera with X removed; the same vector is used for every
			// cloud.
			Vector3 v = camTrans.localPosition - ballTrans.localPosition;
			v.x = 0;
			moveCloudArray[i].rotation = Quaternion.FromToRotation(transform.forward, v);
		}
	}

}
