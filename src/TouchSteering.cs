/*
 * Builds the touch HUD for driving and turns touches into control values each frame. A throttle
 * lever's height sets motorValue, and a floating joystick dragged from the touch's start point
 * sets headingPointOffset. Awake creates the lever, the joystick and, for planes, a gauge panel
 * under the GUI camera's "GUI" child, and it subscribes to GameManager events that enable, disable
 * and reset the component. Start lays out the controls for the current handedness and leaves the
 * component disabled until a start or resume event arrives. OnEnable and OnDisable show and hide
 * the created objects, and the camera methods set flags on the follow camera.
 */
using UnityEngine;
using System.Collections;

public class TouchSteering : SingletonBehaviour<TouchSteering>
{
	public Camera guiCamera;

	Transform guiContainer;
	public GameObject motorPrefab;
	GameObject motorGO;
	float motorPosition;
	Transform motorGearValue;
	Transform motorGear;
	public float motorGearMinPosition;
	public float motorGearMaxPosition;
	/// <summary>
	/// Holds the fingerId of the touch that began on the gas pedal, or -1 when no finger holds the
	/// lever.
	/// </summary>
	int activeMotorTouch = -1;

	public GameObject joystickPrefab;
	/// <summary>
	/// When true, Awake keeps the joystick prefab's offsets instead of hiding its visuals.
	/// </summary>
	public bool statickJoystick = false;
	
	public GameObject planeClocksPrefab;
	HudElementController planeClocksHudElement;
	Transform fuelMeter;
	Transform speedMeter;
	Transform gyroscopeMeter;
	
	GameObject joystickGO;
	GameObject[] joystickVisuals;
	/// <summary>
	/// Joystick finger position as fractions of the camera's pixel size, copied into the finger
	/// element's ScreenPositionOffset.
	/// </summary>
	Vector3 joystickFingerPosition = Vector3.zero;

	[HideInInspector]
	public float steerValue;
	[HideInInspector]
	public float gasValue;
	float lastGasValue;
	[HideInInspector]
	public float motorValue;
	[HideInInspector]
	public float breakValue;
	float lastBrakeValue;
	[HideInInspector]
	public float cameraRotation;
	float angle;
	int direction;
	Rect touchZone;
	Vector2 wheelCenter;
	Vector2 gasOffset;
	Vector2 brakeOffset;
	Vector2 turnLeftOffset;
	Vector2 turnRightOffset;
	Vector2 motorOffset;
	Vector2 joystickCenterOffset;
	Vector2 joystickFingerOffset;
	Vector2 upButtonOffset;
	Vector2 downButtonOffset;
	Vector2 startPosition;
	Vector2 lastPosition;
	Vector2 touchPosition;
	Vector2 relativePosition;
	Vector2 desiredPosition;
	Vector2 lastRelativePosition;
	Vector2 tmpPosition;
	[HideInInspector]
	public bool steering;
	Ray ray;
	RaycastHit hit;
	[HideInInspector]
	public float buttonSteerValue;
	/// <summary>
	/// Joystick output: x and y lie in -1..1 according to the drag distance, and touch handling
	/// keeps z at 0. With no steering finger, the value eases back to zero.
	/// </summary>
	public Vector3 headingPointOffset = Vector3.zero;
	Vector2 calculationCenter;
	CamSmoothFollow vehicleCamera;
	bool turnCameraLeft;
	bool turnCameraRight;
	[HideInInspector]
	public bool turnLeft;
	[HideInInspector]
	public bool turnRight;

	HudElementController wheelHudElement;
	HudElementController gasHudElement;
	HudElementController brakeHudElement;
	HudElementController turnLeftHudElement;
	HudElementController turnRightHudElement;
	HudElementController motorHudElement;
	HudElementController UpHudElement;
	HudElementController DownHudElement;
	HudElementController joystickCenterHudElement;
	HudElementController joystickFingerHudElement;

	/// <summary>
	/// Holds the fingerId of the touch driving the joystick, or -1 when no finger drives it.
	/// </summary>
	int activeTouch = -1;

