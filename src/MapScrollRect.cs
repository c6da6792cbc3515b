/*
 * Runs an endless horizontal map carousel. Each frame a coroutine finds the map button nearest the
 * center marker, shows its meter range and either the start or the lock button, and eases the
 * panel toward that button unless a drag is in progress. Buttons more than 800 units from center
 * jump by the whole row width to the other end, so the row wraps. SettingMap copies unlock flags
 * from GameManager.mapArray, and GoPlay loads the Game scene with the centered map's value.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MapScrollRect : MonoBehaviour {

    public RectTransform panel;
    private GameManager _GameMng;
    public Image[] _MapList;
    public MapStats[] _mapStatsList;

    private MapStats _currentMap;


    public RectTransform center;

    private float[] distance;
    private float[] distRePosition;

    private bool dragging;

    private bool FirstVisit = true;

    /// <summary>
    /// Spacing between buttons, taken from the first two buttons in Awake, so _MapList needs at
    /// least two evenly spaced buttons.
    /// </summary>
    private int bttnDistance;
    private int minButtonNum;
    private float minDistance;

    private int bttnLength;

    private float newX;

    private Vector2 newPos;

    public Text beforeMeterTxt;
    public Text nextMeterTxt;
    public Button _startBtn;
    public Image _lockBtn;
    void Awake()
    {
        _GameMng = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        bttnLength = _MapList.Length;
        distance = new float[bttnLength];
        distRePosition = new float[bttnLength];
        bttnDistance = (int)Mathf.Abs(_MapList[1].GetComponent<RectTransform>().anchoredPosition.x - _MapList[0].GetComponent<RectTransform>().anchoredPosition.x);
        FirstVisit = false;
    }

    void OnEnable()
    {
        // Centers the panel on the current level's button, or on the last map's button once
        // _currentlvl has passed the last map.
        panel.anchoredPosition = new Vector2(-_MapList[Mathf.Min(_GameMng._currentlvl, bttnLength - 1)].GetComponent<RectTransform>().anchoredPosition.x, panel.anchoredPosition.y);

        SettingMap();

        if (!FirstVisit)
        {
            // Started and stopped by the same name string, so OnDisable ends the loop that
            // OnEnable began.
            StartCoroutine("updateCoroutine");
        }
    }

    void OnDisable()
    {
        StopCoroutine("updateCoroutine");
    }
    public void SettingMap()
    {
        for (int i = 0; i < _mapStatsList.Length; i++)
        {
            
            // _mapStatsList is matched by index to _MapList and to GameManager.mapArray, which
            // needs at least as many entries.
            if(GameManager.mapArray[i] == true)
            {
                _mapStatsList[i].canPlay = true;
            }
            else
            {
                _mapStatsList[i].canPlay = false;
            }
        }
    }

    IEnumerator updateCoroutine()
    {
        while (true)
        {
            for (int i = 0; i < _MapList.Length; i++)
            {
                distRePosition[i] = center.GetComponent<RectTransform>().position.x - _MapList[i].GetComponent<RectTransform>().position.x;
                distance[i] = Mathf.Abs(distRePosition[i]);

                // Example: with 10 buttons 200 apart, a button more than 800 left of center moves
                // right by 10 * 200 = 2000, to the far right end of the row.
                if (distRePosition[i] > 800)
                {
                    
                    float curX = _MapList[i].GetComponent<RectTransform>().anchoredPosition.x;
                    float curY = _MapList[i].GetComponent<RectTransform>().anchoredPosition.y;

                    Vector2 newAnchoredPos = new Vector2(curX + (bttnLength * bttnDistance), curY);
                    _MapList[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
                }

                if (distRePosition[i] < -800)
                {
                    float curX = _MapList[i].GetComponent<RectTransform>().anchoredPosition.x;
                    float curY = _MapList[i].GetComponent<RectTransform>().anchoredPosition.y;
                    Vector2 newAnchoredPos = new Vector2(curX - (bttnLength * bttnDistance), curY);
                    _MapList[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
                }
            }

            // Compares against the same array values, so equality holds for the nearest button; on
            // a tie the last matching index wins.
            minDistance = Mathf.Min(distance);
            for (int j = 0; j < _MapList.Length; j++)
            {
                if (minDistance == distance[j])
                {
                    minButtonNum = j;
                    _currentMap = _mapStatsList[j];

                    // A myMeter of 500 shows "400" and "600".
                    beforeMeterTxt.text = "" + (_currentMap.myMeter - 100);
                    nextMeterTxt.text = "" + (_currentMap.myMeter + 100);
                    
                    if (_currentMap.canPlay == true)
                    {
                        // Only an unlocked map changes _currentlvl, so centering a locked map
                        // keeps the last unlocked level.
                        _GameMng._currentlvl = _currentMap.Lv;
                        _startBtn.gameObject.SetActive(true);
                        _lockBtn.gameObject.SetActive(false);

                    }
                    else
                    {
                        _startBtn.gameObject.SetActive(false);
                        _lockBtn.gameObject.SetActive(true);
                    }
                }
            }

            if (!dragging)
            {
                float targetX = _MapList[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x;
                LerpToBttn(-targetX);   
            }

            yield return null;
        }
    }

    void LerpToBttn(float position)
    {
        // Each frame closes 5 * deltaTime of the remaining gap; at 60 fps that is about 8%, so the
        // motion slows as the panel nears the button.
        newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 5f);
        newPos = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPos;
    }

    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }

    public void GoPlay()
    {
        // mapResourceIndex later picks the track prefab that NewMapGenerator loads from Resources.
        GameManager.mapResourceIndex = _currentMap.myValue;
        _UIManager.Instance.ChangeScene("Game");
    }
}
