using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 랩 처리 관련한 스크립트.
/// </summary>
public class LapTimeManager : MonoBehaviour 
{
	/// 게임 매니저
	private GameManager _GameMng;
	/// 플레이어가 죽지 않았으며 카운팅이 가능한 상태인지 판별하는 플래그. 게임 도중 인터페이스가 동작하면 false로 스탑시킨다.
	public static bool StartCount = true;
	/// 현재 랩 타임을 계산하기 위해 시간을 초 단위로 가지고 있는 변수.
	public float _currentLapTime;
	/// 현재 랩 타임, 최고 랩 타임 텍스트
	public Text currentLapTimeTxt, bestLapTimeTxt;
	/// 맵의 최대 기록을 비교하기 위해 이전의 최고 기록을 임시 저장하는 변수.
	private float currentBest;
	/// 랩 매니저 싱글톤 Instance.
	public static LapTimeManager Instance
	{
		get; set;
	}

	void Awake()
	{
		Instance = GetComponent<LapTimeManager>();
		_GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		FirstAxis();
	}

	IEnumerator goCounting()
	{
		while(true)
		{
			if(_GameMng.playerDead == false && StartCount == true)
			{
				_currentLapTime += Time.deltaTime;
				currentLapTimeTxt.text = string.Empty + FormatSeconds(_currentLapTime);
			}
			yield return new WaitForFixedUpdate();
		}//while
	}//courtinue

	public void FirstAxis()
	{
		// mapResourceIndex indexes playtabledatas, so DBManager must already have loaded the table
		// and that row must exist when Awake runs.
		GameManager._currentMapBestLapTime = DBManager.playtabledatas[GameManager.mapResourceIndex].laptime;//Best load
		bestLapTimeTxt.text = "Best " + FormatSeconds(GameManager._currentMapBestLapTime);
	}//FirstAxis

	/// Called when [complete].
	public void SaveAndResetBestScore()
	{
		// A stored 0 means no best time yet. The first finished lap becomes the best and is then
		// saved by the equality check below.
		if(GameManager._currentMapBestLapTime == 0)
		{
			GameManager._currentMapBestLapTime = _currentLapTime;
		}
		// An equal time also counts as a best and is written to the DB.
		if(_currentLapTime <= GameManager._currentMapBestLapTime)
		{
			GameManager._currentMapBestLapTime = _currentLapTime;
			DBManager.Instance.SavePlayerMapTable(GameManager.mapResourceIndex, 1, GameManager.HighLapCount, GameManager._currentMapBestLapTime);
		}
		bestLapTimeTxt.text = "Best " + FormatSeconds(GameManager._currentMapBestLapTime);
		// Reset so the next lap counts from zero.
		_currentLapTime = 0;
	}
	
	///String 형식으로 값 파싱
	private string FormatSeconds(float elapsed)
	{

		// Example: 83.456 s gives 8345 centiseconds, shown as 01:23:45. Minutes above 99 print
		// extra digits.
		int l_centiseconds = (int)(elapsed * 100);
		int minutes = l_centiseconds / 6000;
		int seconds = (l_centiseconds % 6000) / 100;
		int centiseconds = l_centiseconds % 100;
		return string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, centiseconds);
	}
}//ClassEnd
