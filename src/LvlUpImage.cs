/*
 * StarAni shows the lap banner: it writes the current GameManager.LapCount into LabText, plays
 * LvlUpIn, then picks a star animation from num.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlUpImage : MonoBehaviour {

    public Animator myani, starAni;
    public static LvlUpImage Instance;
    public Text LabText;
    private static LvlUpImage LvlupInstance 
    {
        get
        {
            return Instance;
        }
    }
    // Use this for initialization
    void Awake()
    {
        Instance = GetComponent<LvlUpImage>();
    }
    public void StarAni(int num)
    {
        LabText.text = "LAP " + GameManager.LapCount;
        myani.Play("LvlUpIn");

        // 0 or any negative num plays no star animation; 1 to 3 map to LabIn1 to LabIn3 and
        // anything above, e.g. 6, plays LabIn4.
        if (num == 0)
        {
            return;
        }else if(num == 1)
        {
            starAni.Play("LabIn1");
        }
        else if (num == 2)
        {
            starAni.Play("LabIn2");
        }
        else if (num == 3)
        {
            starAni.Play("LabIn3");
        }
        else if (num >= 4)
        {
            starAni.Play("LabIn4");
        }

    }
}
