using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A map button of the map list. MapScrollManager fills it from the database and calls SetMapInfo.
/// </summary>
public class UIMapBtnInfo : MonoBehaviour {

    public int lapNum;
    public int StarCount;
    public int id;
    // Stage number within its difficulty group, shown in the game's stage text.
    public int mapListNum;
    public string mapName;
    public float lapTime;
    public bool CanPlay;
    public bool ClearMap;

    public Text nameTxt, lapTxt, timeTxt;
    public Image[] stars;
    public Image lockImg;

    public void SetMapInfo()
    {
        nameTxt.text = mapName;
        lapTxt.text = "Best : " + lapNum + " Laps";

        // One star per best lap up to three, as the result panel lights them.
        StarCount = Mathf.Min(lapNum, 3);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = i < StarCount;
        }

        timeTxt.text = _UIObjects.FormatSeconds(lapTime);
        lockImg.enabled = !CanPlay;
    }

    public void PlayMap()
    {
        if (!CanPlay)
            return;

        GameManager.mapResourceIndex = id;
        _UIManager.Instance.ChangeScene("Game");
    }
}
