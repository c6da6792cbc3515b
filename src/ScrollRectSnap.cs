using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Boomlagoon.JSON;

/// <summary>
/// The car list of the car-selection panel. It snaps to the car nearest the center, and an owned
/// car there becomes the current car and is saved. cars[i] is car number i.
/// </summary>
public class ScrollRectSnap : MonoBehaviour {

    public static ScrollRectSnap Instance;
    private GameManager _GameMng;

    public int TotalCarCount;
    public RectTransform panel;
    public RectTransform center;
    public RectTransform[] cars;
    public Text carNameTxt;

    private bool dragging;
    private int currentCar;

    void Awake()
    {
        Instance = GetComponent<ScrollRectSnap>();
        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    void OnEnable()
    {
        TotalCarCount = 0;
        for (int i = 0; i < GameManager.ChrArray.Length; i++)
        {
            if (GameManager.ChrArray[i])
                TotalCarCount++;
        }
        SocialPlatformManager.Instance.CheckCarAchivement();

        // Opens centered on the current car.
        currentCar = _GameMng.ChrNum;
        panel.anchoredPosition = new Vector2(panel.anchoredPosition.x + Offset(currentCar), panel.anchoredPosition.y);
        carNameTxt.text = cars[currentCar].gameObject.name;
    }

    void Update()
    {
        if (dragging)
            return;

        int near = 0;
        for (int i = 1; i < cars.Length; i++)
        {
            if (Mathf.Abs(Offset(i)) < Mathf.Abs(Offset(near)))
                near = i;
        }

        float newX = Mathf.Lerp(panel.anchoredPosition.x, panel.anchoredPosition.x + Offset(near), Time.deltaTime * 5f);
        panel.anchoredPosition = new Vector2(newX, panel.anchoredPosition.y);

        if (near != currentCar)
        {
            currentCar = near;
            carNameTxt.text = cars[near].gameObject.name;
            if (GameManager.ChrArray[near])
                SetCurrentCar(near);
        }
    }

    // How far the panel must move for car i to be at the center.
    float Offset(int i)
    {
        return center.anchoredPosition.x - cars[i].anchoredPosition.x - panel.anchoredPosition.x;
    }

    void SetCurrentCar(int num)
    {
        _GameMng.ChrNum = num;
        GameManager.isCoinCarMode = num == 29;
        DBManager.Instance.SavePlayerData(GameManager.Gold, _GameMng._CMCount, DBManager.chrArrayJson.ToString(), _GameMng._admobCount, _GameMng.ChrNum);
    }

    public void StartDrag()
    {
        dragging = true;
        SoundManager.SoundInstance.ScrollRinging();
    }

    public void EndDrag()
    {
        dragging = false;
    }

    // Car 29, the coin car, bought in the shop.
    public IEnumerator purchaseInAppCar()
    {
        GameManager.ChrArray[29] = true;

        JSONObject json = new JSONObject();
        for (int i = 0; i < GameManager.ChrArray.Length; i++)
        {
            json.Add("chr" + i, GameManager.ChrArray[i]);
        }
        DBManager.chrArrayJson.Clear();
        DBManager.chrArrayJson = json;

        SetCurrentCar(29);
        yield return null;
    }
}
