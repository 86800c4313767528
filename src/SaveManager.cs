/*
 * Persists login details, settings and per-account game statistics in Unity PlayerPrefs through
 * static save and get pairs keyed by the constants below. Each getter checks HasKey first and
 * returns a fixed default when the key was never written: 0, -1, 1, true, an empty string or a
 * fixed server address. Money is stored as a string and parsed back as a long. Task flags and
 * per-user values use keys built by appending a number to a prefix. DeleteOneData removes the
 * money, game-count and task keys it names, while login, address and settings keys stay.
 */
using UnityEngine;

public class SaveManager  {
    //登陆类型
    public const string KEY_LOGIN_TYPE= "LoginType";

    //登陆数据
    public const string KEY_USERNAME = "userName";
    public const string KEY_PASSWORD = "password";
    public const string KEY_ISSAVEPASSWORD = "isSavePassWord";

    public const string KEY_IP = "ip";

    //登陆时间和次数
    public const string KEY_DATE = "key_date";
    public const string KEY_LOGINUMS = "key_loginnums";

    //音量数据
    public const string KEY_VOLUME_SOUND = "key_volume_sound";
    public const string KEY_VOLUME_MUSIC = "key_volume_music";

    //高级设置数据
    public const string KEY_VIBRATE = "key_vibrate";
    public const string KEY_LANGUAGE = "key_language";

    //记录玩家金币
    public const string KEY_USERMONEY = "key_usermoney";

    //记录玩家赢金币
    public const string KEY_WINMONEY = "key_WinMoney";

    //完成游戏次数
    public const string KEY_FINSHGAMETIME = "key_FinshGameTime";

    //赢的游戏次数
    public const string KEY_WINGAMETIME = "key_WinGameTime";

    //是否完成任务
    public const string KEY_ISTASKCOMPLETE = "key_isTaskComplete_";

    //账单存储
    public const string KEY_BILL = "key_Bill";
    //账单id存储
    public const string KEY_BILLID = "key_Billid";

    /// <summary>
    /// Store 1 to remember the password; getIsSavePassWord treats only 1 as true.
    /// </summary>
    public static void SaveIsSavePassWord(int type)
    {
        PlayerPrefs.SetInt(KEY_ISSAVEPASSWORD, type);
    }

    /// <summary>
    /// Defaults to true when the flag was never saved, and any stored value other than 1 reads as
    /// false.
    /// </summary>
    public static bool getIsSavePassWord()
    {
        if (PlayerPrefs.HasKey(KEY_ISSAVEPASSWORD))
        {
            return PlayerPrefs.GetInt(KEY_ISSAVEPASSWORD) == 1;
        }
        return true;
    }

    //退出时调用 清空当前账户信息
    public static void DeleteOneData()
    {
        PlayerPrefs.DeleteKey(KEY_USERMONEY);
        PlayerPrefs.DeleteKey(KEY_FINSHGAMETIME);
        PlayerPrefs.DeleteKey(KEY_WINGAMETIME);
        // Clears task flags for ids 0 through 19, so a flag saved with id 20 or higher is kept.
        for (int i = 0; i < 20; i++)
        {
            PlayerPrefs.DeleteKey(KEY_ISTASKCOMPLETE + i);
        }
    }

    /// <summary>
    /// The key is the prefix followed by the id in decimal, so id 3 gives key_isTaskComplete_3, and
    /// the value written is always 1.
    /// </summary>
    public static void SaveTaskComplete(int id)
    {
        PlayerPrefs.SetInt(KEY_ISTASKCOMPLETE + id, 1);
    }

    /// <summary>
    /// Returns 0 for a task never saved, otherwise the stored int, which SaveTaskComplete sets to
    /// 1.
    /// </summary>
    public static int GetTaskComplete(int id)
    {
        if(!PlayerPrefs.HasKey(KEY_ISTASKCOMPLETE+id))
        {
            return 0;
        }
        return PlayerPrefs.GetInt(KEY_ISTASKCOMPLETE+id);
    }

    public static void SaveWinGameTime(int count)
    {
        PlayerPrefs.SetInt(KEY_WINGAMETIME, count);
    }

    /// <summary>
    /// Reads 0 until SaveWinGameTime has written a count.
    /// </summary>
    public static int GetWinGameTime()
    {
        if (!PlayerPrefs.HasKey(KEY_WINGAMETIME))
        {
            return 0;
        }
        return PlayerPrefs.GetInt(KEY_WINGAMETIME);

    }


    public static void SaveFinshGameTime(int count)
    {
        PlayerPrefs.SetInt(KEY_FINSHGAMETIME,count);
    }

    /// <summary>
    /// Reads 0 until SaveFinshGameTime has written a count.
    /// </summary>
    public static int GetFinshGameTime()
    {
        if (!PlayerPrefs.HasKey(KEY_FINSHGAMETIME))
        {
            return 0;
        }
        return PlayerPrefs.GetInt(KEY_FINSHGAMETIME);
    }


