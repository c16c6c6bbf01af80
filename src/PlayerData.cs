/*
 * Keeps all player progress in one static PlayerSaveData object, with one StageSave entry per
 * stage, and writes it as JSON to PlayerSave.dat under the persistent data path. Load replaces the
 * in-memory object from that file, or writes the current data when there is no file. Save
 * overwrites the file. The stage getters and setters take 1-based stage numbers, call
 * CheckStageCount so the list grows on demand, and then index stage - 1. Text is plain JSON while
 * CloseEncryptDecrypt is true, and DES output as hex text otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[Serializable]
public class StageSave
{
    public int Level = 1;
    public int MaxLevel = 1;
    public int Exp;
    public float Money;
    public float MoneyEarn;
    public float SpawnBoxTime = 10f;
    public int NowMinBuilidngLevel;
    public int NowMaxBuildingLevel = 1;
    public int ReachMaxBuildingLevel = 1;
    public List<int> BuildingBuyTimes = new List<int>();
    /// <summary>
    /// NotificationManager reads this as a count of seconds left.
    /// </summary>
    public int FreeGiftBoxTime;
    public int Prestige;
    //新的玩家抽成就時，要補上成就的資料
    public AchievementState[] Achievement = new AchievementState[8];
    public List<PlaneState> PlaneState = new List<PlaneState>();
}

[Serializable]
public class PlayerSaveData
{
    /// <summary>
    /// Written with DateTime.ToString and read back with DateTime.Parse, so both sides use the
    /// current culture's format.
    /// </summary>
    public string CloseTime = UnbiasedTime.Instance.Now().ToString();
    public List<StageSave> StageSave = new List<StageSave>();
    public int DoubleMoneyTime;
}

public class PlayerSave
{
    private static PlayerSaveData PlayerSaveFile = new PlayerSaveData();
    /// <summary>
    /// Save and Load both test this flag, so a file written under one setting can only be read
    /// under the same setting.
    /// </summary>
    private static bool CloseEncryptDecrypt = true;

    public static void Save()
    {
        var json = JsonUtility.ToJson(PlayerSaveFile);
        string filePath = Path.Combine(Application.persistentDataPath, "PlayerSave.dat");
        // FileMode.Create truncates an existing file, so each save replaces the whole previous
        // content.
        using (FileStream fs = new FileStream(filePath, FileMode.Create))
        {
            using (StreamWriter writer = new StreamWriter(fs))
            {
                if (CloseEncryptDecrypt)
                {
                    writer.Write(json);
                }
                else
                {
                    writer.Write(EncryptString(json));
                }
            }
        }
    }

    public static void Load()
    {
        string filePath = Path.Combine(Application.persistentDataPath, "PlayerSave.dat");
        if (File.Exists(filePath))
        {
            using (StreamReader reader = new StreamReader(filePath))
            {
                var data = reader.ReadToEnd();
                if (!CloseEncryptDecrypt)
                {
                    data = DecryptString(data);
                }
                // Replaces the entire in-memory object, so changes made since the last Save are
                // discarded.
                PlayerSaveFile = JsonUtility.FromJson<PlayerSaveData>(data);
            }
        }
        else
        {
            // When no file exists the current data is written, on first run the defaults, so later
            // loads find a file.
            PlayerSave.Save();
        }
    }

    public static void Delete()
    {
        string filePath = Path.Combine(Application.persistentDataPath, "PlayerSave.dat");
        if (File.Exists(filePath))
        {
            // Only the file is removed; the in-memory data stays as it was until the next Load.
            File.Delete(filePath);
        }
    }

    /// <summary>
    /// Appends one StageSave when the stage number is past the end. For example, with 2 stages
    /// saved, stage 3 adds a third entry so index 2 becomes valid.
    /// </summary>
    private static void CheckStageCount(int stage)
    {
        if (PlayerSaveFile == null)
            PlayerSaveFile = new PlayerSaveData();
        if (stage > PlayerSaveFile.StageSave.Count)
        {
            PlayerSaveFile.StageSave.Add(new StageSave());
        }
    }

    /// <summary>
    /// Resizes the achievement array to 8 entries when a loaded save has another length, copying
    /// old entries by position. For example, 6 entries are copied into slots 0 to 5 and slots 6 and
    /// 7 are left at their default.
    /// </summary>
    private static void CheckOldSaveAcheivement(int stage)
    {
        if (PlayerSaveFile.StageSave[stage - 1].Achievement.Length != 8)
        {
            var arr = PlayerSaveFile.StageSave[stage - 1].Achievement;
            PlayerSaveFile.StageSave[stage - 1].Achievement = new AchievementState[8];
            for (int i = 0; i < arr.Length; i++)
            {
                PlayerSaveFile.StageSave[stage - 1].Achievement[i] = arr[i];
            }
        }
    }

    public static int GetLevel(int stage)
    {
        CheckStageCount(stage);
        return PlayerSaveFile.StageSave[stage - 1].Level;
    }

    public static void SetLevel(int stage, int level)
    {
        CheckStageCount(stage);
        PlayerSaveFile.StageSave[stage - 1].Level = level;
        // MaxLevel only rises. For example, Level 5 and MaxLevel 7 followed by SetLevel(3) gives
        // Level 3 and MaxLevel 7.
        if (level > PlayerSaveFile.StageSave[stage - 1].MaxLevel)
        {
            PlayerSaveFile.StageSave[stage - 1].MaxLevel = level;
        }
    }

    public static int GetMaxLevel(int stage)
    {
        CheckStageCount(stage);
        return PlayerSaveFile.StageSave[stage - 1].MaxLevel;
    }


    public static int GetExp(int stage)
    {
        CheckStageCount(stage);
        return PlayerSaveFile.StageSave[stage - 1].Exp;
    }
    public static void SetExp(int stage, int exp)
    {
        CheckStageCount(stage);
        PlayerSaveFile.StageSave[stage - 1].Exp = exp;
    }

    public static float GetMoney(int stage)
    {
        CheckStageCount(stage);
        return PlayerSaveFile.StageSave[stage - 1].Money;
    }
    public static void SetMoney(int stage, float money)
    {
        CheckStageCount(stage);
        PlayerSaveFile.StageSave[stage - 1].Money = money;
    }

    public static float GetMoneyEarn(int stage)
    {
        CheckStageCount(stage);
        return PlayerSaveFile.StageSave[stage - 1].MoneyEarn;
    }
    public static void SetMoneyEarn(int stage, float moneyEarn)
    {
        CheckStageCount(stage);
        PlayerSaveFile.StageSave[stage - 1].MoneyEarn = moneyEarn;
    }

    public static float GetSpawnBoxTime(int stage)
    {
        CheckStageCount(stage);
        return PlayerSaveFile.StageSave[stage - 1].SpawnBoxTime;
    }
    public static void SetSpawnBoxTime(int stage, float spawnBoxTime)
    {
        CheckStageCount(stage);
        PlayerSaveFile.StageSave[stage - 1].SpawnBoxTime = spawnBoxTime;
    }

    public static int GetNowMinBuildingLevel(int stage)
    {
        CheckStageCount(stage);
        return PlayerSaveFile.StageSave[stage - 1].NowMinBuilidngLevel;
    }
    public static void SetNowMinBuildingLevel(int stage, int nowMinBuildingLevel)
    {
        CheckStageCount(stage);
        PlayerSaveFile.StageSave[stage - 1].NowMinBuilidngLevel = nowMinBuildingLevel;
    }

    public static int GetNowMaxBuildingLevel(int stage)
    {
        CheckStageCount(stage);
        return PlayerSaveFile.StageSave[stage - 1].NowMaxBuildingLevel;
    }
    public static void SetNowMaxBuildingLevel(int stage, int nowMaxBuildingLevel)
    {
        CheckStageCount(stage);
        PlayerSaveFile.StageSave[stage - 1].NowMaxBuildingLevel = nowMaxBuildingLevel;
        // ReachMaxBuildingLevel tracks the highest value ever set, in the same way MaxLevel does
        // in SetLevel.
        if (nowMaxBuildingLevel > PlayerSaveFile.StageSave[stage - 1].ReachMaxBuildingLevel)
        {
            PlayerSaveFile.StageSave[stage - 1].ReachMaxBuildingLevel = nowMaxBuildingLevel;
        }
    }

    public static int GetReachMaxBuildingLevel(int stage)
    {
        CheckStageCount(stage);
        // A stored value of 1 or less is replaced by the current max building level, and this read
        // writes that value back into the save data.
        if (PlayerSaveFile.StageSave[stage - 1].ReachMaxBuildingLevel <= 1)
        {
            PlayerSaveFile.StageSave[stage - 1].ReachMaxBuildingLevel =
                PlayerSaveFile.StageSave[stage - 1].NowMaxBuildingLevel;
        }
        return PlayerSaveFile.StageSave[stage - 1].ReachMaxBuildingLevel;
    }

    public static int GetFreeGiftBoxTime(int stage)
    {
        CheckStageCount(stage);
        return PlayerSaveFile.StageSave[stage - 1].FreeGiftBoxTime;
    }
    public static void SetFreeGiftBoxTime(int stage, int freeGiftBoxTime)
    {
        CheckStageCount(stage);
        PlayerSaveFile.StageSave[stage - 1].FreeGiftBoxTime = freeGiftBoxTime;
    }

    public static int GetBuildingBuyTimes(int stage, int index)
    {
        CheckStageCount(stage);
        // Reading at or past the end appends one zero. With Count 3, index 3 adds an entry and
        // returns 0.
        if (index >= PlayerSaveFile.StageSave[stage - 1].BuildingBuyTimes.Count)
        {
            PlayerSaveFile.StageSave[stage - 1].BuildingBuyTimes.Add(0);
        }
        return PlayerSaveFile.StageSave[stage - 1].BuildingBuyTimes[index];
    }
    public static void SetBuildingBuyTimes(int stage, int level)
    {
        CheckStageCount(stage);
        // The parameter is used as a list index, and that entry must already exist, for example
        // from a previous GetBuildingBuyTimes call.
        PlayerSaveFile.StageSave[stage - 1].BuildingBuyTimes[level]++;
    }

    public static void SetBulildngBuyTimesZero(int stage)
    {
        CheckStageCount(stage);
        // Keeps the list length and only clears the counts.
        for (int i = 0; i < PlayerSaveFile.StageSave[stage - 1].BuildingBuyTimes.Count; i++)
        {
            PlayerSaveFile.StageSave[stage - 1].BuildingBuyTimes[i] = 0;
        }
    }

    public static int GetPrestige(int stage)
    {
        CheckStageCount(stage);
        // Stored prestige is clamped to 9 when read and the clamp is written back, so 12 becomes
        // 9. SetPrestige stores any value.
        if(PlayerSaveFile.StageSave[stage - 1].Prestige > 9)PlayerSaveFile.StageSave[stage - 1].Prestige =9;
        return PlayerSaveFile.StageSave[stage - 1].Prestige;
    }
    public static void SetPrestige(int stage, int prestige)
    {
        CheckStageCount(stage);
        PlayerSaveFile.StageSave[stage - 1].Prestige = prestige;
    }

    public static AchievementState GetAcheivement(int stage, int index)
    {
        CheckStageCount(stage);
        // Each achievement getter and field setter resizes the array first, so indexes 0 to 7
        // exist for loaded saves.
        CheckOldSaveAcheivement(stage);
        return PlayerSaveFile.StageSave[stage - 1].Achievement[index];
    }
    public static void SetAcheivementTimes(int stage, int index, int times)
    {
        CheckStageCount(stage);
        CheckOldSaveAcheivement(stage);
        PlayerSaveFile.StageSave[stage - 1].Achievement[index].Times = times;
    }
    public static void SetAcheivementGet1(int stage, int index, int get1)
    {
        CheckStageCount(stage);
        CheckOldSaveAcheivement(stage);
        PlayerSaveFile.StageSave[stage - 1].Achievement[index].Get1 = get1;
    }
    public static void SetAcheivementGet2(int stage, int index, int get2)
    {
        CheckStageCount(stage);
        CheckOldSaveAcheivement(stage);
        PlayerSaveFile.StageSave[stage - 1].Achievement[index].Get2 = get2;
    }
    public static void SetAcheivementGet3(int stage, int index, int get3)
    {
        CheckStageCount(stage);
        CheckOldSaveAcheivement(stage);
        PlayerSaveFile.StageSave[stage - 1].Achievement[index].Get3 = get3;
    }
    public static void SetAcheivementGet4(int stage, int index, int get4)
    {
        CheckStageCount(stage);
        CheckOldSaveAcheivement(stage);
        PlayerSaveFile.StageSave[stage - 1].Achievement[index].Get4 = get4;
    }
    public static void SetAcheivement(int stage, int index, AchievementState acheivement)
    {
        CheckStageCount(stage);
        // Replaces the whole entry at the index.
        PlayerSaveFile.StageSave[stage - 1].Achievement[index] = acheivement;
    }

    public static List<PlaneState> GetPlaneState(int stage)
    {
        CheckStageCount(stage);
        // Returns the stored list itself, so changes made by callers go straight into the save
        // data.
        return PlayerSaveFile.StageSave[stage - 1].PlaneState;
    }

    public static void SetPlaneStatge(int stage, List<PlaneState> planeState)
    {
        CheckStageCount(stage);
        // Stores the caller's list object rather than its elements.
        PlayerSaveFile.StageSave[stage - 1].PlaneState = planeState;
    }

    public static DateTime GetCloseTime()
    {
        if (PlayerSaveFile == null)
            PlayerSaveFile = new PlayerSaveData();
        return DateTime.Parse(PlayerSaveFile.CloseTime);
    }
    public static void SetCloseTime(DateTime closeTime)
    {
        if (PlayerSaveFile == null)
            PlayerSaveFile = new PlayerSaveData();
        PlayerSaveFile.CloseTime = closeTime.ToString();
    }

    /// <summary>
    /// Kept once for the whole save rather than per stage.
    /// </summary>
    public static int GetDoubleMoneyTime()
    {
        if (PlayerSaveFile == null)
            PlayerSaveFile = new PlayerSaveData();
        return PlayerSaveFile.DoubleMoneyTime;
    }
    public static void SetDoubleMoneyTime(int doubleMoneyTime)
    {
        if (PlayerSaveFile == null)
            PlayerSaveFile = new PlayerSaveData();
        PlayerSaveFile.DoubleMoneyTime = doubleMoneyTime;
    }

    private static string EncryptString(string source)
    {
        // DES needs the key and the IV to each encode to 8 bytes.
        string key = "KEY_HERE";//8words
        string iv = "IV__HERE";//8words
        //加密
        using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
        {
            des.Key = Encoding.ASCII.GetBytes(key);
            des.IV = Encoding.ASCII.GetBytes(iv);
            // ASCII encoding turns any character outside ASCII into '?'.
            byte[] inputByteArray = Encoding.ASCII.GetBytes(source);
            ICryptoTransform desText = des.CreateEncryptor();
            // The cipher bytes become uppercase hex without separators, e.g. bytes 1F and A0 give
            // "1F-A0" and then "1FA0".
            return BitConverter.ToString(desText.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length)).Replace("-", string.Empty);
        }
    }
    private static string DecryptString(string encrypt)
    {
        string key = "KEY_HERE";//8words
        string iv = "IV__HERE";//8words
        //解密
        using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
        {
            des.Key = Encoding.ASCII.GetBytes(key);
            des.IV = Encoding.ASCII.GetBytes(iv);

            // Each pair of hex characters becomes one byte, and an odd last character is dropped:
            // length 7 gives 3 bytes.
            byte[] inputByteArray = new byte[encrypt.Length / 2];

            int j = 0;
            for (int i = 0; i < encrypt.Length / 2; i++)
            {
                inputByteArray[i] = byte.Parse(encrypt[j].ToString() + encrypt[j + 1].ToString(), System.Globalization.NumberStyles.HexNumber);
                j += 2;
            }

            ICryptoTransform desText = des.CreateDecryptor();
            // The decrypted bytes are read as ASCII, matching the encoding EncryptString used.
            return Encoding.ASCII.GetString(desText.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length));
        }
    }
}
