using UnityEngine;
using SimpleSQL;
using Boomlagoon.JSON;
using UnityEngine.UI;

/// <summary>
/// 게임 매니저.
/// </summary>
/// 게임 시작 및 게임 끝, 게임 중의 처리에 필요한 전역 변수를 저장
/// 게임 시작 및 끝 등의 조건에서 각 공용 변수와 로컬 변수의 사용으로 여러 TM의 처리 및 참조
public class GameManager : MonoBehaviour
{
	// 보유 골드
	public static int Gold;

	// 현재 사용하는 차량 배열 번호.
	[HideInInspector]
	public int ChrNum;
	// 현재 플레이 중인 게임 배열 번호.
	[HideInInspector]
	public int _selectedLev;
	// 둑독되는 CM 광고 다이얼로그 카운트
	[HideInInspector]
	public int _CMCount;
	// 둑독되는 전면 광고 다이얼로그 카운트
	[HideInInspector]
	public int _admobCount;
	// 맵 배열 번호.
	[HideInInspector]
	public int _currentlvl;
	// 게임 플레이 중 랩 카운트
	public static int HighLapCount;

	// 각 차량마다의 스피드, 회전, 슬로우존 감소 속도 값 등을 가지고 있음
	public float[] _changeSpdValue;
	public float[] _changeRotValue;
	public float[] _changeSlowValoValue;
	public float[] _changeDriftFactorBonus;
	// 현재 맵의 최고 랩 타임
	public static float _currentMapBestLapTime;
	// 게임 플레이 중, 특정 상황에서 획득하는 금화 차량 플래그
	public static bool isCoinCarMode;

	// 게임 진행 여부, 죽으면 게임 중지
	public bool playerDead = true;
	// 레디파티클 진행여부 레디파티클시 조작 제한
	public bool readyToDrive = true;
	//뮤트여부
	public bool _SoundOn = true;

	// 죽었을 때 각종 처리 함수 실행
	public static PlayerDead OnPlayerDead;
	// 게임을 계속 할 때 각종 처리 함수 실행
	public static PlayerRespawn OnPlayerRespawn;
	// 게임 첫 시작 시 각종 처리 함수 실행
	public static PlayerOnStart OnPlayerStartScene;
	// 완주했을 때 각종 처리 함수 실행
	public static PlayerOnBlockEnd OnPlayerEndLev;
	// 씬 조인 시 각종 처리 함수 실행
	public static PlayerOnJoinGameScene OnPlayerJoinGameScene;
	// 씬 조인 후 각종 처리 함수 실행
	public static PlayerOnJoinMainScene OnPlayerJoinMainScene;

	// 리소스 로더와 연결되어 리소스 로더에서 맵을 불러오는 플래그
	public static int mapResourceIndex;
	// 리소스 로더 연결 스카이박스 설정 플래그
	public static int skyboxIndex;
	// 각 맵의 클리어 여부를 판별
	public static bool[] mapArray = new bool[100];
	// 현재 맵의 블록 진행 정도, 골목길 과정 등을 판별
	public static int LapCount = 0;
	// 각 차량의 보유 여부
	public static bool[] ChrArray = new bool[30];

	private static bool created;

	// 광고 처리 시
	public static int adsCount = 4;

	// 애드몹을 띄우는 횟수
	public static int adMobInitCount = 5;
	
	//테스트용
	public bool TestMode;
	public int testnum;
	
	// 광고 끝 로딩했을 때 쓰는 불값
	public static bool mainEntered = false;
	
	// 부활했을 때 사용하는 불값
	public static bool respawned;

	public static bool checkDeadAfterGoal;

	public static bool chartboostEventsAdded = false;

	void Awake()
	{
		// created is static: the first instance is kept across scenes. There is no return after
		// Destroy, so the frame-rate lines below also run for a duplicate.
		if (created == false)
		{
			DontDestroyOnLoad(this.gameObject);
			created = true;
		}

		else
		{
			Destroy(this.gameObject);
		}

		//60frame고정.
		#region Frame-rate setting for Mobile.
		QualitySettings.vSyncCount = 0;
		// targetFrameRate takes effect only with vSyncCount at 0, which is set just above.
		Application.targetFrameRate = 60;
		#endregion
	}

	//로컬 사운드 설정값 읽기, 로컬 값 없으면 기본값 저장
	void Start()
	{
		// A stored 0 means muted and 1 means sound on. Any other value leaves _SoundOn at its
		// default of true. The first run writes 1.
		if (PlayerPrefs.HasKey("sound"))
		{
			Debug.Log("haskey");
			int tempVal = PlayerPrefs.GetInt("sound");

			if (tempVal == 0)
			{
				_SoundOn = false;
			}

			else if (tempVal == 1)
			{
				_SoundOn = true;
			}
		}

		else
		{
			Debug.Log("no has key");
			_SoundOn = true;
			PlayerPrefs.SetInt("sound", 1);
		}
		// SoundManager.SoundInstance must already be assigned when this Start runs.
		SoundManager.SoundInstance.MuteBGM();
	}

	// 겜신 들어갔을 때만 블록 갯수 초기화
	// 게임신 계속 할 때는 따로 호출될 필요 없이 변수에 번호가 할당되어있어서 계속 커짐
	public void JoinedGameScene()
	{
		LapCount = 0;
	}

	// 플레이어 죽음 파악
	void Update()
	{
		// Mirrors playerDead every frame, so checkDeadAfterGoal lags by at most one frame.
		checkDeadAfterGoal = playerDead;
	}

	// 게임매니저에 구조체 배열 속 값을 계속 저장해 활용
	// 이때 _currentlvl 의 enter에 따라 처리하므로 ++x || x++ 자리수를 실수로 바꾸면 배열의 양 끝쪽에서 에러가 발생할 수 있으므로 유의해야함.
	public void LevelUp()
	{
		// _currentlvl is incremented before it indexes mapArray, which has 100 entries, so it must
		// be 98 or less before the call.
		_currentlvl ++;
		LapCount ++;
		// HighLapCount only ever rises, and nothing here resets it.
		if(LapCount > HighLapCount) HighLapCount = LapCount;

		if(!mapArray[_currentlvl]) 
		{
			mapArray[_currentlvl] = true;
		}

		// Runs after the counters change so the saved record uses the new HighLapCount.
		LapTimeManager.Instance.SaveAndResetBestScore();
	}

	// 게임 매니저 초기화.
	//신 입장과 조인 신을 구분하지 않고 초기화된다. 구분은 다른 스크립트에서 처리된다.
	public static void InitGameManager()
	{
		// Clears every static delegate, so handlers from the previous scene stop firing. Scripts
		// in the next scene must subscribe again.
		respawned = false;
		OnPlayerDead 			= null;
		OnPlayerRespawn 		= null;
		OnPlayerStartScene		= null;
		OnPlayerEndLev 			= null;
		OnPlayerJoinGameScene 	= null;
		OnPlayerJoinMainScene = null;
		_UIManager.Instance.GameManagerInit();
	}

	public delegate void 	PlayerDead();
	public delegate void 	PlayerRespawn();
	public delegate void 	PlayerOnStart();
	public delegate void 	PlayerOnBlockEnd();
	public delegate void 	PlayerOnJoinGameScene();
	public delegate void	PlayerOnJoinMainScene();
}