	public float maxAngle = 540.0f;
	float rotationSpeed = 90.0f;		//camera offset rotation speed
	float steeringWheelRotationSpeed = 3.0f;

	Color positiveValueColor = new Color(0, 0.8f, 0, 0.2f);
	Color negativeValueColor = new Color(0.8f, 0, 0, 0.2f);

	float accX;
	float prevAccelerationX;

	/// <summary>
	/// Keeps UpdateGasBrakeButtons from running before Awake has created the lever.
	/// </summary>
	bool everythingSet = false;

	//settings
	public bool wheelSteering
	{
		// These settings are read from GameManager on every access, so a changed setting applies
		// at the next call.
		get
		{
			return GameManager.instance.settings.wheelSteering;
		}
	}

	public bool buttonSteering
	{
		get
		{
			return GameManager.instance.settings.buttonSteering;
		}
	}

	public bool tiltSteering
	{
		get
		{
			return GameManager.instance.settings.tiltSteering;
		}
	}

	bool rightHanded
	{
		get
		{
			return GameManager.instance.settings.rightHanded;
		}
	}


	void Awake()
	{
		// The camera methods below all use this one reference.
		vehicleCamera = FindObjectOfType(typeof(CamSmoothFollow)) as CamSmoothFollow;

		// Find with a plain name searches only the GUI camera's direct children.
		guiContainer = guiCamera.transform.Find("GUI");
		
		motorGO = Instantiate(motorPrefab) as GameObject;
		motorGO.transform.parent = guiContainer;

		motorHudElement = motorGO.GetComponent<HudElementController>();
		motorHudElement.guiCamera = guiCamera;

		// MotorPower is the fill whose z scale shows motorValue, and MotorLever is the part that
		// touches move.
		motorGearValue = motorGO.transform.Find("MotorPower");

		motorGear = motorGO.transform.Find("MotorLever");

		joystickGO = Instantiate(joystickPrefab) as GameObject;
		joystickGO.transform.parent = guiContainer;

		joystickCenterHudElement = joystickGO.transform.Find("JoystickCenter").GetComponent<HudElementController>();
		joystickFingerHudElement = joystickGO.transform.Find("JoystickFinger").GetComponent<HudElementController>();
		joystickCenterHudElement.guiCamera = guiCamera;
		joystickFingerHudElement.guiCamera = guiCamera;

		// Only the first child of each joystick part is toggled. The HudElementController objects
		// therefore stay active and can be repositioned while they are hidden.
		joystickVisuals = new GameObject[2];
		joystickVisuals[0] = joystickCenterHudElement.transform.GetChild(0).gameObject;
		joystickVisuals[1] = joystickFingerHudElement.transform.GetChild(0).gameObject;

		if(statickJoystick) 
		{
			joystickCenterOffset = joystickCenterHudElement.ScreenPositionOffset;
			joystickFingerOffset = joystickFingerHudElement.ScreenPositionOffset;
		}
		else
		{
			ToggleJoystickAcive(false);
		}

		// The gauge fields are set only for planes, and every later use of them is behind the same
		// vehicle-type check.
		if(VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.planes) 
		{
			GameObject planeClocksGO = Instantiate(planeClocksPrefab) as GameObject;
			planeClocksGO.transform.parent = guiContainer;

			planeClocksHudElement = planeClocksGO.GetComponent<HudElementController>();
			planeClocksHudElement.guiCamera = guiCamera;
			planeClocksHudElement.UpdateElement();

			// meters
			gyroscopeMeter = planeClocksGO.transform.Find("GyroscopeBackground");
			fuelMeter = planeClocksGO.transform.Find("FuelArrow");
			speedMeter = planeClocksGO.transform.Find("SpeedArrow");
		}

		// The prefab's x offset is kept so that UpdateGasBrakeButtons can mirror it by sign for
		// each hand.
		motorOffset = motorHudElement.ScreenPositionOffset;

		// Each subscription is removed one for one in OnDestroy. On a resume from continue, Reset
		// is added before Enable, so the controls clear before the component runs again. OnGameEnd
		// receives the bool overload of Disable.
		GameManager.OnGameStart += Enable;
		GameManager.OnGameStart += Reset;
		GameManager.OnResume += Enable;
		GameManager.OnGameEnd += Disable;
		GameManager.OnPause += Disable;
		GameManager.OnShowContinue += Disable;
		GameManager.OnResumeFromContinue += Reset;
		GameManager.OnResumeFromContinue += Enable;


		everythingSet = true;
	}

