-- The game's database, as shipped: schema and first-run seed (run once when db.sqlite3 is absent).
CREATE TABLE data(gold INTEGER, cmcount INTEGER, chrarray TEXT, admobcount INTEGER, currentchr INTEGER);
CREATE TABLE playtable(id INTEGER PRIMARY KEY AUTOINCREMENT, mapid INTEGER, record INTEGER, canplay INTEGER, clearmap INTEGER, starcount INTEGER, laptime REAL);
CREATE TABLE carspeed(speed REAL, rot REAL, slowvalo REAL, driftfactor REAL);
INSERT INTO data VALUES (0, 0, '{"chr0":true,"chr1":false,"chr2":false,"chr3":false,"chr4":false,"chr5":false,"chr6":false,"chr7":false,"chr8":false,"chr9":false,"chr10":false,"chr11":false,"chr12":false,"chr13":false,"chr14":false,"chr15":false,"chr16":false,"chr17":false,"chr18":false,"chr19":false,"chr20":false,"chr21":false,"chr22":false,"chr23":false,"chr24":false,"chr25":false,"chr26":false,"chr27":false,"chr28":false,"chr29":false}', 0, 0);
INSERT INTO playtable(mapid, record, canplay, clearmap, starcount, laptime) VALUES
(0, 0, 1, 0, 0, 0),
(1, 0, 0, 0, 0, 0),
(2, 0, 1, 0, 0, 0),
(3, 0, 0, 0, 0, 0),
(4, 0, 1, 0, 0, 0),
(5, 0, 0, 0, 0, 0);
-- car i: speed 12 + i*0.2 units/s, turns 90 deg/s, drifting takes 3 off, keeps 0.9 of the slide.
INSERT INTO carspeed VALUES
(12.0, 90, 3, 0.9),
(12.2, 90, 3, 0.9),
(12.4, 90, 3, 0.9),
(12.6, 90, 3, 0.9),
(12.8, 90, 3, 0.9),
(13.0, 90, 3, 0.9),
(13.2, 90, 3, 0.9),
(13.4, 90, 3, 0.9),
(13.6, 90, 3, 0.9),
(13.8, 90, 3, 0.9),
(14.0, 90, 3, 0.9),
(14.2, 90, 3, 0.9),
(14.4, 90, 3, 0.9),
(14.6, 90, 3, 0.9),
(14.8, 90, 3, 0.9),
(15.0, 90, 3, 0.9),
(15.2, 90, 3, 0.9),
(15.4, 90, 3, 0.9),
(15.6, 90, 3, 0.9),
(15.8, 90, 3, 0.9),
(16.0, 90, 3, 0.9),
(16.2, 90, 3, 0.9),
(16.4, 90, 3, 0.9),
(16.6, 90, 3, 0.9),
(16.8, 90, 3, 0.9),
(17.0, 90, 3, 0.9),
(17.2, 90, 3, 0.9),
(17.4, 90, 3, 0.9),
(17.6, 90, 3, 0.9),
(17.8, 90, 3, 0.9);
