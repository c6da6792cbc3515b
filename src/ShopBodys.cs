using UnityEngine;

public class ShopBodys : MonoBehaviour {
    // The gacha car's display name and unique name, shown by GachaManager.
    public string name;
    public string UniqueName;
}
