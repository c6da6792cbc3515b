using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using UnityEngine.UI;

/// <summary>
///  CM 광고를 처리하는 함수
/// 게임을 시작할 때 CM 서버에서 이미지 +  광고 정보를 == 제이슨 형식의 값을 가져와서 판단 및 초기화.
/// </summary>
public class _CrossMarketingManager : MonoBehaviour 
{
	/// 로컬 초기화 체크
	public static bool checkLogin = false;
	/// CM 광고 정보를 가져오는 URL
	private const string GetDataURL = "http://203.0.113.10/get_url";

	private const string key = "game_id";
	private const int value = 8;

	// key는 게임 번호를 보내는 필드 이름
	// value 값은 게임 번호임
	//서버에 url 리퀘스트 --> json 파싱 --> 받아온 Url의 이미지가 텍스쳐로 파싱되어 실행
	public RawImage img;//실제 텍스쳐가 참조될 잠깐 담아두는 공간
	Boomlagoon.JSON.JSONObject json = new JSONObject();

	// 실제 CM 광고 이미지를 가로와 세로로 재단할 때 쓰는 변수
	int width = 500;
	int height = 1000;
	/// 광고 잔여 프로퍼티
	private GameManager gameMng;
	public GameObject crossCanvas;
	private string MarketURL;
	public Animator crossAnima;

	// Use this for initialization
	void Awake () 
	{
		// The request starts in Awake so it is already in flight by Start. MarketURL and the image
		// stay unset until it returns.
		StartCoroutine(post());
	}//Awake

	void Start()
	{
		// An object tagged "GameManager" must exist by Start.
		gameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		//GameManager에서 원래 값을 처리하지만, 레벨 체크해서 홈으로 돌아가면 크로스 실행되야하는 의도가 다름.
		//확실히 도입순서는 landing-->블록연출-->갹차차량연출-->크로스마케팅!!

		if(checkLogin == false)
		{
			//인터넷 등록
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				Debug.Log("**************\t\t\tApplication.internetReachability\t\t\t**************");
				// The ad shows only when _CMCount is 0, and _CMCount is then set to 2. DBManager
				// lowers it by one on the first Main entry of a session and saves it.
				if(gameMng._CMCount == 0)
				{
					crossCanvas.gameObject.SetActive(true);
					gameMng._CMCount = 2;
					//광고 처리
				}
			}
			// checkLogin is static, so this check runs once per app session, not on every Main
			// load.
			checkLogin = true;
		}//if
	}//Status

	public void GoMarket()
	{
		Application.OpenURL(MarketURL);
	}

	public void UIOut()
	{
		crossAnima.Play("3_ux_out");
	}//Button
	
	public void GetIn()
	{
		if(gameMng._CMCount == 0)
		{
			crossCanvas.gameObject.SetActive(true);
			gameMng._CMCount = 2;
			//광고 처리
		}
	}

	//CM 광고 서버에 가져옴. init 됨
	IEnumerator post()
	{
		WWWForm form = new WWWForm();
		// Add 하여 쿼리값 파싱.
		form.AddField(key, value);	// You can write Hashtable to HTTP POST request.
		// Passing a form makes WWW send a POST. The server reads the game_id field.
		WWW www = new WWW(GetDataURL, form);// WWW.Post() form은 쿼리값.
		
		yield return www;

		// On an error, neither the image nor MarketURL is set.
		if(www.error == null)
		{
			JSONObject json = JSONObject.Parse(www.text);
			// The image is fetched in a second request from the URL in the response.
			StartCoroutine(GetTexture(json.GetString("game_img")));
			MarketURL = json.GetString("game_android_url");
		}

		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
		www.Dispose();
	}//WWWPost

	//받아온 url을 텍스쳐 형식으로 RawImage 속성의 오브젝트에 지정해줌
	IEnumerator GetTexture(string link)	
	{
		WWW www = new WWW(link);

		yield return www;

		if(www.error == null)
		{
			img.texture = www.texture;
		}
		
		else
		{
			yield return null;
		}
		www.Dispose();
	}//coroutine
};
