/*
 * Plain row structs for SimpleSQL tables. They hold the maps with a difficulty lod and a skybox
 * index, per-map play progress keyed by mapid, car handling values and one player save row. Int
 * flags such as canplay and clearmap are read as false on 0 and true on any other value.
 */
using UnityEngine;
using SimpleSQL;

public struct maptable
{
    [PrimaryKey, AutoIncrement]
    public int id { get; set; }
    public string name { get; set; }
    public int lod { get; set; }
    public int skyboxindex { get; set; }
}

public struct carspeed
{
    public float speed { get; set; }
    public float rot { get; set; }
    public float slowvalo { get; set; }
    public float driftfactor { get; set; }
}

public struct playtable
{
    [AutoIncrement,PrimaryKey]
    public int id { get; set; }
    public int mapid { get; set; }
    public int record { get; set; }
    public int canplay { get; set; }
    public int clearmap { get; set; }
    public int starcount { get; set; }
    public float laptime { get; set; }
}

public struct datas
{
    public int gold { get; set; }
    public int cmcount { get; set; }
    /// <summary>
    /// Filled from DBManager.chrArrayJson.ToString() when the player data is saved, so it holds
    /// JSON text.
    /// </summary>
    public string chrarray { get; set; }
    public int admobcount { get; set; }
    public int currentchr { get; set; }
}
