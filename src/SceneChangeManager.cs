using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;//Scene
using UnityEngine.UI;

/// <summary>
///씬을 변경해주는 매니저
/// </summary>
public class SceneChangeManager : MonoBehaviour 
{
	///싱글톤 인스턴스 super!
	private static SceneChangeManager Instance = null;
	///싱글톤 인스턴스
	public static SceneChangeManager SceneInstance
	{
		get { return Instance; }
	}
	///로딩 바
	private Text		label;
	///로딩 이미지
	private Image		bg;
	///DontDestroyOnLoad 처리 후 true.
	private static bool created;

	void Awake()
	{
		// created is set first. A duplicate returns before it can overwrite Instance.
		if (created == false)
		{
			created = true;
			DontDestroyOnLoad(this.gameObject);
		}

		else
		{
			Destroy(this.gameObject);
			return;
		}

		Instance = GetComponent<SceneChangeManager>();
	}

	/// <summary>
	/// 씬을 변경할 때, 각종 코루틴 및 이벤트 리스너 초기화
	/// </summary>
	/// <param name="name">Name.</param>
	public void ChangeScene(string name)
	{
		// Clears static delegates and UI state before the load starts, so handlers from the old
		// scene do not fire during the switch.
		GameManager.InitGameManager();
		SceneManager.LoadSceneAsync(name);
	}

	/// 로딩바를 표현하는 코루틴.
	/// Scene Async Load
	IEnumerator loadingScreen (string name)
	{
		//AsyncOpertaion --> Progress에 0~1 범위 값으로 로드가 끝났는지 체크 가능.
		AsyncOperation async = SceneManager.LoadSceneAsync(name);

		// loadingimg and loadinglabel must exist in the scene that is active when this coroutine
		// starts. The load has already begun by then.
		bg = GameObject.Find("loadingimg").GetComponent<Image>();
		label = GameObject.Find("loadinglabel").GetComponent<Text>();
		
		bg.gameObject.SetActive(true);
		
		//로딩 진행 0 ~ 100.체크
		while (!async.isDone)
		{
			float progress = async.progress * 100f;
			Debug.Log(async.progress);

			// Example: progress 0.456 shows "Loading46%".
			int rounded = Mathf.RoundToInt(progress);
			label.text = "Loading" + rounded.ToString() + "%";
			yield return true;
		}//while

		bg.gameObject.SetActive(true);
	}//co




}
