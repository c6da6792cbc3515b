using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;
using UnityEngine.SceneManagement;
using System;
using Boomlagoon.JSON;

/// <summary>
/// DB 연동 매니저.
/// DB에 저장된 셋팅 값에서 속도, 드리프트 등을 가져옴
/// </summary>
/// 주의사항 : DB 백업 때문에 db.sqlite3 파일 Assets/StreamingAssets 폴더 관리는 각별히 유의해야 함.
/// 위 폴더에 있는 해당 파일을 정식 빌드 전에 백업 해두고, 빌드 후에 다시 파일을 덮어씌우는 형식으로 해야함.
public class DBManager : MonoBehaviour
{
	// 게임의 각종 데이터 값을 조절하는 테이블을 DB에서 가져오는 매니저
	public SimpleSQLManager dbManager;
	private GameManager gameMng;

	public static DBManager Instance;
	/// 차량의 오픈 정보를 담아둔 제이슨
	public static JSONObject chrArrayJson;
	public MapData[] mapdatas;
	[System.Serializable]
	public class MapData
	{
		public int id;
		public string name;

		public int lod;
		public int skyboxindex;
	}
	private MapScrollManager _MapSelectPanel;
	private int chrcount;
	private int mapcount;

	//==============================================================================
	/// DB에서 가져온 각종 데이터 값이 들어있음
	public static List<datas> data;
	/// DB에서 가져온, 게임 맵 플레이마다 최저 랩타임, 최대 기록 등을 기록해둔 리스트
	public static List<playtable> playtabledatas;
	/// 드리프트 속도를 팩터 값에 따라 조절해놓은 리스트, 각 차량마다 이 값을 다르게 접근해서 변경하고 있음
	public static List<carspeed> carspeeddatas;
	//=============================================================================

	//DontDestroyOnLoad 처리 후 true
	private static bool created;
	private int arrayIndex;

	/// 싱글톤 인스턴스
	private static DBManager SQLiteInstance
	{
		get { return Instance; }
	}

	// Use this for initialization
	/// 객체의 속성을 변경. 이미 객체가 있다면 현재의 오브젝트를 파괴시킨다. (중복 오브젝트 방지)
	void Awake()
	{
		dbManager = GetComponent<SimpleSQLManager>();

		// created is static, so only the first DBManager survives scene loads. A duplicate
		// destroys itself and returns before it can overwrite Instance.
		if (created == false)
		{
			DontDestroyOnLoad(this.gameObject);
			created = true;
		}

		else
		{
			Destroy(this.gameObject);
			return;
		}

		Instance = GetComponent<DBManager>();
		// An object tagged "GameManager" must already exist when this Awake runs, or GetComponent
		// is called on null.
		gameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}

	//다른 씬이 로드 되었을 경우
	public void OnLevelWasLoaded()
	{
		// Only the "Main" scene reloads data. Other scenes keep the static lists from the last
		// load.
		if(SceneManager.GetActiveScene().name.Equals("Main"))
		{
			_MapSelectPanel = GameObject.Find("MapSelectPanel").GetComponent<MapScrollManager>();
			// 맵 선택 패널을 시작과 동시에 비활성화 강제 시키고, DB에서 데이터 가져옴
			_MapSelectPanel.SetDeactive();

			// LoadData must run before the first-entry block, because that block saves
			// chrArrayJson and the counters that LoadData fills.
			LoadData();

			//최초 진입 시 한 번만 실행
			if(!GameManager.mainEntered)
			{
				SoundManager.SoundInstance.StartBGM();
				GameManager.mainEntered = true;

				// Both counters drop by one only while positive, so they never go below zero. For
				// example, _CMCount 2 becomes 1 and 0 stays 0.
				if(gameMng._CMCount > 0) 
				{
					gameMng._CMCount --;
					UnityEngine.Debug.Log("gameMng._CMCount--;" + gameMng._CMCount);
				}

				if(gameMng._admobCount > 0)
				{
					gameMng._admobCount --;
					UnityEngine.Debug.Log("gameMng._admobCount--;" + gameMng._admobCount);
				}

				// Writes the decremented counters back at once so they persist across app
				// restarts.
				SavePlayerData(GameManager.Gold, gameMng._CMCount, chrArrayJson.ToString(), gameMng._admobCount, gameMng.ChrNum);
			}
		}
	}

