/*
 * Drives the title screen. Start fills the text fields from saved play records, spawns a random
 * number of dangomusi, and starts a coroutine that copies the saved high score to the clipboard
 * when C is pressed. Update is a state machine. In Title, Z toggles between the orbiting back
 * camera and a first-person walker, the input axes steer whichever is active, Space loads the
 * tutorial scene additively and Shift loads the credit scene. In Tutorial, Space hands the main
 * scene to SceneChanger and Z returns to Title. In Credit, Z returns to Title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.Numerics;

public class TitleController : MonoBehaviour
{
	public Camera mainCamera;
	public MoveTargetCamera backCamera;
	public Camera uiCamera;
	public AudioSource selectSE;
	public AudioSource selectSE2;
	public AudioSource cancelSE;

	/// <summary>
	/// Each spawn picks from rareDangomusiPrefabs with probability rareRate and otherwise from
	/// dangomusiPrefabs, so whichever list is picked must not be empty.
	/// </summary>
	public List<GameObject> dangomusiPrefabs = new List<GameObject>();
	public List<GameObject> rareDangomusiPrefabs = new List<GameObject>();
	public float rareRate = 0.1f;
	/// <summary>
	/// With chance extremeSizeRate, a spawn's scale is also divided by extreamSize (chance
	/// smallRateInExtreamSize) or else multiplied by it.
	/// </summary>
	public float extreamSize = 10.0f;
	public float extremeSizeRate = 0.01f;
	public float smallRateInExtreamSize = 0.7f;
	public Rect spawnArea = new Rect();
	public int maxDangomusiCount = 200;
	public int minDangomusiCount = 50;
	public float maxDangomusiSize = 1.5f;
	public float minDangomusiSize = 0.5f;
	LinkedList<TitleDangomusi> dangomusis_ = new LinkedList<TitleDangomusi>();

	enum MoveMode
	{
		ThirdPerson,
		FirstPerson
	}
	
	public PlayerWalk firstPersonDangomusi;

	public Text highScoreText;
	public Text maxComboText; // normal mode
	public Text destroyCountText;
	public Text deadCountText;
	public Text maxSurviveTimeText;
	public Text hsSopyableLabel;
	
	/// <summary>
	/// Starts as ThirdPerson, the enum's first value, because fields default to zero.
	/// </summary>
	MoveMode move_mode_;

	enum State
	{
		Title,
		Tutorial,
		Credit,
		Other
	}
	
	/// <summary>
	/// Starts as Title for the same reason.
	/// </summary>
	State state_;

	// Use this for initialization
	void Start ()
	{
		SetPlayRecordToText();
		// The int overload of Random.Range excludes its upper bound, hence the +1 that makes
		// maxDangomusiCount reachable.
		GenerateDangomusis(UnityEngine.Random.Range(minDangomusiCount, maxDangomusiCount+1));

		// Runs every frame for the object's lifetime whatever state_ is, so C also works during
		// the tutorial and credit.
		StartCoroutine("CopyHighScoreToClipBoardProc");
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(state_)
		{
		case State.Title:
			switch(move_mode_)
			{
			case MoveMode.ThirdPerson:
				//解除
				if(Input.GetKeyDown(KeyCode.Z))
				{
					// The walker and the two cameras swap active flags, so only one view is live.
					firstPersonDangomusi.gameObject.SetActive(true);
					mainCamera.gameObject.SetActive(false);
					backCamera.gameObject.SetActive(false);
					move_mode_ = MoveMode.FirstPerson;
				}
						
				//背面
				//回転
				float hori_axis = Input.GetAxis("Horizontal");
				// The horizontal axis turns the back camera at up to 80 degrees per second;
				// positive input lowers directionDeg.
				backCamera.directionDeg -= hori_axis * 80f * Time.deltaTime;
		
				//距離を変更
				float vert_axis = Input.GetAxis("Vertical");
				// The vertical axis changes radius at up to 20 units per second, and the result is
				// clamped to 0.01–50.
				backCamera.radius -= vert_axis * 20f * Time.deltaTime;
				if(backCamera.radius < 0.01f)
				{
					backCamera.radius = 0.01f;
				}
				else if(backCamera.radius > 50f)
				{
					backCamera.radius = 50f;
				}
				break;
			case MoveMode.FirstPerson:
				//解除
				if(Input.GetKeyDown(KeyCode.Z))
				{
					firstPersonDangomusi.gameObject.SetActive(false);
					mainCamera.gameObject.SetActive(true);
					backCamera.gameObject.SetActive(true);
					move_mode_ = MoveMode.ThirdPerson;
				}
				
				//前方
				firstPersonDangomusi.InputAxis(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
				break;
			default:
				break;
			}
			
			// Checked after the mode block, so these keys work from either mode. Space forces
			// ThirdPerson with only the back camera active before the tutorial loads on top.
			if(Input.GetKeyDown(KeyCode.Space))
			{
				mainCamera.gameObject.SetActive(false);
				uiCamera.gameObject.SetActive(false);
				firstPersonDangomusi.gameObject.SetActive(false);
				backCamera.gameObject.SetActive(true);
				move_mode_ = MoveMode.ThirdPerson;
				selectSE.Play();
				state_ = State.Tutorial;
				// An additive load keeps this scene and its spawned dangomusi alive underneath.
				SceneManager.LoadScene ("tutorial", LoadSceneMode.Additive);
			}
			//クレジットに移行
			else if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
			{
				selectSE.Play();
				state_ = State.Credit;
				SceneManager.LoadScene("credit", LoadSceneMode.Additive);
			}
			break;
		case State.Tutorial:
			if(Input.GetKeyDown(KeyCode.Space))
			{
				selectSE2.Play();
				state_ = State.Other;
				// Other is ignored by Update, so further key presses do nothing while the scene
				// change runs.
				SceneChanger.ChangeScene("main");
			}
			else if(Input.GetKeyDown(KeyCode.Z))
			{
				// Re-enables the cameras hidden by the Space step. The walker stays off and the
				// back camera stays on, which matches ThirdPerson.
				mainCamera.gameObject.SetActive(true);
				uiCamera.gameObject.SetActive(true);
				cancelSE.Play();
				state_ = State.Title;
				SceneManager.UnloadScene("tutorial");
			}
			break;
		case State.Credit:
			if(Input.GetKeyDown(KeyCode.Z))
			{
				// Entering Credit did not touch the cameras, so returning only needs to unload the
				// scene.
				cancelSE.Play();
				state_ = State.Title;
				SceneManager.UnloadScene("credit");
			}
			break;
		default:
			break;
		}
	}

	void GenerateDangomusis(int count)
	{
		for(int i = 0; i < count; i++)
		{
			GenerateDangomusi();
		}
	}

	void GenerateDangomusi()
	{
		// 確率で生成座標を生成
		Vector3 pos = GetSpawnPosition();
		GameObject dango_obj = CreateRandomDangomusi();
		dango_obj.transform.position = pos;
		
		// 回転はとりあえずランダムに生成
		Vector3 rot = dango_obj.transform.eulerAngles;
		rot.z = UnityEngine.Random.Range(0,360);
		dango_obj.transform.eulerAngles = rot;
		
		// 大きさはランダムと、さらに低確率でextream
		float scale = UnityEngine.Random.Range(minDangomusiSize, maxDangomusiSize);
		if(UnityEngine.Random.Range(0f, 1f) < extremeSizeRate)
		{
			// For example, a base scale of 1.0 with extreamSize 10 becomes 0.1 or 10.
			scale *= UnityEngine.Random.Range(0f, 1f) < smallRateInExtreamSize ? 1.0f/extreamSize : extreamSize;
		}
		dango_obj.transform.localScale = new Vector3(1,1,1) * scale;
		// Mass grows with the cube of scale, so scale 2 multiplies the prefab's mass by 8.
		dango_obj.GetComponent<Rigidbody2D>().mass *= (scale*scale*scale);
		
		dangomusis_.AddFirst(dango_obj.GetComponent<TitleDangomusi>());
	}

	Vector3 GetSpawnPosition()
	{
		Vector3 ret = new Vector3();
		// Float Random.Range includes both ends; z stays 0.
		ret.x = UnityEngine.Random.Range(spawnArea.xMin, spawnArea.xMax);
		ret.y = UnityEngine.Random.Range(spawnArea.yMin, spawnArea.yMax);
		return ret;
	}

	GameObject CreateRandomDangomusi()
	{
		float rate = UnityEngine.Random.Range(0f, 1f);
		// With rareRate 0.1, about one spawn in ten is rare.
		if(rate < rareRate)
		{
			return Instantiate(rareDangomusiPrefabs[UnityEngine.Random.Range(0, rareDangomusiPrefabs.Count)]);
		}
		return Instantiate(dangomusiPrefabs[UnityEngine.Random.Range(0, dangomusiPrefabs.Count)]);
	}
	
	void SetPlayRecordToText()
	{
		// Each record shows 0 when nothing has been saved under its key yet.
		highScoreText.text = PlayerPrefExtend.GetBigInteger(GameConstant.highScoreSaveKey, 0).ToString();
		maxComboText.text = PlayerPrefExtend.GetULong(GameConstant.maxComboSaveKey, 0).ToString();
		destroyCountText.text = PlayerPrefs.GetInt(GameConstant.totalDestroyCountSaveKey, 0).ToString()+"匹";
		deadCountText.text = PlayerPrefs.GetInt(GameConstant.totalDeadDangomusiCountSaveKey, 0).ToString()+"匹";
		// One decimal place, so 12.345 becomes "12.3".
		maxSurviveTimeText.text = PlayerPrefs.GetFloat(GameConstant.maxSurviveTimeSaveKey, 0f).ToString("0.0")+"秒";
	}
	
	IEnumerator CopyHighScoreToClipBoardProc()
	{
		while(true)
		{
			if(Input.GetKeyDown(KeyCode.C))
			{
				// Copies the decimal form of the high score, not the hex text stored in
				// PlayerPrefs.
				GUIUtility.systemCopyBuffer = PlayerPrefExtend.GetBigInteger(GameConstant.highScoreSaveKey, 0).ToString();
				hsSopyableLabel.text = "コピーしました。貼り付けたいところでCtrl+V。\nまたは右クリックメニューから貼り付けられるよ。";
			}
			// Yields every frame so GetKeyDown is polled once per frame.
			yield return null;
		}
	}
}
