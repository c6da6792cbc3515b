// Stands in for the engine's scene file "Loading": the managers that live across scenes.
using System.Linq;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static class Loading
{
    public static void Build()
    {
        var gm = Obj("GameManager");
        gm.tag = "GameManager";
        // The "GameManager" tag is what ScrollRectSnap and SimpleCarController look up with
        // FindGameObjectWithTag.
        Add<GameManager>(gm).TestMode = false;

        var db = Obj("DBManager");
        Add<SimpleSQLManager>(db);
        // Six records with ids 0–5 and names "Map 1" to "Map 6"; lod and skyboxindex are i / 2
        // with integer division, so maps pair up, e.g. i = 3 gives 1.
        Add<DBManager>(db).mapdatas = Enumerable.Range(0, 6)
            .Select(i => new DBManager.MapData { id = i, name = "Map " + (i + 1), lod = i / 2, skyboxindex = i / 2 })
            .ToArray();

        var sm = Obj("SoundManager");
        Add<AudioSource>(sm);
        var s = Add<SoundManager>(sm);
        s.bgmAudioSource = Source("BGM", sm, "bgm");
        s.driftSource = Source("Drift", sm, "drift");
        s.boosterSource = Source("Booster", sm, "booster");
        s.sfxClips = new[] { new AudioClip("yeah") };
        s.driftClip = new AudioClip("drift");
        s.getCoin = new AudioClip("coin");
        s.deadUIClip = new AudioClip("deadui");
        s.StarRingingClip = new AudioClip("star");
        s.BtnRingingClip = new AudioClip("button");
        s.ScrollRingingClip = new AudioClip("scroll");
        s.getcarWowClip = new AudioClip("getcar");
        s.respawnClip = new AudioClip("respawn");
        s.useCoinClip = new AudioClip("usecoin");

        // _UIManager gets fixed-size arrays: two empty GameUI slots, six empty GameScene button
        // slots and empty Main button and dead-text arrays.
        var ui = Add<_UIManager>(Obj("_UIManager"));
        ui.sfxSoundSprite = new[] { new Sprite("sound_on"), new Sprite("sound_off") };
        ui.bgmSoundSprite = new Sprite[0];
        ui.GameUI = new _UIObjects[2];
        ui.GameSceneBtn = new Button[6];
        ui.MainSceneBtn = new Button[0];
        ui._game_deadtxt = new Text[0];
        ui.currentscene = _UIManager.currentScene.loading;

        Add<SceneChangeManager>(Obj("SceneChangeManager"));
        Add<IapManager>(Obj("IapManager"));
        Add<SocialPlatformManager>(Obj("SocialPlatformManager"));
        var an = Obj("AnalyticsManager");
        // The GoogleAnalyticsV4 component is added to the same object as AnalyticsManager and
        // handed to it directly.
        Add<AnalyticsManager>(an).googleAnalytics = Add<GoogleAnalyticsV4>(an);
        Add<LoadingScene>(Obj("LoadingScene"));
    }

    /// <summary>
    /// Each source is a named child of the SoundManager object carrying its own clip; the child's
    /// Transform is returned, not the AudioSource.
    /// </summary>
    static Transform Source(string name, GameObject parent, string clip)
    {
        var a = Add<AudioSource>(Obj(name, parent));
        a.clip = new AudioClip(clip);
        return a.transform;
    }
}
