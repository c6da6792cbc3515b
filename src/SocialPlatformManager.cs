using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using System;

/// <summary>
/// Social platform 매니저
/// 구글 지피지. 소셜 플랫폼. 도전과제 및 리더보드를 가지고 있다.
/// 현재 프로젝트 방향으로는 '차량 얼마나 구매 했니' '랩 몇 개 했니' '맵 별 성과 얼마나 나왔니'로 판단된다.
/// </summary>
public class SocialPlatformManager : MonoBehaviour 
{
	public const string Achivement_Score_1 = "roadstar_score_1";	
	public const string Achivement_Score_2 = "0roadstar_score_5";	
	public const string Achivement_Score_3 = "roadstar_score_10";
	public const string Achivement_Score_4 = "roadstar_score_20";
	public const string Achivement_Score_5 = "roadstar_score_all";
	public const string Achivement_Car_1 = "roadstar_car_1";
	public const string Achivement_Car_2 = "roadstar_car_5";
	public const string Achivement_Car_3 = "roadstar_car_10";
	public const string Achivement_Car_4 = "roadstar_car_20";
	public const string Achivement_Car_5 = "roadstar_car_all";
	public const string Achivement_3star_1 = "roadstar_3star_1";
	public const string Achivement_3star_2 = "roadstar_3star_10";
	public const string Achivement_3star_3 = "roadstar_3star_all";
	public const string LeaderBoard_LapCount = "roadstar_lapcount";
	
	

	string leaderboardID;
	///맵에서 클리어한 맵 갯수와 비교하여 구글 지피지 도전과제를 가지고 옴.
	int count = 0;
	///DontDestroyOnLoad 처리 후 true.
	private static bool created;

	/// 로그인 완료 체크
	private static Action<bool> onLoginComplete;
	/// 성공
	private static Action<bool> onSuccess;
	/// 실패
	private static Action<bool> onFailure;

	/// 싱글톤 형식 객체 초기화.
	public static SocialPlatformManager Instance
	{
		get; set;
	}

	/// 최초 상태이면 Object 속성 변경, 이미 있으면 파괴. 중복 객체 방지
	void Awake()
	{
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

		Instance = GetComponent<SocialPlatformManager>();

	}

	// 로그인 처리
	void Start () 
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();

