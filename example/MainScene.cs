// Stands in for the engine's scene file "Main": the menu.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static class MainScene
{
    public static void Build()
    {
        // The map select panel is built at the root, not under the main panel, and only its
        // GameObject is kept in ui.mapscrollpanel.
        var maps = MapSelect();
        var p = Ui("0_ MainPanel", null);
        var ui = Add<_UIObjects>(p);
        ui.myvalue = _UIObjects.myValue.panel_2;
        ui.ani = Add<Animator>(p);
        ui.mapscrollpanel = maps.gameObject;
        ui.GoldText = Txt("Gold Text", p, "0");
        ui.GachaButton = Btn("Gacha Btn", p, () => ui.PopupGacha(true));
        Shop(ui, p, false);
        // Both block images and both block texts start disabled (on = false) and are created
        // separately for map opening and map loading.
        ui.mapscrollopenblock = Img("Map Block", p, false);
        ui.mapscrollopenTxt = Txt("Map Block Text", p, "Loading maps", false);
        ui.mapscrollopenblockWhileLoadMap = Img("Load Block", p, false);
        ui.mapscrollopenTxtWhileLoadMap = Txt("Load Block Text", p, "Loading", false);
        Btn("Map Btn", p, ui.OpenMapArray);
        Btn("Car Btn", p, () => ui.ChrSelection(true));
        Btn("Credit Btn", p, () => ui.PopupCredit(true));
        Btn("FB Btn", p, ui.ShowFB);
        Btn("Rate Btn", p, ui.RateUs);
        Btn("Achieve Btn", p, ui.ShowAchivement);
        Btn("Leader Btn", p, ui.ShowLeaderBoard);
        Btn("Restore Btn", p, ui.RestoreBuy);

        // Credit, quit and car panels start inactive via Off; their buttons open and close them
        // through the _UIObjects methods.
        var credit = ui._creditPanel = Off(Ui("Credit Panel", p));
        Txt("Credit Text", credit, "Credits");
        Btn("Close Credit Btn", credit, () => ui.PopupCredit(false));

        var quit = ui.QuitPanel = Off(Ui("Quit Panel", p));
        Txt("Quit Text", quit, "Quit the game?");
        Btn("Yes Btn", quit, ui.ApplicationQuit);
        Btn("No Btn", quit, () => ui.PopupQuitPanel(false));

        var cars = ui._chrSelection = Off(Ui("Car Panel", p));
        Btn("Close Car Btn", cars, () => ui.ChrSelection(false));
        // The car panel has a single coin-car purchase button, kept in a one-element array.
        ui.coincarpurchaseBtn = new[] { Btn("CoinCar Btn", cars, ui.BuyCoinCars) };
        var list = Ui("CarSelectPanel", cars);
        var snap = Add<ScrollRectSnap>(list);
        snap.panel = Rt(Ui("Car List", list));
        // Thirty entries placed 200 units apart in x, so "Car 5" sits at 1000; ScrollRectSnap
        // shows gameObject.name, and index 29 is the car purchaseInAppCar selects.
        snap.cars = new RectTransform[30];
        for (int i = 0; i < 30; i++)
            snap.cars[i] = Rt(Ui("Car " + i, snap.panel.gameObject, i * 200));
        snap.center = Rt(Ui("Car Center", list));
        snap.carNameTxt = Txt("Car Name", list);
        // Hooking StartDrag and EndDrag sets ScrollRectSnap's dragging flag, which stops its
        // Update from snapping while a drag is in progress.
        Scroll(list, snap.panel, snap.StartDrag, snap.EndDrag);

        ui._gachaPanel = Gacha(ui, p);
        Carousel(p);

        var show = Obj("CarShow");
        var mb = Add<MainBodySpawnManager>(show);
        mb.mainBodys = Prefabs.MainBodies;
        mb.parent = Obj("Car Show Parent", show);

        var cm = Add<_CrossMarketingManager>(Obj("CrossMarketing"));
        var canvas = cm.crossCanvas = Off(Ui("CrossCanvas", cm.gameObject));
        cm.crossAnima = Add<Animator>(canvas);
        cm.img = Add<RawImage>(Ui("CM Image", canvas));
        Btn("Market Btn", canvas, cm.GoMarket);
        Btn("Close CM Btn", canvas, cm.UIOut);
    }

    static MapScrollManager MapSelect()
    {
        // Builds three difficulty tabs, each a list holding two map buttons; button ids are 2 * d
        // + k, so Hard (d = 2) holds maps 4 and 5.
        var p = Ui("MapSelectPanel", null);
        var m = Add<MapScrollManager>(p);
        m.CLicked = Ui("Clicked", p).transform;
        m.notCLicked = Ui("Not Clicked", p).transform;
        Btn("Close Map Btn", p, m.SetDeactive);
        string[] tabs = { "Easy", "Normal", "Hard" };
        m.Panels = new GameObject[3];
        m.scrollPanelRectY = new RectTransform[3];
        m.mapListArrays = new UIMapBtnInfo[6];
        for (int d = 0; d < 3; d++)
        {
            // A per-iteration copy is needed because the for variable d is shared by all
            // iterations; capturing d would make every tab call SetClicked(3).
            int n = d;
            Btn(tabs[d] + " Tab", p, () => m.SetClicked(n));
            var list = m.Panels[d] = Ui(tabs[d] + " List", m.notCLicked.gameObject);
            m.scrollPanelRectY[d] = Rt(list);
            for (int k = 0; k < 2; k++)
                m.mapListArrays[2 * d + k] = MapBtn(2 * d + k, k + 1, list);
        }
        // willOffScrollviewPanels is the same array instance as Panels, not a copy.
        m.willOffScrollviewPanels = m.Panels;
        m.easyPanels = new[] { m.mapListArrays[0], m.mapListArrays[1] };
        m.normalPanels = new[] { m.mapListArrays[2], m.mapListArrays[3] };
        m.hardPanels = new[] { m.mapListArrays[4], m.mapListArrays[5] };
        return m;
    }

    static UIMapBtnInfo MapBtn(int id, int num, GameObject list)
    {
        var b = Btn("Map Btn " + id, list);
        var go = b.gameObject;
        var info = Add<UIMapBtnInfo>(go);
        // The listener is added here rather than through Btn's parameter because info exists only
        // after the button has been created.
        b.onClick.AddListener(info.PlayMap);
        info.id = id;
        info.mapListNum = num;
        info.nameTxt = Txt("Map " + id + " Name", go);
        info.lapTxt = Txt("Map " + id + " Laps", go);
        info.timeTxt = Txt("Map " + id + " Time", go);
        info.stars = new[] { Img("Map " + id + " Star 1", go, false), Img("Map " + id + " Star 2", go, false), Img("Map " + id + " Star 3", go, false) };
        info.lockImg = Img("Map " + id + " Lock", go);
        return info;
    }

    static GameObject Gacha(_UIObjects ui, GameObject p)
    {
        var panel = Off(Ui("GachaPanel", p));
        var g = Add<GachaManager>(Ui("GachaManager", panel));
        // Two events: the GachaGetCar state calls GetRandomCar and GachaIdle calls DestoryBody.
        Anim(g.gameObject, "GachaGetCar", "GetRandomCar", "GachaIdle", "DestoryBody");
        g.NewCarArrays = Prefabs.GachaCars;
        g.NameTxt = Txt("Gacha Name", panel);
        g.UniqueTxt = Txt("Gacha Unique", panel);
        g.parent = Obj("Gacha Car Parent", panel);
        g.btn = Btn("Get Car Btn", panel, g.GachaGetCarAnima);
        // PurchaseBtn is a plain UI object with no Button component.
        g.PurchaseBtn = Ui("Purchase Btn", panel);
        Btn("Return Btn", panel, g.TouchToReturn);
        Btn("Close Gacha Btn", panel, () => ui.PopupGacha(false));
        return panel;
    }

    static void Carousel(GameObject parent)
    {
        var go = Ui("MapCarousel", parent);
        var r = Add<MapScrollRect>(go);
        var panel = Ui("Carousel Panel", go);
        r.panel = Rt(panel);
        r._MapList = new Image[6];
        r._mapStatsList = new MapStats[6];
        for (int i = 0; i < 6; i++)
        {
            // Carousel entries are spaced 300 units apart in x, so map 4 sits at 1200.
            var map = Ui("Carousel Map " + i, panel, i * 300);
            r._MapList[i] = Add<Image>(map);
            var s = r._mapStatsList[i] = Add<MapStats>(map);
            s.name = "Map " + (i + 1);
            s.Lv = i;
            // Meter values rise by 100 per map: map 0 gets 500, map 5 gets 1000.
            s.myMeter = 500 + 100 * i;
            // The cast maps index i to the enum member whose underlying value is i.
            s.myvalu = (MapStats.myvalue)i;
        }
        r.center = Rt(Ui("Carousel Center", go));
        r.beforeMeterTxt = Txt("Before Meter", go);
        r.nextMeterTxt = Txt("Next Meter", go);
        r._startBtn = Btn("Start Btn", go, r.GoPlay);
        r._lockBtn = Img("Lock Img", go);
        Scroll(go, r.panel, r.StartDrag, r.EndDrag);
    }
}
