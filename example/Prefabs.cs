// Stands in for the engine's prefab assets: track pieces, coin, particle, skids and the car bodies.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Kit;

public static class Prefabs
{
    /// <summary>
    /// These fields are filled by Build, which Program.Setup runs before registering the scenes
    /// that read them.
    /// </summary>
    public static Transform CoinPrefab, Particle;
    public static Body[] Bodies;
    public static Transform[] MainBodies, GachaCars;

    public static void Build()
    {
        // Registers six tracks as "Track/TrackNum0" to "TrackNum5"; only pieces 1 and 3 are left
        // turns.
        for (int i = 0; i < 6; i++)
            Engine.RegisterResource("Track/TrackNum" + i, Track(i, i == 1 || i == 3));
        // Three skid resources, "Skids/Skid0" to "Skid2", each with deadTime 2; the despawn
        // particle gets 1.
        for (int n = 0; n < 3; n++)
            Engine.RegisterResource("Skids/Skid" + n, Suicide("Skid" + n, 2).gameObject);
        Particle = Suicide("DespawnParticle", 1);

        var coin = Engine.Asset("Coin");
        var c = Add<Coin>(coin);
        c.myCost = 10;
        c.coinParticle = Engine.Asset("CoinParticle").transform;
        Box(coin, Vector3.zero, new Vector3(1, 2, 1), true);
        CoinPrefab = coin.transform;

        Bodies = new Body[30];
        MainBodies = new Transform[30];
        GachaCars = new Transform[30];
        for (int i = 0; i < 30; i++)
        {
            var b = Bodies[i] = Add<Body>(Engine.Asset("Body" + i));
            // The skid name cycles through the three registered skids: body 7 gives 7 % 3 = 1,
            // "Skid1".
            b.skidname = "Skid" + i % 3;
            b.bodybody = Obj("BodyBody", b.gameObject);
            b.mySuspension = b.bodybody.transform;
            b.firePos = new Vector3(0, 0, -1);
            // The chained assignment gives the left skid and the left booster one shared point,
            // and likewise on the right.
            b.SkidleftPos = b.boosterLeftPos = new Vector3(-0.5f, 0, -1);
            b.SkidrightPos = b.boosterRightPos = new Vector3(0.5f, 0, -1);
            MainBodies[i] = Engine.Asset("MainBody" + i).transform;
            var shop = Add<ShopBodys>(Engine.Asset("GachaCar" + i));
            shop.name = "Car " + i;
            shop.UniqueName = "Unique " + i;
            GachaCars[i] = shop.transform;
        }
    }

    static Transform Suicide(string name, float time)
    {
        var go = Engine.Asset(name);
        Add<AutoSuicide>(go).deadTime = time;
        return go.transform;
    }

    static GameObject Track(int i, bool turn)
    {
        var go = Engine.Asset("TrackNum" + i);
        go.layer = 8;
        var t = Add<_Track>(go);
        t.myRotValue = turn ? _Track.rot.left : _Track.rot.straight;
        t.myCoinLists = new List<Transform>();
        Anim(go, "TrackDespawn", "Destroy");
        // The next piece attaches at (20, 0, 20) after a turn and at (0, 0, 40) after a straight,
        // the far end of each floor.
        t._endAttachPoint = At(Obj("_endAttachPoint", go), turn ? new Vector3(20, 0, 20) : new Vector3(0, 0, 40)).transform;
        if (turn)
        {
            // An L of two slabs: one along z from 0 to 23 and one along x from 3 to 20 at z = 20,
            // both 6 wide.
            Floor(go, new Vector3(0, 0, 11.5f), new Vector3(6, 1, 23));
            Floor(go, new Vector3(11.5f, 0, 20), new Vector3(17, 1, 6));
        }
        else
            Floor(go, new Vector3(0, 0, 20), new Vector3(6, 1, 40));
        Zone(go, "SpawnMapCheck", ZoneCheck.myType.SpawnMapCheck, new Vector3(0, 1, 10), new Vector3(6, 4, 1));
        if (turn)
            Zone(go, "EndCheck", ZoneCheck.myType.EndCheck, new Vector3(18, 1, 20), new Vector3(1, 4, 6));
        else
            Zone(go, "EndCheck", ZoneCheck.myType.EndCheck, new Vector3(0, 1, 38), new Vector3(6, 4, 1));
        // Coins sit at y = 1 along the driving line: three on a turn, four on a straight.
        var coins = turn
            ? new[] { new Vector3(0, 1, 12), new Vector3(8, 1, 20), new Vector3(15, 1, 20) }
            : new[] { new Vector3(0, 1, 12), new Vector3(0, 1, 20), new Vector3(0, 1, 28), new Vector3(0, 1, 34) };
        // Select's index k names the markers "Coin Pos 0", "Coin Pos 1" and so on, in the order
        // listed.
        t.coinPositions = coins.Select((p, k) => At(Obj("Coin Pos " + k, go), p).transform).ToArray();
        return go;
    }

    static void Floor(GameObject track, Vector3 center, Vector3 size)
    {
        var f = Obj("Floor", track);
        f.layer = 8;
        // Only x and z of center are used; y is forced to -0.5 with a height of 1, so the floor's
        // top lies at y = 0.
        Box(f, new Vector3(center.x, -0.5f, center.z), size);
    }

    static void Zone(GameObject track, string name, ZoneCheck.myType type, Vector3 pos, Vector3 size)
    {
        // Each zone is a trigger box at pos on the track piece, carrying a ZoneCheck of the given
        // type.
        var z = At(Obj(name, track), pos);
        Add<ZoneCheck>(z).mytype = type;
        Box(z, Vector3.zero, size, true);
    }
}
