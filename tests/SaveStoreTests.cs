/*
 * Checks GameDB's SQLite save, GAME.db, inside each run's save folder. The first start creates it
 * with defaults, and a later GameRun on the same folder reads back what was changed. WriteOldSave
 * builds an older layout directly through SQLiteDB before run.Start, so the game finds an existing
 * file and has to move its data over.
 */
using System.Collections.Generic;
using SQLiteDatabase;
using UnityEngine;
using Xunit;

/// <summary>The save store that GameDB keeps in GAME.db.</summary>
public class SaveStoreTests
{
    [Fact]
    public void FirstStartMakesTheSaveAndLaterStartsReadIt()
    {
        using (GameRun run = new GameRun())
        {
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(run.Save, "GAME.db")));
            Assert.Equal(65000, run.Coins);
            Assert.Equal(1, GameDB.instance._GetMaxLevel_V2());
            Assert.True(GameDB.instance._GetMusic());
            Assert.True(GameDB.instance._GetSFX());
            Assert.Equal(1, GameDB.instance._GetControlType());
            // A later scene's own DATABASE object leaves the store open when it goes.
            Object.Destroy(new GameObject("Later").AddComponent<GameDB>().gameObject);
            // Object.Destroy takes effect only later in the frame, so the short wait lets the
            // extra GameDB really go. The writes that follow then prove the store is still open.
            run.Wait(0.1f);
            GameDB.instance._SetSFX(false);
            GameDB.instance._SetMusic(false);
            GameDB.instance._SetControlType(2);
            GameDB.instance._AddCoin(-5000);

            using (GameRun again = new GameRun(save: run.Save))
            {
                // 65000 - 5000 = 60000, and the sound, music and control settings come back as
                // they were written.
                Assert.Equal(60000, again.Coins);
                Assert.False(GameDB.instance._GetSFX());
                Assert.False(GameDB.instance._GetMusic());
                Assert.Equal(2, GameDB.instance._GetControlType());
            }
        }
    }

    /// <summary>An old save: the 50-column levels table and no levels_V2.</summary>
    static void WriteOldSave(string folder, int openLevels)
    {
        // Writes to the folder the run will use, so this must happen before run.Start.
        SQLiteDB db = SQLiteDB.Instance;
        db.DBLocation = folder;
        db.DBName = "GAME.db";
        db.CreateDatabase("GAME.db", true);
        db.ConnectToDefaultDatabase("GAME.db", false);
        DBSchema levels = new DBSchema("levels");
        levels.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, true, true);
        for (int i = 1; i <= 50; i++) levels.AddField("Level_" + i, SQLiteDB.DB_DataType.DB_INT, 0);
        db.CreateTable(levels);
        List<SQLiteDB.DB_DataPair> row = new List<SQLiteDB.DB_DataPair> { new SQLiteDB.DB_DataPair { fieldName = "Id", value = "0" } };
        // Level_1 through Level_openLevels are 1 and the rest are 0, all in the single row with Id
        // 0.
        for (int i = 1; i <= 50; i++) row.Add(new SQLiteDB.DB_DataPair { fieldName = "Level_" + i, value = i <= openLevels ? "1" : "0" });
        db.Insert("levels", row);
        // system_coin.coin and Setting.Control each get one row holding 7, which is where the
        // migrated 7 coins come from.
        foreach (string table in new[] { "system_coin", "Setting" })
        {
            DBSchema s = new DBSchema(table);
            s.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, true, true);
            s.AddField(table == "Setting" ? "Control" : "coin", SQLiteDB.DB_DataType.DB_INT, 0);
            db.CreateTable(s);
            db.Insert(table, new List<SQLiteDB.DB_DataPair> { new SQLiteDB.DB_DataPair { fieldName = "Id", value = "0" }, new SQLiteDB.DB_DataPair { fieldName = table == "Setting" ? "Control" : "coin", value = "7" } });
        }
        // The cars table is created empty.
        DBSchema cars = new DBSchema("cars");
        cars.AddField("Id", SQLiteDB.DB_DataType.DB_INT, 0, false, false, false);
        cars.AddField("carname", SQLiteDB.DB_DataType.DB_TEXT, 20);
        db.CreateTable(cars);
        db.Dispose();
    }

    [Fact]
    public void AnOldSaveWithAllFiftyLevelsOpenMovesToLevelsV2()
    {
        using (GameRun run = new GameRun(start: false))
        {
            WriteOldSave(run.Save, 50);
            run.Start();
            // With all 50 old levels open, the moved maximum is 51. The old 7 coins carry over,
            // and the cloud coin starts at 0.
            Assert.Equal(51, GameDB.instance._GetMaxLevel_V2());
            Assert.Equal(7, run.Coins);
            Assert.Equal(0, GameDB.instance._GetCloudCoin());
        }
    }
}