	void LoadData()
	{
		// Player state is read only from row 0 of the data table, so an empty table makes the
		// data[0] reads below throw. SavePlayerData writes back to rowid 1.
		data = dbManager.Query<datas>("SELECT * FROM data");
		playtabledatas = dbManager.Query<playtable>("SELECT * FROM playtable");
		carspeeddatas = dbManager.Query<carspeed>("SELECT * FROM carspeed");
		// The four arrays are sized from the carspeed row count, so car index i reads row i. A car
		// index at or past that count is out of range.
		gameMng._changeSpdValue = new float[carspeeddatas.Count];
		gameMng._changeRotValue = new float[carspeeddatas.Count];
		gameMng._changeSlowValoValue = new float[carspeeddatas.Count];
		gameMng._changeDriftFactorBonus = new float[carspeeddatas.Count];

		// 게임 매니저는 씬 컨트롤 외에도 각종 변수들을 고정으로 가지고 있으며 다른 TM 들이 그것을 참조한다.
		gameMng._CMCount = data[0].cmcount;
		gameMng.ChrNum = data[0].currentchr;
		GameManager.Gold = data[0].gold;
		gameMng._admobCount = data[0].admobcount;
		chrArrayJson = JSONObject.Parse(data[0].chrarray);

		for(int cn = 0; cn < GameManager.ChrArray.Length; cn ++)
		{
			GameManager.ChrArray[cn] = chrArrayJson.GetBoolean("chr" + cn);
		}

		for(int i = 0; i < carspeeddatas.Count; i ++)
		{
			gameMng._changeSpdValue[i] = carspeeddatas[i].speed;
			gameMng._changeRotValue[i] = carspeeddatas[i].rot;
			gameMng._changeSlowValoValue[i] = carspeeddatas[i].slowvalo;
			gameMng._changeDriftFactorBonus[i] = carspeeddatas[i].driftfactor;
		}

		//Map
		arrayIndex = playtabledatas.Count;

		// Inserts a playtable row for every map index beyond the stored row count, then re-queries
		// so the list includes them. For example, 3 rows and 5 maps insert rows 3 and 4. If there
		// are more rows than maps, nothing is inserted.
		if(mapdatas.Length != arrayIndex)	// 체크하는 이유는, If the data is not equal with map array.
		{
			//last index of playtable
			for(int i = 0; i < mapdatas.Length; i++ )
			{
				if(i >= arrayIndex)
				{
					Instance.CreateNewPlayDataTable(i);
					UnityEngine.Debug.Log("Created New DataTable");
				}
			}
			playtabledatas = dbManager.Query<playtable>("SELECT * FROM playtable");
		}

		_MapSelectPanel.GetDataOnDB(playtabledatas, mapdatas);
		IapManager.Instance.Init();
	}

	/// <summary>
	/// DBManager는 쿼리의 역할도 하지만, 게임 데이터 세이브 & 토탈 로드의 역할도 함. FileManager의 역할.
	/// </summary>
	/// <param name="Gold">Gold.</param>
	/// <param name="cmCount">Cm count.</param>
	/// <param name="chrArray">Chr array.</param>
	/// <param name="admobcount">Admobcount.</param>
	/// <param name="chrNum">Chr number.</param>
	public void SavePlayerData(int Gold, int cmCount, string chrArray, int admobcount, int chrNum)
	{
		//Update
		string query = "UPDATE data SET gold = ?, cmcount = ?, chrarray = ?, admobcount = ?, currentchr = ? WHERE  rowid = ?";
		// Argument order must match the placeholder order. Rowid 1 is the single player row.
		dbManager.Execute(query, new object[] { Gold, cmCount, chrArray, admobcount, chrNum, 1 });
	}

	/// <summary>
	/// idnum indexes playtabledatas and mapListArrays in parallel. id, mapid and canplay are kept
	/// from the loaded row. The in-memory list is not updated here, so the new values appear in it
	/// only after the next query.
	/// </summary>
	public void SavePlayerMapTable(int idnum, int clearmap, int highlap, float bestLapTime)
	{
		playtable list = new playtable()
		{
			id = playtabledatas[idnum].id,
			mapid = playtabledatas[idnum].mapid,
			record = highlap,
			canplay = playtabledatas[idnum].canplay,
			clearmap = clearmap,
			starcount = MapScrollManager.Instance.mapListArrays[idnum].StarCount,//프리팹에서 가져옴
			laptime = bestLapTime,
		};

		dbManager.UpdateTable(list);
	}

	public void CreateNewPlayDataTable(int id)
	{
		// The row index is used as both id and mapid. A new map starts with canplay 0 and no
		// record.
		playtable list = new playtable()
		{
			id = id,
			mapid = id,
			record = 0,
			canplay = 0,
			clearmap = 0,
			starcount = 0,
			laptime = 0,
		};

		dbManager.Insert(list);
		UnityEngine.Debug.Log("Created New Table");
	}

	// 임시 리셋용 함수
	public void ResetDate()
	{
		// Reloads only the three lists. GameManager's arrays and player fields are not rebuilt.
		data = dbManager.Query<datas>("SELECT * FROM data");
		playtabledatas = dbManager.Query<playtable>("SELECT * FROM playtable");
		carspeeddatas = dbManager.Query<carspeed>("SELECT * FROM carspeed");
	}
}
