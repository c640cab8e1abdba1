/*
 * Drives a camera that orbits and pans around the target transform, with a small corner camera
 * that renders a clickable cube of six cones. Yaw x and pitch y are the goal angles. Camerarotate
 * eases the shown angles x1 and y1 toward them as the static factor t grows, then places the
 * camera distance units behind target. With pattern false, dragging, scrolling and WASD move
 * target and the camera follows on its orbit; with pattern true they move the camera itself. Each
 * Update runs mouse and scroll handling, then MouseClick, Judge, ModelColor, RightMouseRotate and
 * CameraPosition in that order, and the flags once, dengyu and location carry a started turn or
 * move across later frames.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Expects a Camera component on the same GameObject, since CameraPosition reads its viewport rect
/// through GetComponent&lt;Camera&gt;().
/// </summary>
public class forwardCamera : MonoBehaviour {
	private Quaternion rotation;
	private Vector3 position; 
	/// <summary>
	/// Shared lerp factor for Camerarotate: each call adds Time.deltaTime*speed, and every new turn
	/// resets it to 0. With speed 3 and 0.02 s frames, the first call closes 6% of the gap to the
	/// goal angles, the next 12%, and so on.
	/// </summary>
	public static float t;
	public Transform target;
	/// <summary>
	/// Growth rate of t: set to 3 while turning and to 0.03 after the right button is released.
	/// </summary>
	private float speed;

	/// <summary>
	/// Goal yaw and pitch in degrees; x1 and y1 hold the angles actually shown, which Camerarotate
	/// eases toward these.
	/// </summary>
	private float x;
	private float y;
	private float mouseX;
	private float mouseY;
	public static bool peijian_test;
	public float x1;
	public float y1;
	float gunlunspeed=60;//鼠标滚轮速度

	/// <summary>
	/// Orbit radius between camera and target. RightMouseRotate re-measures it from the real
	/// positions every frame, while scrolling and Location change it before Camerarotate uses it.
	/// </summary>
	public float distance = 6.77f;//相机视角拉近拉远距离
	
	
	private float yMinLimit;
	private float yMaxLimit = 90;
	private float xSpeed = 250f;
	private float ySpeed = 120f;
	private float yy;
	private float xx;
	private float yy1;
	private float xx1;

	public GameObject obj;
	public GameObject ui_right;
	public GameObject ui_left;
	public GameObject ui_up;
	public GameObject ui_down;
	public GameObject ui_left_rotate;
	public GameObject ui_right_rotate;
	public GameObject tempcamera;
	public GameObject tempModel;
	public GameObject tempModel1;
	public GameObject Cone_X;
	public GameObject Cone_Y;
	public GameObject Cone_Z;
	public GameObject Cone__X;
	public GameObject Cone__Y;
	public GameObject Cone__Z;
    /// <summary>
    /// Set on a right-button press and cleared on release in RightMouseRotate; Judge pairs it with
    /// the selected UI arrow button.
    /// </summary>
    bool ui_test;//该参数是判断ui按钮移动是不是按下状态,为true是按下状态
    public static bool fc_test;
	/// <summary>
	/// Bit mask that selects only the UI layer, built in Start and used by the raycast in Judge.
	/// </summary>
	private LayerMask uiMask;
	/// <summary>
	/// Set by SceneConversion and by right-drag in orbit mode. While it is set, Judge calls
	/// Camerarotate every frame, and it clears the flag once x1 and y1 are within 0.1 degree of x
	/// and y.
	/// </summary>
	public static bool once;//使摄像机不超出场景
	private float juli;
	/// <summary>
	/// Set by the fallback branch of MouseClick; Judge copies tempModel's rotation into tempModel1
	/// 0.4 s later.
	/// </summary>
	private bool dengyu;//两模型视角匹配，如果不匹配，使主模型转动到与另外视角模型相同角度
	/// <summary>
	/// Starts at 1, so the first LeftControl release calls PatterPersp and later releases
	/// alternate.
	/// </summary>
	private int ctrlPressCount=1;
	/// <summary>
	/// One timer shared by the dengyu and location countdowns in Judge; if both are active it
	/// advances twice per frame, and whichever finishes first resets it.
	/// </summary>
	private float elapsed;

	/// <summary>
	/// Last camera position recorded while its height was within 0.01 of 1; a right-drag below
	/// height 1 keeps x at rot.x or more.
	/// </summary>
	private Vector3 rot;
	/// <summary>
	/// True: moves act on the camera itself. False: they act on target and the camera orbits it.
	/// LeftControl and the two Pattern methods switch it.
	/// </summary>
	public bool pattern=true;

	float D_value_x;
	float D_value_y;
	/// <summary>
	/// Gates the orbit-mode right-drag; RightMouseRotate sets it true on right-button release.
	/// </summary>
	public static bool dianji=true;
	void Start () {
		// Shifts 1 by the UI layer's index, so the mask selects that layer alone.
		uiMask=1<<LayerMask.NameToLayer("UI");
		chushihua ();

	}
	/// <summary>
	/// Seeds both the goal and shown angles from the current camera rotation, so the first
	/// Camerarotate keeps the present heading and only moves the camera onto the orbit at distance
	/// from target.
	/// </summary>
	public void chushihua()
	{
		Vector3 angles=new Vector3();
		angles = transform.eulerAngles;
		x1= angles.y;
		y1 = angles.x;
		x = x1;
		y = y1;	


		Camerarotate (true);
	}
	//旋转
	public void Camerarotate(bool _isState)
	{
		
		// Eases x1 and y1 toward x and y. Mathf.Lerp clamps t, so once t reaches 1 the shown
		// angles equal the goal. Pitch is the Euler x component and yaw the y component, with no
		// roll.
		t=t+Time.deltaTime*speed;
		x1 = Mathf.Lerp (x1, x, t);
		y1 = Mathf.Lerp (y1, y, t);
		
		rotation = Quaternion.Euler(y1, x1, 0);

		// Puts the camera distance units back along its own forward axis from target: with no
		// rotation, distance 6.77 and target at the origin, the camera lands at (0,0,-6.77).
		position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
		if (_isState) {
			transform.rotation = rotation;



			// In orbit mode, while the right button is held, the height is kept at 1 or more; in
			// every other case the orbit point is used as is.
			if (!pattern && (Input.GetMouseButton (1))) {
								transform.position = new Vector3 (position.x, Mathf.Clamp (position.y, 1, 10000), position.z);
			} else {
								transform.position = position;
			}

			// The corner cube copies the camera's rotation only in orbit mode.
			if (!pattern) {
								tempModel.transform.localRotation = this.transform.localRotation;
			}

		}
	}
	/// <summary>
	/// Runs from Judge for 0.3 s after Location. Mouse motion, scaled by distance*1.5, pans target
	/// in its own frame opposite the drag. Target then takes the camera's rotation, and the camera
	/// is placed back on the orbit.
	/// </summary>
	private void CameraTran()
	{
		
			
		t=t+Time.deltaTime*speed;
		// A negative distance is squared, which makes it positive: -2 becomes 4.
		if(distance<0)
		{
			distance *= distance;
		}
		mouseX = Input.GetAxis ("Mouse X")*distance*1.5f;
		mouseY = Input.GetAxis ("Mouse Y")*distance*1.5f;
		// If the camera has dropped below height 1, it is lifted to 1 and nothing else happens
		// this call.
		if (transform.position.y < 1) 
		{
						transform.position = new Vector3 (transform.position.x, 1, transform.position.z);
						return;
				}
		xx1 = mouseX;
		yy1 = mouseY;
		if (mouseX > 0) {
						target.Translate (Vector3.left * Time.deltaTime * xx1);
				}
		if (mouseX < 0) {
			target.Translate (Vector3.right*Time.deltaTime*xx1*-1);
		}
		if (mouseY < 0) {
						target.Translate (Vector3.up * Time.deltaTime * yy1*-1);
				}
		if (mouseY > 0) 
		{
			target.Translate (Vector3.down * Time.deltaTime * yy1);
		}

		// Target is turned to match the camera after it is translated, so the next translate runs
		// along the camera's axes.
		target.rotation = transform.rotation;
		
		target.position = new Vector3 (target.position.x,target.position.y,target.position.z);
		Camerarotate (true);
	}
	// Update is called once per frame
	void Update () 
	{
		// Middle-drag in orbit mode pans target. Under distance 6, the step is 5*deltaTime per
		// unit of mouse axis; otherwise it is 2% of the camera-target distance, so at 50 units
		// away one axis unit moves target 1 unit.
		if(Input.GetMouseButton(2)&&!pattern&&!EventSystem.current.IsPointerOverGameObject())
		{
			mouseX = Input.GetAxis ("Mouse X");
			mouseY = Input.GetAxis ("Mouse Y");
			juli=Vector3.Distance(transform.position,target.transform.position)*0.02f;
			if (mouseX > 0) {
				target.Translate (Vector3.left * mouseX*(distance<6?Time.deltaTime*5:juli));
			}
			if (mouseX < 0) {
				target.Translate (Vector3.right *-mouseX*(distance<6?Time.deltaTime*5:juli));
			}
			if (mouseY < 0) {
				target.Translate (Vector3.up * -mouseY*(distance<6?Time.deltaTime*5:juli));
			}
			if (mouseY > 0) 
			{
				// Dragging upward with the camera below height 1 returns from Update, skipping the
				// scroll, click, Judge and rotate steps for this frame.
				if(this.transform.position.y<1)
				{return;}
				target.Translate (Vector3.down * mouseY*(distance<6?Time.deltaTime*5:juli));
			}
			
			target.rotation = transform.rotation;
			
			target.position = new Vector3 (target.position.x, target.position.y, target.position.z);
			Camerarotate (true);
		}
		else if(Input.GetMouseButton(2)&&pattern&&!EventSystem.current.IsPointerOverGameObject()){
			juli=Vector3.Distance(transform.position,target.transform.position);
			mouseX = Input.GetAxis ("Mouse X");
			mouseY = Input.GetAxis ("Mouse Y");
			// Below height 1 the camera is lifted to 1 and the rest of Update is skipped this
			// frame.
			if (transform.position.y < 1) 
			{
				transform.position = new Vector3 (transform.position.x, 1, transform.position.z);
				return;
			}
			if (mouseX > 0) {
				transform.Translate (Vector3.left * Time.deltaTime * mouseX*juli);
			}
			if (mouseX < 0) {
				transform.Translate (Vector3.right*Time.deltaTime * -mouseX*juli);
			}
			if (mouseY < 0) {
				transform.Translate (Vector3.up * Time.deltaTime * -mouseY*juli);
			}
			if (mouseY > 0) 
			{
				transform.Translate (Vector3.down * Time.deltaTime * mouseY*juli);
			}
		}
		//滚轮 
		if(!pattern)
		{
			// Orbit-mode zoom step grows with distance. Example: distance 10 and wheel 0.1 give
			// 0.3. The lerp goal is 10-0.3*60 = -8, so a 0.02 s frame gives 10+(-18)*0.02 = 9.64,
			// which is then kept within 1 to 1000.
			float ScrollWheelValue = Input.GetAxis("Mouse ScrollWheel") * distance * 0.30f;//滚动放大
			
			if (!EventSystem.current.IsPointerOverGameObject())
			{
				if(ScrollWheelValue>0||ScrollWheelValue<0)
				{
					// Distance is measured again after the camera is lifted to height 1 or more,
					// so the zoom starts from the camera's real spot.
					distance=Vector3.Distance(this.transform.position,target.transform.position);
					transform.position=new Vector3 (transform.position.x,Mathf.Clamp(transform.position.y,1.0f,10000f),transform.position.z);
					distance=Vector3.Distance(this.transform.position,target.transform.position);
					distance=Vector2.Lerp(new Vector2(0,distance),new Vector2(0,distance-ScrollWheelValue*gunlunspeed),Time.deltaTime).y;
					distance=Mathf.Clamp( distance, 1 , 1000 ); 
					Camerarotate(true);

				}
			}		
		}else
		{
			// Free-mode scroll moves the camera along its view axis by wheel*deltaTime*150, then
			// holds its height between 1 and 10000.
			float ScrollWheelValue2 = Input.GetAxis("Mouse ScrollWheel");//滚动放大
			
			if (!EventSystem.current.IsPointerOverGameObject())
			{
				transform.position=new Vector3(transform.position.x,Mathf.Clamp(transform.position.y,1.0f,100000f),transform.position.z);
				if(ScrollWheelValue2>0||ScrollWheelValue2<0)
				{
					transform.Translate(Vector3.forward * ScrollWheelValue2*Time.deltaTime*150);
					transform.position=new Vector3(transform.position.x,Mathf.Clamp(transform.position.y,1,10000),transform.position.z);

				}
			}
		}
		// Order matters: Judge's easing runs before RightMouseRotate adds this frame's drag to x
		// and y, and RightMouseRotate re-measures distance last.
		MouseClick();
	
		Judge();
		ModelColor();
		RightMouseRotate ();
		CameraPosition ();


	}
	/// <summary>
	/// Handles right-button turning, re-measures distance, and ends by holding the camera's height
	/// between 1 and 10000.
	/// </summary>
	void RightMouseRotate()
	{
		distance = Vector3.Distance(transform.position, target.position);
		// Pressing or releasing the right button off the UI toggles ui_test. Release also slows
		// t's growth to 0.03 and re-enables dianji.
		if (!EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(1))
		{
			ui_test=true;
			if(EventSystem.current.IsPointerOverGameObject())
			{
				dianji=false;
			}
		}//判断ui按钮移动是不是按下状态
		if (!EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonUp(1))
		{
			ui_test=false;
			speed = 0.03f;
			dianji=true;
		}
		//细节视角
		if (!EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButton(1))
		{
			// Free mode turns the camera on the spot with no easing: one unit of mouse axis
			// changes yaw by 2.5 degrees and pitch by 1.2. Within 2 units of target the shown
			// pitch is kept to 0..90, while y itself is not clamped.
			if (pattern) {
				speed = 3;
				t = 0;
				x += Input.GetAxis ("Mouse X") * xSpeed * 0.01f;//visual angle
												
				y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.01f;
				t += Time.deltaTime * speed;
				x1 = x;
				y1 = y;
				if (distance <= 2) {
						y1 = Mathf.Clamp (y1, 0, 90);
				}
				rotation = Quaternion.Euler (y1, x1, 0);
				position = rotation * new Vector3 (0.0f, 0.0f, -distance) + target.position;
				transform.rotation = rotation;
				tempModel.transform.localRotation = this.transform.localRotation;
			} else if (dianji) {
				speed = 3;
				t = 0;
				x += Input.GetAxis ("Mouse X") * xSpeed * 0.02f;//visual angle
												
				y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f;
				if (transform.position.y < 1) {
						transform.position = new Vector3 (Mathf.Clamp (transform.position.x, rot.x, 10000), Mathf.Clamp (transform.position.y, 1, 10000), Mathf.Clamp (transform.position.z, 1, 10000));
				}
				once = true;
			}
		}
		// Records the camera position whenever its height lies between 0.99 and 1.01.
		if (transform.position.y < 1.01f) {
			if(transform.position.y>0.99f)
			{rot = transform.position;
			}
		}
		if (target.transform.position.y < 1) {
			transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, 1, 10000), transform.position.z);
		}
		transform.position=new Vector3 (transform.position.x,Mathf.Clamp(transform.position.y,1,10000),transform.position.z);
	}
	/// <summary>
	/// Turns the goal angles by the wrapped difference between tempModel1's Euler angles and the
	/// camera's. Both factors come to 1 (0.2*250/50 and 0.2*120/24). Example: tempModel1 yaw 90 and
	/// camera yaw 300 give -210, wrapped to 150, so x grows by 150. Resetting t and setting once
	/// start the eased turn in Judge.
	/// </summary>
	void SceneConversion()//场景转换中的旋转功能
	{
		speed = 3;
		t = 0;
		D_value_y = tempModel1.transform.localRotation.eulerAngles.y - transform.localRotation.eulerAngles.y;
		if (D_value_y > 180) {
			D_value_y = D_value_y - 360;
		} 
		if (D_value_y < -180) {
			
			D_value_y = D_value_y + 360;
		}
		x += 0.2f * xSpeed * D_value_y / 50;//visual angle
										
		D_value_x = tempModel1.transform.localRotation.eulerAngles.x - transform.localRotation.eulerAngles.x;
		
		
		if (D_value_x > 180) {
			D_value_x = D_value_x - 360;
			
		} 
		
		if  (D_value_x < -180) {
			D_value_x = D_value_x + 360;
			
		}
		y += 0.2f * ySpeed * D_value_x / 24;
		once=true;
	}
	//场景转换
	//ray模型
	RaycastHit hit;
	/// <summary>
	/// Fallback deltas that undo tempModel's pitch and roll.
	/// </summary>
	float Rotate_x;
	float Rotate_z;
	/// <summary>
	/// Nearest multiples of 90 chosen by reform, kept between calls.
	/// </summary>
	int snapX;
	int snapY;
	int snapZ;
	float rot_x;
	/// <summary>
	/// On a left press off the UI, casts a ray from the corner camera. A hit on any cone or the Box
	/// first snaps tempModel to right angles. Then, depending on tempModel's current face, a
	/// clicked cone sets tempModel1 to a fixed view, tweens tempModel toward it over 0.3 s, and
	/// turns the camera through SceneConversion.
	/// </summary>
	private void MouseClick()
	{
		if (!EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0)) 
		{
            Ray ray = tempcamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast (ray, out hit))
			{
				if (hit.transform.gameObject.name == "Cone_X" || hit.transform.gameObject.name == "Cone_-X"||hit.transform.gameObject.name == "Cone_Y" || hit.transform.gameObject.name == "Cone_-Y"||hit.transform.gameObject.name == "Cone_Z" || hit.transform.gameObject.name == "Cone_-Z"||hit.transform.gameObject.name == "Box") {
					reform();
				}
				// These branches run only when at least one of tempModel's Euler angles is an
				// exact multiple of 90, and they run for any hit object, not just the cones.
				if(tempModel.transform.localRotation.eulerAngles.x%90==0||tempModel.transform.localRotation.eulerAngles.y%90==0||tempModel.transform.localRotation.eulerAngles.z%90==0)
				{

				// Every branch maps each cone to the same tempModel1 view: Cone_-Y 270,0,0; Cone_Y
				// 90,0,0; Cone_Z 0,180,0; Cone_-Z 0,0,0; Cone_X 0,90,0; Cone_-X 0,270,0. Only
				// tempModel's relative tween depends on the current face. At yaw 90, only the Y
				// and Z cones act.
				if (tempModel.transform.localRotation == Quaternion.Euler(0.0f, 90.0f, 0.0f)) {
					
								if (hit.transform.gameObject.name == "Cone_-Y") {
										tempModel1.transform.localRotation = Quaternion.Euler (270, 0, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (-90, -90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
										
								} else if (hit.transform.gameObject.name == "Cone_Y") {
										tempModel1.transform.localRotation = Quaternion.Euler (90, 0, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (90, -90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								if (hit.transform.gameObject.name == "Cone_Z") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 180, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (0, 90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								} else if (hit.transform.gameObject.name == "Cone_-Z") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 0, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (0, -90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								// Runs right after the tween starts, snapping tempModel's current
								// rotation to right angles.
								reform ();
						} else if (tempModel.transform.localRotation == Quaternion.Euler (new Vector3 (0.0f, 180f, 0f))) {


								// At yaw 180, only the Y and X cones act.
								if (hit.transform.gameObject.name == "Cone_-Y") {
										tempModel1.transform.localRotation = Quaternion.Euler (270, 0, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (-90, 180, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								} else if (hit.transform.gameObject.name == "Cone_Y") {
										tempModel1.transform.localRotation = Quaternion.Euler (90, 0, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (90, 180, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								if (hit.transform.gameObject.name == "Cone_X") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 90, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (0, -90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								} else if (hit.transform.gameObject.name == "Cone_-X") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 270, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (0, 90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								reform ();



						}
							else if (tempModel.transform.localRotation.eulerAngles.x==0&&tempModel.transform.localRotation.eulerAngles.y>269.5f&&tempModel.transform.localRotation.eulerAngles.y<271.5f&&tempModel.transform.localRotation.eulerAngles.z==0) {	
			
										// This face is matched by a yaw range of 269.5 to 271.5
										// with zero pitch and roll, not by exact equality; here
										// the Y and Z cones act.
										if (hit.transform.gameObject.name == "Cone_-Y") {
												tempModel1.transform.localRotation = Quaternion.Euler (270, 0, 0);
												tempModel.transform.DOLocalRotate (new Vector3 (-90, 90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
												SceneConversion ();
										} else if (hit.transform.gameObject.name == "Cone_Y") {
												tempModel1.transform.localRotation = Quaternion.Euler (90, 0, 0);
												tempModel.transform.DOLocalRotate (new Vector3 (90, 90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
												SceneConversion ();
										}
										if (hit.transform.gameObject.name == "Cone_Z") {
												tempModel1.transform.localRotation = Quaternion.Euler (0, 180, 0);
												tempModel.transform.DOLocalRotate (new Vector3 (0, -90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
												SceneConversion ();
										} else if (hit.transform.gameObject.name == "Cone_-Z") {
												tempModel1.transform.localRotation = Quaternion.Euler (0, 0, 0);
												tempModel.transform.DOLocalRotate (new Vector3 (0, 90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
												SceneConversion ();
										}
										reform ();
										}
						else if (tempModel.transform.localRotation == Quaternion.Euler (0.0f, 0.0f, 0.0f)|| tempModel.transform.localRotation == Quaternion.Euler (0.0f, 360f, 0.0f)) {

								// At yaw 0 or 360, the Y and X cones act.
								if (hit.transform.gameObject.name == "Cone_-Y") {
										
										tempModel1.transform.localRotation = Quaternion.Euler (270, 0, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (-90, 0, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
										
								} else if (hit.transform.gameObject.name == "Cone_Y") {
										tempModel1.transform.localRotation = Quaternion.Euler (90, 0, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (90, 0, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								if (hit.transform.gameObject.name == "Cone_X") {
										
										tempModel1.transform.localRotation = Quaternion.Euler (0, 90, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (0, 90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								} else if (hit.transform.gameObject.name == "Cone_-X") {
									
										tempModel1.transform.localRotation = Quaternion.Euler (0, 270, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (0, -90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								reform ();
						} else if (tempModel.transform.localRotation == Quaternion.Euler (new Vector3 (270f, 0f, 0f))|| tempModel.transform.localRotation == new Quaternion(-0.7f, 0, 0,0.7f)) {
								// At pitch 270, also matched by an approximate quaternion, the Z
								// and X cones act, and each tween includes +90 pitch.
								if (hit.transform.gameObject.name == "Cone_Z") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 180, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (90, 180, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								} else if (hit.transform.gameObject.name == "Cone_-Z") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 0, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (90, 0, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								if (hit.transform.gameObject.name == "Cone_X") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 90, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (90, 90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								} else if (hit.transform.gameObject.name == "Cone_-X") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 270, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (90, -90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								
								reform ();
						} else if (tempModel.transform.localRotation == Quaternion.Euler (new Vector3 (90f, 0f, 0f))) {
								
								// At pitch 90, the Z and X cones act, and each tween includes -90
								// pitch.
								if (hit.transform.gameObject.name == "Cone_Z") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 180, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (-90, 180, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								} else if (hit.transform.gameObject.name == "Cone_-Z") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 0, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (-90, 0, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								if (hit.transform.gameObject.name == "Cone_X") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 90, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (-90, 90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								} else if (hit.transform.gameObject.name == "Cone_-X") {
										tempModel1.transform.localRotation = Quaternion.Euler (0, 270, 0);
										tempModel.transform.DOLocalRotate (new Vector3 (-90, -90, 0), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
										SceneConversion ();
								}
								
								reform ();
						} else {
								
								// Fallback for any other orientation: undo pitch and roll. Pitch
								// 30 gives 330, which wraps to -30; pitch 300 gives 60. tempModel1
								// turns by the same amount at once, and dengyu later copies
								// tempModel's final rotation into it.
								Rotate_x = 360 - tempModel.transform.localRotation.eulerAngles.x;
								Rotate_z = 360 - tempModel.transform.localRotation.eulerAngles.z;
								if (Rotate_x > 180) {
										Rotate_x -= 360;
								}
								if (Rotate_z > 180) {
										Rotate_z -= 360;
								}
								tempModel1.transform.Rotate (new Vector3 (Rotate_x, 0, Rotate_z));
								tempModel.transform.DOLocalRotate (new Vector3 (Rotate_x, 0, Rotate_z), 0.3f).SetRelative().SetLoops (1).SetEase (Ease.Linear);
								SceneConversion ();
								dengyu = true;
						}
				}
					
		}
		}
	}

	/// <summary>
	/// Snaps each Euler component of tempModel to the nearest of 0, 90, 180 or 270 using 45-degree
	/// bands; for example, 100 goes to 90 and 330 goes to 0.
	/// </summary>
	private void reform()//使视角大小在0到360之间//Make the size of the viewing angle minus or equal to 360
	{
				if (tempModel.transform.localRotation.eulerAngles.x % 360 >= 315 && tempModel.transform.localRotation.eulerAngles.x % 360 < 360 || tempModel.transform.rotation.eulerAngles.x % 360 >= 0 && tempModel.transform.localRotation.eulerAngles.x % 360 < 45) {
						snapX = 0;
				} else if (tempModel.transform.localRotation.eulerAngles.x % 360 >= 45 && tempModel.transform.localRotation.eulerAngles.x % 360 < 135) {
						snapX = 90;
				} else if (tempModel.transform.localRotation.eulerAngles.x % 360 >= 135 && tempModel.transform.localRotation.eulerAngles.x % 360 < 225) {
						snapX = 180;
				} else if (tempModel.transform.localRotation.eulerAngles.x % 360 >= 225 && tempModel.transform.localRotation.eulerAngles.x % 360 < 315) {
						snapX = 270;
				}
				if (tempModel.transform.localRotation.eulerAngles.y % 360 >= 315 && tempModel.transform.localRotation.eulerAngles.y % 360 < 360 || tempModel.transform.localRotation.eulerAngles.y % 360 >= 0 && tempModel.transform.localRotation.eulerAngles.y % 360 < 45) {
						snapY = 0;
				} else if (tempModel.transform.localRotation.eulerAngles.y % 360 >= 45 && tempModel.transform.localRotation.eulerAngles.y % 360 < 135) {
						snapY = 90;
				} else if (tempModel.transform.localRotation.eulerAngles.y % 360 >= 135 && tempModel.transform.localRotation.eulerAngles.y % 360 < 225) {
						snapY = 180;
				} else if (tempModel.transform.localRotation.eulerAngles.y % 360 >= 225 && tempModel.transform.localRotation.eulerAngles.y % 360 < 315) {
						snapY = 270;
				}
				if (tempModel.transform.localRotation.eulerAngles.z % 360 >= 315 && tempModel.transform.localRotation.eulerAngles.z % 360 < 360 || tempModel.transform.localRotation.eulerAngles.z % 360 >= 0 && tempModel.transform.localRotation.eulerAngles.z % 360 < 45) {
						snapZ = 0;
				} else if (tempModel.transform.localRotation.eulerAngles.z % 360 >= 45 && tempModel.transform.localRotation.eulerAngles.z % 360 < 135) {
						snapZ = 90;
				} else if (tempModel.transform.localRotation.eulerAngles.z % 360 >= 135 && tempModel.transform.localRotation.eulerAngles.z % 360 < 225) {
						snapZ = 180;
				} else if (tempModel.transform.localRotation.eulerAngles.z % 360 >= 225 && tempModel.transform.localRotation.eulerAngles.z % 360 < 315) {
						snapZ = 270;
				}
				tempModel.transform.localRotation = Quaternion.Euler (snapX, snapY, snapZ);
		}
	//ray选中主模型物体，并改变颜色//Select the object of the main model and change its colour
	private void ModelColor()
	{
        // Hover highlight: each frame, the cone under the mouse in the corner camera turns yellow
        // and the rest return to their default colours (X red, Y green, Z blue, negative cones
        // grey).
        Ray ray = tempcamera.GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
		RaycastHit colorHit;
		if (Physics.Raycast (ray, out colorHit))
		{
				
				if (colorHit.transform.gameObject.name == "Cone_X")
				{
						Cone_X.transform.GetComponent<Renderer>().material.color = Color.yellow;
				} else 
				{
						Cone_X.transform.GetComponent<Renderer>().material.color = Color.red;
				}
				if (colorHit.transform.gameObject.name == "Cone_Y")
				{
						Cone_Y.transform.GetComponent<Renderer>().material.color = Color.yellow;
				} else 
				{
						Cone_Y.transform.GetComponent<Renderer>().material.color = Color.green;
				}
				if (colorHit.transform.gameObject.name == "Cone_Z")
				{
						Cone_Z.transform.GetComponent<Renderer>().material.color = Color.yellow;
				} else 
				{
						Cone_Z.transform.GetComponent<Renderer>().material.color = Color.blue;
				}
				if (colorHit.transform.gameObject.name == "Cone_-X")
				{
						Cone__X.transform.GetComponent<Renderer>().material.color = Color.yellow;
				} else 
				{
						Cone__X.transform.GetComponent<Renderer>().material.color = Color.grey;
				}
				if (colorHit.transform.gameObject.name == "Cone_-Y")
				{
						Cone__Y.transform.GetComponent<Renderer>().material.color = Color.yellow;
				} else 
				{
						Cone__Y.transform.GetComponent<Renderer>().material.color = Color.grey;
				}
				if (colorHit.transform.gameObject.name == "Cone_-Z")
				{
						Cone__Z.transform.GetComponent<Renderer>().material.color = Color.yellow;
				} else 
				{
						Cone__Z.transform.GetComponent<Renderer>().material.color = Color.grey;
				}
		} else		//什么都没指到：锥体都回到原色
		{
				// When nothing is under the mouse, all six cones go back to their default colours.
				Cone_X.transform.GetComponent<Renderer>().material.color = Color.red;
				Cone_Y.transform.GetComponent<Renderer>().material.color = Color.green;
				Cone_Z.transform.GetComponent<Renderer>().material.color = Color.blue;
				Cone__X.transform.GetComponent<Renderer>().material.color = Color.grey;
				Cone__Y.transform.GetComponent<Renderer>().material.color = Color.grey;
				Cone__Z.transform.GetComponent<Renderer>().material.color = Color.grey;
		}
	}

	//判断
	private Vector3 oldPosition;
	/// <summary>
	/// Runs the timed follow-ups, the LeftControl mode switch, the eased turn, and keyboard or
	/// UI-arrow moves.
	/// </summary>
	private void Judge()
	{
		
		if (dengyu) {
			elapsed=elapsed+Time.deltaTime;
			// 0.4 s after a fallback click, tempModel1 takes tempModel's rotation; by then the 0.3
			// s tween has ended.
			if(elapsed>=0.4)
			{
				tempModel1.transform.localRotation = tempModel.transform.localRotation;
				dengyu=false;
				elapsed=0f;
			}
		
		}
		// For 0.3 s after Location, CameraTran runs each frame so the camera follows target's 0.2
		// s move.
		if (location) {
			elapsed=elapsed+Time.deltaTime;
			if(elapsed<0.3)
			{
				CameraTran();
			}else{
				elapsed=0f;
				location=false;
			}

		}

        // Keeps the camera in place while re-syncing target to the orbit, provided the angles are
        // already settled. Example: the camera is at (0,5,-10) and the first Camerarotate moves it
        // to (0,5,-8). Target then shifts by (0,0,-2), and the second Camerarotate returns the
        // camera to (0,5,-10).
        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
			oldPosition=transform.position;

			Camerarotate(true);
			target.position=new Vector3(target.position.x-transform.position.x+oldPosition.x,target.position.y-transform.position.y+oldPosition.y,target.position.z-transform.position.z+oldPosition.z);

			Camerarotate(true);
		}
		// Odd counts switch to orbit mode through PatterPersp; even counts switch to free mode
		// through PatternIso.
		if (Input.GetKeyUp (KeyCode.LeftControl)) {
			if(ctrlPressCount%2==0)
			{
				PatternIso();
				ctrlPressCount++;
			}else
			{
				PatterPersp();
				ctrlPressCount++;
			}
		}
		// A hit on the UI layer within 1000 units, cast from the camera found by name, stops the
		// rest of Judge, so neither the eased turn nor the WASD moves happen that frame.
		Ray ray = GameObject.Find("ForwardCamera").GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
		RaycastHit hitInfo;
		if(Physics.Raycast(ray,out hitInfo, 1000, uiMask.value))//当鼠标在ui按钮上时让摄像机不再移动
		{
			return;
		}
		Vector3 point=GameObject.Find("ForwardCamera").GetComponent<Camera>().ScreenToViewportPoint (Input.mousePosition);
		// With the mouse outside that camera's viewport, Judge stops unless an eased turn is still
		// running.
		if(point.x<0||point.x>=1||point.y<0||point.y>=1)
		{
			if(!once)
				return;
		}
		if(once)//使摄像机不超出场景
		{
			// Clears once when both angles are within 0.1 degree of the goal, yet still calls
			// Camerarotate this frame to finish the step.
			if (Mathf.Abs (x1 - x) < 0.1f && Mathf.Abs (y1 - y) < 0.1f) {
				once = false;
			}
			Camerarotate (true);
		} 
		//ui移动
		if(!pattern)
		{
			// && binds tighter than ||, so this fires for W off the UI, or for the up arrow button
			// selected while ui_test is set. W and S exclude each other, as do A and D, but one of
			// each can apply in the same frame.
			if (!EventSystem.current.IsPointerOverGameObject() && Input.GetKey (KeyCode.W)||EventSystem.current.currentSelectedGameObject==ui_up&&ui_test)
			{

				// Below height 1 the camera is lifted to 1 and Judge returns, so the remaining
				// keys are skipped.
				if (transform.position.y < 1) 
				{
						transform.position = new Vector3 (transform.position.x, 1, transform.position.z);
						return;
				}
				

				// Orbit mode moves target at 5 units per second along its own axes, which match
				// the camera's after the previous move; the camera then follows on its orbit.
				target.Translate(Vector3.forward*Time.deltaTime*5);
				target.rotation = transform.rotation;

				target.position = new Vector3 (target.position.x,target.position.y,target.position.z);
				Camerarotate (true);

			}else if (!EventSystem.current.IsPointerOverGameObject() && Input.GetKey (KeyCode.S)||EventSystem.current.currentSelectedGameObject==ui_down&&ui_test)
			{
					if (transform.position.y < 1) 
					{
							transform.position = new Vector3 (transform.position.x, 1, transform.position.z);
							return;
					}
					target.Translate(Vector3.forward*Time.deltaTime*(-5));
					target.rotation = transform.rotation;

					target.position = new Vector3 (target.position.x,target.position.y,target.position.z);
					Camerarotate (true);
			}
			if (!EventSystem.current.IsPointerOverGameObject() && Input.GetKey (KeyCode.A)||EventSystem.current.currentSelectedGameObject==ui_left&&ui_test) 
			{
					if (transform.position.y < 1) 
					{
							transform.position = new Vector3 (transform.position.x, 1, transform.position.z);
							return;
					}
					target.Translate(Vector3.left*Time.deltaTime*5);
					target.rotation = transform.rotation;

					target.position = new Vector3 (target.position.x,target.position.y,target.position.z);
					Camerarotate (true);
			}
			else if (!EventSystem.current.IsPointerOverGameObject() && Input.GetKey (KeyCode.D)||EventSystem.current.currentSelectedGameObject==ui_right&&ui_test)
			{
					if (transform.position.y < 1) 
					{
							transform.position = new Vector3 (transform.position.x, 1, transform.position.z);
							return;
					}
					target.Translate(Vector3.left * Time.deltaTime*(-5));
					target.rotation = transform.rotation;

					target.position = new Vector3 (target.position.x,target.position.y,target.position.z);
					Camerarotate (true);	
			}
		}else
		{
			if (!EventSystem.current.IsPointerOverGameObject() && Input.GetKey (KeyCode.W)||EventSystem.current.currentSelectedGameObject==ui_up&&ui_test)
			{
				
				// Free mode moves the camera itself at 5 units per second, after holding its
				// height at 1 or more.
				transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, 1.0f, 100000.0f), transform.position.z);
				transform.Translate(Vector3.forward * Time.deltaTime * 5);			
			
			}else if (!EventSystem.current.IsPointerOverGameObject() && Input.GetKey (KeyCode.S)||EventSystem.current.currentSelectedGameObject==ui_down&&ui_test)
			{
				transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, 1.0f, 100000.0f), transform.position.z);
				transform.Translate(Vector3.forward * Time.deltaTime*(-5));
			}
			if (!EventSystem.current.IsPointerOverGameObject() && Input.GetKey (KeyCode.A)||EventSystem.current.currentSelectedGameObject==ui_left&&ui_test) 
			{
				
				transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, 1.0f, 100000.0f), transform.position.z);
				transform.Translate(Vector3.left * Time.deltaTime*5);
				
			}
			else if (!EventSystem.current.IsPointerOverGameObject() && Input.GetKey (KeyCode.D)||EventSystem.current.currentSelectedGameObject==ui_right&&ui_test)
			{
				
				transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, 1.0f, 100000.0f), transform.position.z);
				transform.Translate(Vector3.left * Time.deltaTime*(-5));
				
			}
		}
		
	}
	/// <summary>
	/// Places the corner camera in the top-right tenth of this camera's viewport: for a rect of
	/// (0,0,1,1) it gets (0.9,0.9,0.1,0.1).
	/// </summary>
	private void CameraPosition()
	{
		tempcamera.transform.GetComponent<Camera>().rect = new Rect(GetComponent<Camera>().rect.width + GetComponent<Camera>().rect.x - GetComponent<Camera>().rect.width * 0.1f,
		                                                            GetComponent<Camera>().rect.y + GetComponent<Camera>().rect.height - GetComponent<Camera>().rect.height * 0.1f,
		                                                            GetComponent<Camera>().rect.width * 0.1f,
		                                                            GetComponent<Camera>().rect.height * 0.1f);
	}
    /// <summary>
    /// Objects toggled by the mode switch: Iso is shown in orbit mode and Persp in free mode.
    /// </summary>
    public GameObject Iso;
    public GameObject Persp;
	/// <summary>
	/// Switches to free mode after saving the current camera-target distance.
	/// </summary>
	public void PatternIso()
	{
		distance = Vector3.Distance(transform.position, target.position);
		pattern = true;
        Iso.SetActive(false);
		Persp.SetActive(true);
	}
	/// <summary>
	/// Switches to orbit mode after saving the current distance, so the next Camerarotate keeps the
	/// camera at its present range.
	/// </summary>
	public void PatterPersp()
	{
		distance = Vector3.Distance(transform.position, target.position);
		pattern = false;
		Iso.SetActive(true);
		Persp.SetActive(false);
	}
	//定位
	bool location;
	/// <summary>
	/// Largest component of the size passed to Location.
	/// </summary>
	float zhi;
	/// <summary>
	/// Tweens target to PassPosition over 0.2 s as a relative move, with the height held to
	/// 1..10000. Sets the orbit radius to twice the largest size component and starts the 0.3 s
	/// follow in Judge. Example: size (2,5,3) gives distance 10.
	/// </summary>
	public void Location(Vector3 PassPosition,Vector3 size)
	{
		if (size.x > size.y)
				zhi = size.x;
		else
				zhi = size.y;
		if (zhi < size.z)
				zhi = size.z;
		
		PassPosition=new Vector3(PassPosition.x,Mathf.Clamp(PassPosition.y,1,10000),PassPosition.z);
		target.transform.DOLocalMove(new Vector3(PassPosition.x-target.transform.position.x,PassPosition.y-target.transform.position.y,PassPosition.z-target.transform.position.z), 0.2f).SetRelative().SetLoops (1).SetEase (Ease.Linear); //DOTween自动支持
		
		location=true;
		// RightMouseRotate re-measures distance each frame, so this value takes hold through the
		// CameraTran calls Judge makes earlier in the same Update.
		distance = zhi*2;
	}
}