		// Makes Play Games the active Social platform, so the Social.localUser calls below go
		// through it.
		PlayGamesPlatform.Activate();
		if (Social.localUser.authenticated == false)
		{
			Social.localUser.Authenticate((bool success) =>
				{
					if (success)
					{
						Debug.Log("GPGS Login yesyes");
					}
					else
					{
						Debug.Log("GPGS Login nonono");
					}
				}
			);
		}//if
	}//void start


	//==================================================================================================================
	/// 클리어한 맵 갯수와 비교하여 트로피를 가지고 옴.
	public void CheckScoreAchivement()
	{
		// count is a shared field also used by Check3StarAchivement and LapCountLeaderBoard. Each
		// method resets it to 0 when done, so it starts at 0 only if the previous call finished.
		for(int i = 0; i < DBManager.playtabledatas.Count; i ++ )
		{
			if(DBManager.playtabledatas[i].clearmap == 1)
			{
				count ++;
			}
		}

		Debug.Log(count);

		// Only one band is reported per call: 1-4, 5-9, 10-19, 20-29 or 30 and more cleared maps.
		// A count of 0 reports nothing.
		if(count > 0 && count < 5) // 5
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_SCORE_1", 100);
		}

		else if(count >= 5 && count < 10) // 10
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_SCORE_2", 100);
		}

		else if(count >= 10 && count < 20) // 10
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_SCORE_3", 100);
		}

		else if(count >= 20 && count < 30) // 10
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_SCORE_4", 100);
		}

		else if(count >= 30) // 20
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_SCORE_5", 100);
		}

		count = 0;
	}

	public void CheckCarAchivement()
	{
		// This local count shadows the shared field, so the field is left untouched.
		int count = ScrollRectSnap.Instance.TotalCarCount;

		// Bands are 2-3, 4-8, 9-18, 19-28 and 29 or more. A total of 1 reports nothing.
		if(count > 1 && count < 4)
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_CAR_1", 100);
		}

		else if(count >= 4 && count < 9)
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_CAR_2", 100);
		}

		else if(count >= 9 && count < 19)
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_CAR_3", 100);
		}
		
		else if(count >= 19 && count < 29)
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_CAR_4", 100);
		}
		
		else if(count >= 29)
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_CAR_5", 100);
		}
	}


	//3별 달성 맵 갯수를 count 변수에 할당하여 도전과제 달성 여부를 판단
	public void Check3StarAchivement()
	{
		for(int i = 0; i < DBManager.playtabledatas.Count; i ++ )
		{
			// record holds the high lap count saved by SavePlayerMapTable. Maps with 3 or more are
			// counted.
			if(DBManager.playtabledatas[i].record >= 3)
			{
				count ++;
			}
		}

		// Bands are 2-9, 10-28 and 29 or more. A count of 1 reports nothing.
		if(count > 1 && count < 10)
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_3STAR_1", 100);
		}

		else if(count >= 10 && count < 29)
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_3STAR_2", 100);
		}

		else if(count >= 29)
		{
			ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_3STAR_3", 100);			
		}
		count = 0;
	}

	//================================================================================================================
	//각 레벨 클리어 랩 값을 하나하나가 모여서 총 랩갯수를 변수에 넣어 이 함수를 실행. 최고기록 갈아엎어버림
	public void LapCountLeaderBoard()
	{
		for(int i = 0; i < DBManager.playtabledatas.Count; i ++ )
		{
			// Sums record across all maps and submits the total as the leaderboard score.
			count += DBManager.playtabledatas[i].record;
		}

		ReportLeaderBoardScore("YOUR_LEADERBOARD_ID_LAPCOUNT", count);
		count = 0;
	}

	// 콜백
	private void HandleAuthenticated(bool success)
	{
		if (success == true)
		{
			Debug.Log("**** Handle Authenticated Success" + success);
		}
		else
		{
			Debug.Log("**** Handle Authenticated FAILED" + success);
		}
	}

	//점수 기록 등록, 기존리더보드 갈아엎어버림, 리더보드 처리 하는 곳 .하나만
	// 하나의 리더보드 도전과제를 끝낸다.
	public void ReportLeaderBoardScore(string leaderboardID, long score)
	{
		// When the user is not signed in, the score is dropped without a retry.
		if(Social.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ReportScore(score, leaderboardID,
				(bool success) =>
				{
					if (success)
					{
						Debug.Log("****GoogleplayService Leaderboard Report Success****");
					}
					else
					{
						Debug.Log("****GoogleplayService Leaderboard Report Failed****");
					}
				});
		}//if
	}

	//도전 과제를 기록하는 처리.. 달성에서 달성 완료까지 따르는 진행도를 기록하는 것이다
	public void ReportAchievementProgress(string achievementId, double progress)
	{
		if(Social.localUser.authenticated)
		{
			// Progress 100 is the full value. Reports made while signed out are dropped.
			PlayGamesPlatform.Instance.ReportProgress(achievementId, progress,
				(bool success) =>
				{
				});
		}//if
	}

	private void HandleAchivementReported(bool success)
	{
	}

	private void HandleProgressReported(bool success)
	{
	}
	
	//=========================================================================
	//도전과제 구글 지피지 창 호출
	public void ShowAchivements()
	{
		if(Social.localUser.authenticated == true)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Social.localUser.Authenticate(HandleAuthenticated);
		}
	}
	//리더보드 구글 지피지 창 호출
	public void ShowLeaderBoard()
	{
		if(Social.localUser.authenticated == true)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			Social.localUser.Authenticate(HandleAuthenticated);
		}
	}

}//Classend
