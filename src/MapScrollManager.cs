/*
 * Fills the map-select buttons of three difficulty tabs from database rows and unlocks maps in
 * order. GetDataOnDB sorts the play rows by each map's lod into the easy, normal and hard button
 * arrays. SetClicked then shows one tab and calls SetCanPlay, which, once per tab, refreshes every
 * button and opens the button after any cleared one. SetDeactive and SetObjectActive slide the
 * whole menu off screen and back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapScrollManager : MonoBehaviour {

    /// <summary>
    /// Indexed by tab together with Panels and scrollPanelRectY, so all three need at least
    /// Panels.Length entries; tab index 0 is easy, 1 normal and 2 hard, matching SetCanPlay.
    /// </summary>
    public GameObject[] willOffScrollviewPanels;
    public UIMapBtnInfo[] mapListArrays;

    public UIMapBtnInfo[] easyPanels;
    public UIMapBtnInfo[] normalPanels;
    public UIMapBtnInfo[] hardPanels;

    /// <summary>
    /// Write cursors into the three button arrays while GetDataOnDB runs; they are reset to 0 when
    /// it ends.
    /// </summary>
    int easynum=0;
    int nornum=0;
    int hardnum=0;

    public Transform notCLicked;
    public Transform CLicked;

    public GameObject[] Panels;
    public RectTransform[] scrollPanelRectY;

    public static MapScrollManager Instance;
    static MapScrollManager mapInstance
    {
        get
        {
            return Instance;
        }
    }

    /// <summary>
    /// Once a tab's flag is set, later SetCanPlay calls for that tab do nothing, so its buttons are
    /// refreshed only on the first click.
    /// </summary>
    public bool IaddedEasy;
    public bool IaddedNormal;
    public bool IaddedHard;

    private Vector2 panelSpringPos = new Vector2(0, -800f);
    private Vector2 panelSpringPosLong = new Vector2(0, -1200f);

    void Awake()
    {
        Instance = gameObject.GetComponent<MapScrollManager>();

        IaddedEasy = false;
        IaddedNormal = false;
        IaddedHard = false;

        for(int i = 0 ; i< willOffScrollviewPanels.Length ; i++)
        {
            willOffScrollviewPanels[i].SetActive(false);
        }
    }

    public void SetCanPlay(int num)
    {
        if(num == 0)
        {
           if(!IaddedEasy)
            {
                for (int i = 0; i < easyPanels.Length; i++)
                {
                    easyPanels[i].SetMapInfo();
                    // A cleared map unlocks the next button even if its stored canplay was 0. With
                    // easy maps 0 and 1 cleared, buttons 1 and 2 are opened, and each gets CanPlay
                    // before its own SetMapInfo runs on the next pass.
                    if (easyPanels[i].ClearMap && i + 1 < easyPanels.Length && easyPanels[i+1] != null)
                    {
                        easyPanels[i + 1].CanPlay = true;
                    }
                }

                IaddedEasy = true;
            }
        }
        else if(num == 1)
        {
            if (!IaddedNormal)
            {
                for (int i = 0; i < normalPanels.Length; i++)
                {
                    normalPanels[i].SetMapInfo();
                    if (normalPanels[i].ClearMap && i+1 < normalPanels.Length && normalPanels[i+1] != null)
                    {
                        normalPanels[i + 1].CanPlay = true;
                    }
                }

                IaddedNormal = true;
            }
        }
        else if(num == 2)
        {
            if (!IaddedHard)
            {
                for (int i = 0; i < hardPanels.Length; i++)
                {
                    hardPanels[i].SetMapInfo();
                    if (hardPanels[i].ClearMap && i + 1 < hardPanels.Length && hardPanels[i+1] != null)
                    {
                        hardPanels[i + 1].CanPlay = true;
                    }
                }
                IaddedHard = true;
            }
        }
    }

    /// <summary>
    /// For each map, every play row with a matching mapid is written to the next free button of
    /// that map's lod, so the buttons follow maptable order. A lod other than 0 to 2 is skipped,
    /// and each lod needs as many buttons as it has matching rows.
    /// </summary>
    public void GetDataOnDB(List<playtable> playtable ,DBManager.MapData[] maptable)
    {
        for (int i = 0; i < maptable.Length; i++)
        {
           
            for(int j=0; j < playtable.Count ; j++)
            {
                if (maptable[i].id == playtable[j].mapid)
                {
                    switch (maptable[i].lod)
                    {
                        case 0:
                                SetData(easyPanels[easynum],playtable[j].record,playtable[j].starcount,playtable[j].canplay,playtable[j].clearmap,playtable[j].mapid,maptable[i].name, playtable[j].laptime);
                                 easynum ++;
                            break;

                        case 1:
                                SetData(normalPanels[nornum],playtable[j].record,playtable[j].starcount, playtable[j].canplay,playtable[j].clearmap,playtable[j].mapid, maptable[i].name, playtable[j].laptime);
                                 nornum ++;
                            break;

                        case 2:
                                SetData(hardPanels[hardnum],playtable[j].record,playtable[j].starcount, playtable[j].canplay,playtable[j].clearmap,playtable[j].mapid,  maptable[i].name, playtable[j].laptime);
                                 hardnum ++;
                            break;
                    }
                }
            }
        }
            // Resetting here makes the next call fill again from the first button of each tab.
            easynum = 0;
            nornum = 0;
            hardnum = 0;
    }

    /// <summary>
    /// canPlay and clearMap arrive as database ints: 0 becomes false and any other value becomes
    /// true.
    /// </summary>
    public void SetData(UIMapBtnInfo panel,int lapNum,int starCount,int canPlay,int clearMap,int id,string name,float laptime)
    {
        panel.lapNum = lapNum;
        panel.StarCount = starCount;
        panel.id = id;
        panel.mapName = name;
        panel.lapTime = laptime;
        if (canPlay == 0)
        {
            panel.CanPlay = false;
        }

        else
        {
            panel.CanPlay = true;
        }


        if (clearMap == 0)
        {
            panel.ClearMap = false;
        }

        else
        {
            panel.ClearMap = true;
        }
    }

    /// <summary>
    /// The chosen tab's panel moves under CLicked and every other panel under notCLicked; only the
    /// chosen tab's scroll view stays active.
    /// </summary>
    public void SetClicked(int num)
    {
        SoundManager.SoundInstance.ButtonRinging();
        for (int i = 0; i < Panels.Length; i++)
        {

            if (i == num)
            {
                Panels[i].transform.SetParent(CLicked.transform);
                if (i == 0)
                {
                
                    // Tab 0 is reset to y -1200 and the other tabs to y -800.
                    scrollPanelRectY[i].anchoredPosition = panelSpringPosLong;
                }
                else
                {
                    scrollPanelRectY[i].anchoredPosition = panelSpringPos;
                }
                willOffScrollviewPanels[i].SetActive(true);
                SetCanPlay(i);
            }
            else
            {
                Panels[i].transform.SetParent(notCLicked.transform);
                willOffScrollviewPanels[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Updates lapNum on only the first button in mapListArrays whose id matches; with no match,
    /// nothing changes.
    /// </summary>
    public void WriteMyRecord(int id, int LapCount)
    {
        for (int i = 0; i < mapListArrays.Length; i++)
        {
            if(mapListArrays[i].id == id)
            {
                mapListArrays[i].lapNum = LapCount;
                break;
            }
        }
    }

    public void SetDeactive()
    {
        SoundManager.SoundInstance.ButtonRinging();
        // An x of 1050 moves the menu out of view, and SetObjectActive moves it back to 0.
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(1050, 0);
    }

    public void SetObjectActive()
    {
        SoundManager.SoundInstance.ButtonRinging();
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
}
