/*
 * Each frame moves the coin image's anchored x left as GameManager.Gold gains digits, with y fixed
 * at 1.7.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinTextPos : MonoBehaviour {

    public Image image;
    private Vector2 returnPos;
	// Update is called once per frame
	void Update ()
    {
        image.rectTransform.anchoredPosition = imagePos();
	}
    Vector2 imagePos()
    {
        // E.g. Gold 250 falls in the 100 to 999 branch and gets x 36; a negative value matches no
        // branch and keeps the previous x.
        if(GameManager.Gold >= 0 && GameManager.Gold < 10)
        {
            returnPos.x = 50;
        }else
            if (GameManager.Gold >= 10 && GameManager.Gold < 100)
        {
            returnPos.x = 42;
        }else
            if (GameManager.Gold >= 100 && GameManager.Gold < 1000)
        {
            returnPos.x = 36;
        }else
            if (GameManager.Gold >= 1000 && GameManager.Gold < 10000)
        {
            returnPos.x = 24;
        }else
            if (GameManager.Gold >= 10000)
        {
            returnPos.x = 16;
        }
        returnPos.y = 1.7f;
        return returnPos;
    }
}