	void Enable()
	{		
		enabled = true;
	}

	void Disable()
	{
		enabled = false;
	}

	void Disable(bool win)
	{
		Disable();
	}

	IEnumerator GuiCameraFix()
	{
		// Hides the GUI camera's object for 0.1 s and then shows it again. Reset starts this
		// coroutine.
		TouchSteering.instance.guiCamera.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		TouchSteering.instance.guiCamera.gameObject.SetActive(true);
	}

	void Start()
	{
		// Every handedness and steering method ends in UpdateGasBrakeButtons, so whichever branch
		// runs, the lever is laid out for the current handedness.
		if(rightHanded)
		{
			ChangeToRightHanded();
		}
		else
		{
			ChangeToLeftHanded();
		}
		if(buttonSteering)
		{
			ChangeToButtonSteering();
		}
		else if(tiltSteering)
		{
			ChangeToTiltSteering();
		}
		else
		{
			ChangeToWheelSteering();
		}
		// Disabling the component here also runs OnDisable, which hides the HUD until an Enable
		// event arrives.
		enabled = false;
	}

	public void Reset()
	{
		// The lever's transform is not moved here, and Update recomputes motorValue from the
		// lever's height every frame.
		gasValue = 0;
		breakValue = 0;
		angle = 0;
		steering = false;
		motorValue = 0;
		motorPosition = 0;
		activeMotorTouch = -1;
		activeTouch = -1;
		headingPointOffset = Vector3.zero;
		ToggleJoystickAcive(false);
		StartCoroutine(GuiCameraFix());
	}

	public void ChangeToRightHanded()
	{
		UpdateGasBrakeButtons();
	}

	public void ChangeToLeftHanded()
	{
		UpdateGasBrakeButtons();
	}

	public void ChangeToButtonSteering() 
	{
		UpdateGasBrakeButtons();
	}

	public void ChangeToTiltSteering() 
	{
		UpdateGasBrakeButtons();
	}

	void UpdateGasBrakeButtons()
	{
		if(!everythingSet)
		{
			return;
		}
		// The lever is anchored bottom right with a negative x offset, or bottom left with a
		// positive one. With a stored offset of 0.1, it lands at viewport x 0.9 or 0.1.
		if(GameManager.instance.settings.rightHanded)
		{
			motorHudElement.AlignPosition = HudElementController.BorderPart.RightBottom;
 			motorHudElement.ScreenPositionOffset.x= -Mathf.Abs(motorOffset.x);
			motorHudElement.UpdateElement();
			foreach(MotorElementSetup setup in motorGO.GetComponentsInChildren<MotorElementSetup>())
			{
				setup.ChangeToRight();
			}
		}
		else
		{
			motorHudElement.AlignPosition = HudElementController.BorderPart.LeftBottom;
 			motorHudElement.ScreenPositionOffset.x = Mathf.Abs(motorOffset.x);
			motorHudElement.UpdateElement();			
			foreach(MotorElementSetup setup in motorGO.GetComponentsInChildren<MotorElementSetup>())
			{
				setup.ChangeToLeft();
			}
		}

		// After the layout, the lever is synced to the current plane's throttle.
		SetMotorPositionToPlane();
	}
	
	public void ChangeToWheelSteering() 
	{
		UpdateGasBrakeButtons();
	}

	/// <summary>
	/// Pass true on press and false on release. While the flag is set, Update moves cameraRotation
	/// by rotationSpeed per second, starting from the camera's wanted angle, and autoRotate is off.
	/// </summary>
	public void TurnCameraLeft(bool stared) 
	{
		vehicleCamera.frontCarCamera = false;
		vehicleCamera.topCarCamera = false;
		if(stared) 
		{
			cameraRotation = vehicleCamera.wantedRotationAngle;
			vehicleCamera.autoRotate = false;
			turnCameraLeft = true;
		}
		else
		{
			turnCameraLeft = false;			
		}
	}