    public static void SaveUserWinMoney(long money)
    {
        // The long is stored as its decimal string, so 1500 becomes "1500", because PlayerPrefs
        // only stores int, float and string.
        PlayerPrefs.SetString(KEY_WINMONEY, money + "");
    }

    public static void SaveUserMoney(long money)
    {
        PlayerPrefs.SetString(KEY_USERMONEY, money + "");
    }

    public static long GetUserMoney()
    {
        if (!PlayerPrefs.HasKey(KEY_USERMONEY))
        {
            return 0;
        }
        // Parses the string written by SaveUserMoney; a stored value that is not a valid long
        // makes long.Parse throw.
        return long.Parse(PlayerPrefs.GetString(KEY_USERMONEY));
    }

    public static void SaveLoginType(int type)
    {
        PlayerPrefs.SetInt(KEY_LOGIN_TYPE, type);
    }

    public static int GetLoginType()
    {
        if (PlayerPrefs.HasKey(KEY_LOGIN_TYPE))
        {
            return PlayerPrefs.GetInt(KEY_LOGIN_TYPE);
        }

        // -1 means no login type has been saved yet.
        return -1;
    }



    public static void SaveUserName(string userName)
    {
        PlayerPrefs.SetString(KEY_USERNAME, userName);
    }


    public static string GetUserName()
    {
        if(PlayerPrefs.HasKey(KEY_USERNAME))
        {
            return PlayerPrefs.GetString(KEY_USERNAME);
        }
        // An empty string means no user name has been saved.
        return string.Empty;
    } 


    public static void SavePassWord(string password)
    {
        PlayerPrefs.SetString(KEY_PASSWORD, password);
    }


    public static string GetPassWord()
    {
        if (PlayerPrefs.HasKey(KEY_PASSWORD))
        {
            return PlayerPrefs.GetString(KEY_PASSWORD);
        }
        return string.Empty;
    }

    public static void SaveIP(string ip)
    {
        PlayerPrefs.SetString(KEY_IP, ip);
    }

    public static string GetIP()
    {

        if (PlayerPrefs.HasKey(KEY_IP))
        {
            return PlayerPrefs.GetString(KEY_IP);
        }
        // Default server address with port, returned until SaveIP stores another.
        return "server.example:7100";
    }

    /// <summary>
    /// Writes under the key followed by the user id, so key "gold" with id 12 is stored as
    /// "gold12", the same scheme the task flags use.
    /// </summary>
    public static void SaveUserKeyInt(int userId, string key, int vater)
    {
        PlayerPrefs.SetInt(key + userId, vater);
    }

    public static void SaveUserKeyString(int userId, string key, string vater)
    {
        PlayerPrefs.SetString(key +userId, vater);
    }

    public static void SaveDate(int vater)
    {
        PlayerPrefs.SetInt(KEY_DATE, vater);
    }

    public static void SaveLoginums(int vater)
    {
        PlayerPrefs.SetInt(KEY_LOGINUMS, vater);
    }

    public static void SaveVibrate(int vater)
    {
        PlayerPrefs.SetInt(KEY_VIBRATE, vater);
    }

    /// <summary>
    /// Vibrate and language both read 0 until a value is saved.
    /// </summary>
    public static int GetVibrate()
    {
        if (PlayerPrefs.HasKey(KEY_VIBRATE))
        {
            return PlayerPrefs.GetInt(KEY_VIBRATE);
        }
        return 0;
    }

    public static void SaveLanguage(int vater)
    {
        PlayerPrefs.SetInt(KEY_LANGUAGE, vater);
    }

    public static int GetLanguage()
    {
        if (PlayerPrefs.HasKey(KEY_LANGUAGE))
        {
            return PlayerPrefs.GetInt(KEY_LANGUAGE);
        }
        return 0;
    }

    public static void SaveSoundVolume(float vater)
    {
        PlayerPrefs.SetFloat(KEY_VOLUME_SOUND, vater);
    }

    public static void SaveMusicVolume(float vater)
    {
        PlayerPrefs.SetFloat(KEY_VOLUME_MUSIC, vater);
    }


    /// <summary>
    /// Sound and music volumes read 1 until a value is saved.
    /// </summary>
    public static float GetSoundVolume()
    {
        if (PlayerPrefs.HasKey(KEY_VOLUME_SOUND))
        {
            return PlayerPrefs.GetFloat(KEY_VOLUME_SOUND);
        }
        return 1;
    }

    public static float GetMusicVolume()
    {
        if (PlayerPrefs.HasKey(KEY_VOLUME_MUSIC))
        {
            return PlayerPrefs.GetFloat(KEY_VOLUME_MUSIC);
        }
        return 1;
    }

}
