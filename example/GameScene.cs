// Stands in for the engine's scene file "Game": the player, the track generator and the in-game panels.
using UnityEngine;
using static Kit;

public static class GameScene
{
    public static void Build()
    {
        var start = Obj("StartBlock");
        var sb = Add<StartBlock>(start);
        var player = Obj("Player", start);
        player.layer = 9;
        // The car starts kinematic, and SimpleCarController turns physics on only in Respawn and
        // turns it back off in Dead.
        Add<Rigidbody>(player).isKinematic = true;
        Box(player, Vector3.zero, new Vector3(1, 1, 2));
        // getSmoke is this Smoke child, which SimpleCarController activates only while a touch is
        // held, that is, while drifting.
        Add<SimpleCarController>(player).getSmoke = Obj("Smoke", player);

        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        // The chained assignment stores one _CamPos in both sb.cam and cp, so the settings below
        // also reach StartBlock's reference.
        var cp = sb.cam = Add<_CamPos>(cam);
        cp.playerObj = player.transform;
        cp.distanceAway = 8;
        cp.distanceUp = 5;
        cp.smooth = 5;

        // Both panels are built before the map generator and ADSManager because mg.gamepanel and
        // both ads fields take these _UIObjects.
        var ingame = InGame();
        var dead = Dead();

        var mg = sb.mg = Add<NewMapGenerator>(Obj("MapGenerator"));
        mg.gamepanel = ingame;
        mg.checkPointObj = Add<CheckPoint>(Obj("CheckPoint"));
        mg.coin = Prefabs.CoinPrefab;
        mg.despawnParticle = Prefabs.Particle;
        // Three skyboxes match Loading's skyboxindex = i / 2 for six maps: maps 0–5 give
        // 0,0,1,1,2,2.
        mg.skyboxArray = new[] { new Material("sky0"), new Material("sky1"), new Material("sky2") };
        mg.trackParent = Obj("Tracks").transform;

        var lap = Add<LapTimeManager>(Obj("LapTimeManager"));
        lap.currentLapTimeTxt = Txt("Lap Time Text", lap.gameObject, "00:00:00");
        lap.bestLapTimeTxt = Txt("Best Lap Time Text", lap.gameObject);

        var bs = Add<BodySpawnManager>(Obj("BodySpawnManager"));
        bs.bodys = Prefabs.Bodies;
        bs.playerObj = player;

        var range = Obj("CoinCarRange");
        // Layer 10 is registered as "PlayerBody" in Program.Setup, while the car itself sits on 9,
        // "Player".
        range.layer = 10;
        Add<Rigidbody>(range).isKinematic = true;
        var cr = Add<CoinCarTriggerRange>(range);
        cr.playerObj = player;
        // A 12×4×12 trigger box centred on the range object, created and then disabled, so it
        // detects nothing until something enables cr.coll.
        cr.coll = Box(range, Vector3.zero, new Vector3(12, 4, 12), true);
        cr.coll.enabled = false;

        var lv = Add<LvlUpImage>(Ui("LvlUpImage", null));
        lv.myani = Add<Animator>(lv.gameObject);
        var stars = Ui("Lap Stars", lv.gameObject);
        Add<staringing>(stars);
        // Anim pairs state names with method names, so these eight strings give four events: each
        // of LabIn1 to LabIn4 calls StarRinging.
        lv.starAni = Anim(stars, "LabIn1", "StarRinging", "LabIn2", "StarRinging", "LabIn3", "StarRinging", "LabIn4", "StarRinging");
        lv.LabText = Txt("Lap Label", lv.gameObject);

        var ads = Add<ADSManager>(Obj("ADSManager"));
        ads.gameui = dead;
        ads.gameui111 = ingame;
    }

    static _UIObjects InGame()
    {
        var p = Ui("1_IngamePanel", null);
        var ui = Add<_UIObjects>(p);
        // The in-game panel is panel_1, the dead panel panel_0 and MainScene's menu panel panel_2.
        ui.myvalue = _UIObjects.myValue.panel_1;
        ui.ani = Add<Animator>(p);
        ui.GoldText = Txt("Gold Text", p, "0");
        ui.inGameScoreText = Txt("Lap Count Text", p, "0");
        ui.stageTxt = Txt("Stage Text", p);
        ui.ingameBestLapTime = Txt("Stage Best Text", p);
        // Off takes and returns the GameObject, so the Text is turned into its object before being
        // hidden and stored.
        ui.TutorialUI = Off(Txt("Tutorial", p, "Touch left or right to steer").gameObject);
        ui.CrystalObj = Btn("GIVECRYSTAL Btn", p, ui.OnRespawnPlayerGiveCrystal).gameObject;
        Btn("Respawn ADS Btn", p, ui.OnRespawnPlayerADS);
        Btn("Nope Btn", p, ui.OnPlayerSayNope);
        // With no handler, Btn adds no listener, so clicking SoundBtn only steps a frame.
        Btn("SoundBtn", p);
        return ui;
    }

    static _UIObjects Dead()
    {
        var p = Ui("2_DeadPanel", null);
        var ui = Add<_UIObjects>(p);
        ui.myvalue = _UIObjects.myValue.panel_0;
        ui.ani = Add<Animator>(p);
        ui.highScoreText = Txt("Best Laps Text", p);
        ui.BestLapTimeTxt = Txt("Best Time Text", p);
        ui.inGameScoreText = Txt("Result Laps Text", p, "0");
        ui.stars = new[] { Img("Star 1", p, false), Img("Star 2", p, false), Img("Star 3", p, false) };
        ui.callbackTxt = Txt("Callback Text", p);
        // The lambda reads ADSManager.Instance at click time, not while building, so the instance
        // need only exist by the time the button is pressed.
        ui.ADSButton = Btn("ADS Btn", p, () => ADSManager.Instance.ShowADS());
        foreach (var name in new[] { "Replay Button", "Home Btn", "SHARE Btn", "Achivement ", "Ranking Btn" })
            Btn(name, p);
        // crystals true gives this panel the three crystal purchase buttons; the menu's shop gets
        // none.
        Shop(ui, p, true);
        return ui;
    }
}
