using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;
/// <summary>
/// 코인 갹차 매니저.
/// 상자를 열면 랜덤 차량을 획득하고 그 결과를 DB에 저장함.
/// </summary>
public class GachaManager : MonoBehaviour 
{
	public GameObject PurchaseBtn;
	public Button btn;
	public GameManager _GameMng;
	public Transform[] NewCarArrays;//새 차를 임시적으로 가지고 있을 수 있는 변수
	public Text NameTxt, UniqueTxt;
	public GameObject parent;

	ShopBodys obj;
	Animator ani;
	Vector3 newPos = new Vector3(0.0f, 0.0f, -250);
	Vector3 Scale = new Vector3(50, 50, 50);
	int ran;

	// Use this for initialization
	void Awake ()
	{
		_GameMng = GameObject.Find("GameManager").GetComponent<GameManager>();
		ani = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	// 코인이 1000 개 이상일 때만 버튼이 보이게 구현.
	void Update () 
	{
		// Visibility is checked every frame against 1000 gold, the same price GachaGetCarAnima
		// deducts.
		if( GameManager.Gold >= 1000)
		{
			btn.gameObject.SetActive(true);
		}
		
		else
		{
			btn.gameObject.SetActive(false);
		}

		if(obj != null)
		{
			obj.transform.Rotate(0, 50 * Time.deltaTime, 0);
		}
	}

	/// 랜덤 차량 획득. ChrArray를 true로 바꾸고 Json으로 파싱하여 DB에 저장
	public void GetRandomCar()
	{
		StartCoroutine(GetRandomCarCoroutine());
	}//Button Delegate 처리

	IEnumerator GetRandomCarCoroutine()
	{
		// Random.Range(int, int) excludes the maximum, so ran falls in 2..Length-2. For example,
		// 30 entries give 2..28. ran also indexes ChrArray, which has 30 entries.
		ran = UnityEngine.Random.Range(2, NewCarArrays.Length - 1);
		// InstantiateBody reads ran, so ran must be set first.
		InstantiateBody();
		GameManager.ChrArray[ran] = true;

		JSONObject json = new JSONObject();

		for(int i = 0; i < GameManager.ChrArray.Length; i ++)
		{
			json.Add("chr" + i, GameManager.ChrArray[i]);
		}

		yield return new WaitForSeconds(0.1f);
		
		// The stored JSON is replaced by one rebuilt from every ChrArray flag, so keys stay
		// "chr0".."chrN".
		DBManager.chrArrayJson.Clear();
		DBManager.chrArrayJson = json;

		SoundManager.SoundInstance.AfterGetCar();
		
		// ran is saved as currentchr, so the won car becomes the selected car. The gold deducted
		// earlier is persisted by this call too.
		DBManager.Instance.SavePlayerData(GameManager.Gold, _GameMng._CMCount, DBManager.chrArrayJson.ToString(), _GameMng._admobCount, ran);
		
		yield return new WaitForSeconds(0.1f);
		
		json = null;
		
		_GameMng.ChrNum = ran;

		// Any car other than index 29 turns isCoinCarMode off.
		if(_GameMng.ChrNum != 29)
		{
			GameManager.isCoinCarMode = false;
		}
	}

	//새 차 인스턴스 생성
	public void InstantiateBody()
	{
		Transform shopbody = Instantiate(NewCarArrays[ran].gameObject.transform, parent.transform.position, Quaternion.identity);
		shopbody.gameObject.transform.parent = parent.gameObject.transform;
		shopbody.gameObject.layer = 4;
		shopbody.transform.localPosition = newPos;
		shopbody.transform.localScale = Scale;
		obj = shopbody.gameObject.GetComponent<ShopBodys>();
		NameTxt.text = obj.name;
		UniqueTxt.text = obj.UniqueName;
	}

	public void DestoryBody()
	{
		DestroyObject(obj.gameObject);
	}

	public void TouchToReturn()
	{
		ani.Play("GachaIdle");
	}

	public void GachaGetCarAnima()
	{
		// Gold is deducted only when at least 1000 is held. Otherwise the animation does not play.
		// The new balance is not saved here.
		if( GameManager.Gold >= 1000)
		{
			GameManager.Gold -= 1000;
			SoundManager.SoundInstance.UseCoin();
		}
		
		else
		{
			return;
		}
		ani.Play("GachaGetCar");
	}

	public void SetOffPurchase()
	{
		PurchaseBtn.SetActive(false);
	}

	public void SetOnPurchase()
	{
		PurchaseBtn.SetActive(true);
	}
}