	public void TurnCameraRight(bool stared) 
	{
		vehicleCamera.frontCarCamera = false;
		vehicleCamera.topCarCamera = false;
		if(stared) 
		{
			cameraRotation = vehicleCamera.wantedRotationAngle;
			vehicleCamera.autoRotate = false;
			turnCameraRight = true;	
		}
		else
		{
			turnCameraRight = false;			
		}
	}

	/// <summary>
	/// Each camera mode sets its own flag and clears the other two.
	/// </summary>
	public void TurnCameraAuto() 
	{
		vehicleCamera.topCarCamera = false;
		vehicleCamera.frontCarCamera = false;
		vehicleCamera.autoRotate = true;
	}

	public void TopCamera() 
	{
		vehicleCamera.frontCarCamera = false;
		vehicleCamera.autoRotate = false;
		vehicleCamera.topCarCamera = true;
	}

	public void CarFrontCamera()
	{
		vehicleCamera.frontCarCamera = true;
		vehicleCamera.autoRotate = false;
		vehicleCamera.topCarCamera = false;
	}

	void Update() 
	{
		// Gas and brake are cleared every frame, and nothing else in this class sets them.
		gasValue = 0;
		breakValue = 0;
		
		if(VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.planes) 
		{
			UpdateClocks();
		}

		if(turnCameraLeft)
		{
			cameraRotation += rotationSpeed*Time.deltaTime;
		}
		if(turnCameraRight)
		{
			cameraRotation -= rotationSpeed*Time.deltaTime;
		}
		foreach(Touch touch in Input.touches) 
		{
			// Each touch is cast as a ray from the GUI camera at GUI colliders, up to a distance
			// of 3.
			if(Physics.Raycast(guiCamera.ScreenPointToRay(touch.position), out hit, 3) )
			{
				if(hit.transform.tag == "breakPedal")
				{
					// The brake pedal sets motorPosition to 0 only; the lever transform is left
					// where it is.
					motorPosition = 0;
				}
				else if(hit.transform.tag == "gasPedal")
				{
					if(touch.phase == TouchPhase.Began)
					{
						// The lever belongs to the finger that began on the gas pedal. On later
						// frames that finger counts only while its ray still hits the pedal.
						activeMotorTouch = touch.fingerId;
					}
					if(activeMotorTouch == touch.fingerId) 
					{
						// The touch height as a fraction of the screen, so y 540 on a 1080-pixel
						// screen gives 0.5.
						motorPosition = touch.position.y/guiCamera.pixelHeight;
	
						// The lever moves only when the finger is more than 1% of the viewport
						// height away from it. Mathf.Lerp clamps its factor to 0..1, so a lever
						// inside the range approaches the limit without crossing it; at 60 fps it
						// closes 5% of the gap each frame.
						if(Mathf.Abs(guiCamera.ScreenToViewportPoint(touch.position).y - guiCamera.WorldToViewportPoint(motorGear.position).y) > 0.01f) 
						{
							if(!(motorGear.localPosition.y > motorGearMaxPosition))
							{
								if(!(motorGear.localPosition.y < motorGearMinPosition))
								{
									if(guiCamera.ScreenToViewportPoint(touch.position).y > guiCamera.WorldToViewportPoint(motorGear.position).y)
									{
										motorGear.localPosition = new Vector3(motorGear.localPosition.x, Mathf.Lerp(motorGear.localPosition.y, motorGearMaxPosition, Time.deltaTime*3), motorGear.localPosition.z);
									}
									else
									{
										motorGear.localPosition = new Vector3(motorGear.localPosition.x, Mathf.Lerp(motorGear.localPosition.y, motorGearMinPosition, Time.deltaTime*3), motorGear.localPosition.z);
									}
								}
							}
						}
					}
					if(activeMotorTouch == touch.fingerId) 
					{
						if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) 
						{
							activeMotorTouch = -1;
						}
					}
				}
			}

			// The joystick starts on the first new touch inside CanClick's zone while no finger
			// steers. Its centre goes to the touch's fraction of the camera's pixel size, so (480,
			// 270) on 1920x1080 gives (0.25, 0.25).
			if(touch.phase == TouchPhase.Began && activeTouch == -1 && CanClick(touch.position))
			{
				activeTouch = touch.fingerId;
				steering = true;
				startPosition = touch.position;
				ToggleJoystickAcive(true);
				joystickCenterHudElement.ScreenPositionOffset = new Vector3(startPosition.x/guiCamera.pixelWidth, startPosition.y/guiCamera.pixelHeight, 0);
				joystickCenterHudElement.UpdateElement();
				joystickFingerPosition = joystickCenterHudElement.ScreenPositionOffset;
			}
			if(activeTouch == touch.fingerId && CanClick(touch.position))
			{
				steering = true;
				// The finger visual follows the touch only within 20% of the width and 30% of the
				// height from the start. Beyond that, the axis keeps its last value.
				if(Mathf.Abs(touch.position.x - startPosition.x)/guiCamera.pixelWidth < 0.2f) 
				{
					joystickFingerPosition.x = touch.position.x/guiCamera.pixelWidth;
				}
				if(Mathf.Abs(touch.position.y - startPosition.y)/guiCamera.pixelHeight < 0.3f) 
				{
					joystickFingerPosition.y = touch.position.y/guiCamera.pixelHeight;
				}
				joystickFingerHudElement.ScreenPositionOffset = joystickFingerPosition;
				joystickFingerHudElement.UpdateElement();
				
				float offsetX = touch.position.x - startPosition.x;
				float offsetY = touch.position.y - startPosition.y;

				// The divisor is an eighth of the screen size in whole pixels, using integer
				// division. For example, 120 px to the right on a 1920-wide screen is 120/240 =
				// 0.5.
				offsetX /= Screen.width / 8;
		 		offsetY /= Screen.height / 8;

				offsetX = Mathf.Clamp(offsetX, -1.0f, 1.0f);
				offsetY = Mathf.Clamp(offsetY, -1.0f, 1.0f);

				headingPointOffset.x = offsetX;
				headingPointOffset.y = offsetY;
				headingPointOffset.z = 0;
			}
			if(touch.fingerId == activeTouch) 
			{
				// Steering is released when the finger lifts, is cancelled, or leaves CanClick's
				// zone.
				if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled || (!CanClick(touch.position) && activeTouch == touch.fingerId)) 
				{
					activeTouch = -1;
					ToggleJoystickAcive(false);
					steering = false;
				}
			}
		}

		if(activeTouch == -1)
		{
			// With no steering finger, the heading eases toward zero by a factor of deltaTime*2
			// each frame.
			headingPointOffset = Vector3.Lerp(headingPointOffset, Vector3.zero, Time.deltaTime*2);
			steering = false;
		}

		// Heights above zero are scaled by the max position, and heights below are negated and
		// scaled by the min position. With max 0.5 and min -0.5, a height of 0.25 gives 0.5, and a
		// height of -0.25 gives -(-0.25)×(1/-0.5) = -0.5.
		motorValue = motorGear.localPosition.y > 0 ? motorGear.localPosition.y * (1.0f/motorGearMaxPosition) : -motorGear.localPosition.y * (1.0f/motorGearMinPosition);

		UpdateMotorValue();
	}

	void ToggleJoystickAcive(bool active)
	{
		foreach(GameObject go in joystickVisuals)
		{
			go.SetActive(active);
		}
	}

	bool CanClick(Vector3 position)
	{
 		// The right-handed zone excludes the right 30% of the screen, and the left-handed zone
 		// excludes the left 30%. Both exclude the top 10%.
 		if(rightHanded) 
 		{
 			return position.x / guiCamera.pixelWidth < 0.7f && position.y / guiCamera.pixelHeight < 0.9f;
 		}
 		else
 		{
 			return position.x / guiCamera.pixelWidth > 0.3f && position.y / guiCamera.pixelHeight < 0.9f;
 		}
	}

	void UpdateMotorValue()
	{
		// The z scale is 1-(v+1)/2, so a motorValue of 1 gives 0, 0 gives 0.5 and -1 gives 1.
		motorGearValue.localScale = new Vector3(motorGearValue.localScale.x, motorGearValue.localScale.y, 1.0f - (motorValue + 1.0f)/2.0f);
	}
				
	bool InSteeringRange(Vector2 position)
	{
 		if(rightHanded) 
 		{
 			return position.x < 0.6f && position.y < 0.6f && steering == true;
 		}
 		else
 		{
 			return position.x > 0.4f && position.y < 0.6f && steering == true;
 		}
	}

	void OnDisable()
	{
		// Nothing is hidden outside play mode or when no GameManager instance exists.
		if(Application.isPlaying && GameManager.instance != null) 
		{
			if(VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.planes)
			{
				planeClocksHudElement.gameObject.SetActive(false);
			}
			
			joystickGO.SetActive(false);
			motorGO.SetActive(false);
		}
	}

	void OnDestroy()
	{
		GameManager.OnGameStart -= Enable;
		GameManager.OnGameStart -= Reset;
		GameManager.OnResume -= Enable;
		GameManager.OnGameEnd -= Disable;
		GameManager.OnPause -= Disable;
		GameManager.OnShowContinue -= Disable;
		GameManager.OnResumeFromContinue -= Reset;
		GameManager.OnResumeFromContinue -= Enable;
	}

	void UpdateClocks()
	{
		if(VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.planes) 
		{
			PlaneControl pc = VehicleManager.instance.currentVehicle.GetComponent<PlaneControl>();
			if(pc != null) 
			{
				// A plane with level wings gives an angle of 90, which turns into a gyroscope
				// rotation of (90, 90, 90).
				float angle = Vector3.Angle(VehicleManager.instance.currentVehicle.transform.right, Vector3.up);
				gyroscopeMeter.localRotation = Quaternion.Euler(180 - angle, 90, 90);
				
				// For example, a fuel of 0.5 gives 90 degrees. Half throttle with no falling speed
				// puts the speed arrow at 70 degrees.
				fuelMeter.localRotation = Quaternion.Euler((pc.fuel*120) + 30, -90, -90);

				speedMeter.localRotation = Quaternion.Euler((pc.throtle/pc.maxThrotle) * 220 + pc.fallingSpeed*5 - 40, -90, -90);
			}
		}
	}

	void OnEnable()
	{
		// The HUD reappears and the lever is laid out again, but only once GameManager reports
		// everythingSet.
		if(GameManager.instance != null && GameManager.instance.everythingSet)
		{
			if(VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.planes)
			{
				planeClocksHudElement.gameObject.SetActive(true);
			}
			
			joystickGO.SetActive(true);
			motorGO.SetActive(true);
			UpdateGasBrakeButtons();
		}
	}

	public void SetMotorPositionToPlane()
	{
		if(VehicleManager.instance.currentVehicle == null)
		{
			return;
		}

		PlaneControl pc = VehicleManager.instance.currentVehicle.GetComponent<PlaneControl>();
		if(pc != null) 
		{
			// Throttle maps around the midpoint m of min and max as (throttle-m)/(m-min). With min
			// 0 and max 100, a throttle of 75 gives 25/50 = 0.5.
			motorValue = (pc.throtle - (pc.minThrotle + pc.maxThrotle)/2.0f)/((pc.minThrotle + pc.maxThrotle)/2.0f - pc.minThrotle);
			// The inverse of the lever mapping in Update: max position above zero, min position below.
			motorGear.localPosition = new Vector3(motorGear.localPosition.x, motorValue > 0 ? motorValue/(1.0f/motorGearMaxPosition) : -motorValue/(1.0f/motorGearMinPosition), motorGear.localPosition.z);
			UpdateMotorValue();
		}
		else
		{
			// A vehicle without PlaneControl leaves the lever where it is, and only this message
			// is logged.
			Debug.Log("TouchSteering - SetMotorPositionToPlane: Expected vehicle with PlaneControl script :( ");
		}
	}

	float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) 
	{ 
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
	
		if (dir > 0.0) 
		{
			return 1.0f;
		} 
		else if (dir < 0.0) 
		{
			return -1.0f;
		} 
		else 
		{
			return 0.0f;
		}
	}
}
