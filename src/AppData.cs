/*
 * Holds the app's fixed settings and exposes saved player state as static properties that read and
 * write through UserDataManager under string keys. Most getters pass a default that is returned
 * for a key never saved. Indexed values such as skills, girls, items, quests and level history
 * build their key by formatting an index into a key pattern, so changing a pattern or its padding
 * changes which saved entries are read. Keys lazily builds one list of saved-data key names whose
 * length depends on LevelMax, RealCount, ItemCount and QuestCount when it is first read.
 * NextRealGirl and ToRemainTime derive values from that state, TimeManager and
 * GoogleDocsLocalization.
 */
using System.Collections.Generic;
using SoldeFen;

public class AppData {

    /// <summary>
    /// Values are numbered from 0 in declaration order; Platform below picks the one that
    /// BillingManager checks before any store-specific step.
    /// </summary>
    public enum ePlatform { PlayStore = 0, TStore, AppStore, Standalone };

    public const string VERSION = "0.0.1";
    /// <summary>
    /// Static rather than const, so it can be reassigned at runtime, and ServerURL reads whichever
    /// value is current at the moment of the call.
    /// </summary>
    public static string SERVER_URL = "http://game-server.example/";

    public const string ATLAS_MAIN = "Atlas/AtlasMain";

    public const string ASSET_BUNDLE_URL = "https://assets.example/realgirls.unity3d";
    public const int ASSET_BUNDLE_VERSION = 1;

    // Store
    public const string BUNDLE_IDENTIFIER = "com.example.rabbitplanet";
    public const string CommunityURL = "https://community.example/";

    // TStore(T스토어)
    public const string TSTORE_APP_ID = "YOUR_TSTORE_APP_ID";

    // Analytics
    public const string ANALYTICS_ID = "YOUR_ANALYTICS_ID";

    // AdMob
    public const string ADMOB_INTERSTITIONAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
    public const string ADMOB_BOTTOM_ID = "YOUR_ADMOB_BOTTOM_ID";
    public const string ADMOB_POPUP_ID = "YOUR_ADMOB_POPUP_ID";

    // AOS: Android Ads
    public const string UNITY_ADS_KEY = "YOUR_UNITY_ADS_KEY";
    public const string ADCOLONY_KEY = "YOUR_ADCOLONY_KEY";
    public const string ADCOLONY_ZONE = "YOUR_ADCOLONY_ZONE";

    // Vungle
    public const string VUNGLE_APP_ID_ANDROID = "YOUR_VUNGLE_APP_ID_ANDROID";
    public const string VUNGLE_APP_ID_IOS = "YOUR_VUNGLE_APP_ID_IOS";

    // IGAworks
    public const string IGAWORKS_APP_KEY = "YOUR_IGAWORKS_APP_KEY";
    public const string IGAWORKS_HASH_KEY = "YOUR_IGAWORKS_HASH_KEY";

    // OneSignal
    public const string ONESIGNAL_KEY = "YOUR_ONESIGNAL_KEY";
    public const string GCM_ID = "YOUR_GCM_SENDER_ID";

	// Localization
    public const string DOCS_COMMON = "Common";
    public const string DOCS_SKILL = "Skill";
    public const string DOCS_ITEM = "Item";
    public const string DOCS_GIRL = "Girl";
    public const string DOCS_QUEST = "Quest";
    public const string DOCS_TIP = "Tip";
    public const string DOCS_REAL = "Real";
    public const string DOCS_MAN = "Man";
    public const string DOCS_LOCALIZATION = "Localization";

    // Docs
    public static int ItemCount = 0;
    public static int QuestCount = 0;
    public static int TipCount = 0;
    public static int ManCount = 0;
    public static int ManDescCount = 0;
    
    /// <summary>
    /// Fixed to PlayStore, so the TStore branches in BillingManager run only if this getter returns
    /// a different value.
    /// </summary>
    public static ePlatform Platform {
        get {
            return ePlatform.PlayStore;
        }
    }
    
    /// <summary>
    /// Plain concatenation: SERVER_URL already ends in a slash, so path should not start with one,
    /// or the URL gets a double slash.
    /// </summary>
    public static string ServerURL(string path) {
        return string.Format("{0}{1}", SERVER_URL, path);
    }

    public static string MarketURL {
        get {
            return "https://market.example/rabbitplanet";
        }
    }

    public static Dictionary<string, object> notification = null;

	// Save Data
    private static List<string> keys = null;

    public const string KEY_HEART_TOTAL = "key_heart_total";
    public const string KEY_HEART_LAST_COLLECT = "key_heart_last_collect";
    public const string KEY_LAST_PLAYED = "key_last_played";
    public const string KEY_LAST_GIRL = "key_last_girl";
    public const string KEY_TUTORIAL = "key_tutorial";

    public const string GENDER_ALL = "all";
    public const string GENDER_MALE = "male";
    public const string GENDER_FEMALE = "female";

    // 캐릭터 성별
    public const string KEY_GENDER = "key_gender";

    // TStore
    public const string KEY_ACCESS_TOKEN = "key_access_token";

    // Item
    public const int MaxWater = 50;
    public const string KEY_WATER = "key_water";

    private const string KEY_PREMIUM = "key_premium";
    private const string KEY_HIGH_LOW_UPGRADE = "key_high_low_upgrade";
    private const string KEY_EVENT_TIME = "key_event_time";
    private const string KEY_EVENT_TYPE = "key_event_type";

    // 저장할 시간
    public const string KEY_LAST_SAVED = "key_last_saved";

    // 70% 도달 시간
    public const string KEY_PLAYTIME_70 = "key_playtime_70";

    // 70% 도달 기록
    public const string KEY_PLAYTIME_70_HIGH = "key_playtime_70_high";

    // 현재 플레이 시간
    private const string KEY_PLAYTIME_CURRENT = "key_playtime_current";

    // 동영상 시청 횟수
    private const string KEY_ADS_COUNT = "key_ads_count";
    private const string KEY_BONUS_COUNT = "key_bonus_count";

    // 공유하기
    public const string KEY_SHARE = "key_share";
    public const string KEY_REVIEW = "key_review";

    private const string KEY_PUSH_MESSAGE = "key_push_message";

    private const string KEY_MAN_NAME = "key_man_name";

    // 무료 코인
    private const string KEY_FREE_COIN_TIME = "key_free_coin_time";

    // 윤회 랭킹
    public const string KEY_REBIRTH = "key_rebirth";

    private const string KEY_TOTAL_GEM = "key_gem_total";
    public const string KEY_NOTE_COUNT = "key_note_count";
    public const string KEY_GIFT_LEVELUP = "key_gift_levelup";
    /// <summary>
    /// Uses {0} with no padding, so index 3 gives key_skill_count_3, while the {0:00} patterns
    /// below give key_skill_time_03. Each pattern must stay exactly as it is, or values already
    /// saved under the old key name are no longer found.
    /// </summary>
    public const string KEY_SKILL_COUNT = "key_skill_count_{0}";
    public const string KEY_DATE_COUNT = "key_date_count";
    public const string KEY_MUSIC = "key_music";
    /// <summary>
    /// The index is zero-padded to at least two digits: 7 gives key_girl_meet_07 and 123 gives
    /// key_girl_meet_123.
    /// </summary>
    public const string KEY_GIRL_MEET = "key_girl_meet_{0:00}";
    public const string KEY_GIRL_TRIP = "key_girl_trip_{0:00}";
    public const string KEY_TICKET = "key_ticket";
    public const string KEY_LEVEL_MAX = "key_level_max";
    public const string KEY_STAGE_COUNT = "key_stage_count";

    // 만렙 기록
    private const string KEY_LEVEL_HISTORY = "key_level_history_{0}";
    private const string KEY_LEVEL_HISTORY_PREV = "key_level_history_prev{0}";
    private const string KEY_LEVEL_HISTORY_BEST = "key_level_history_best_{0}";

    public const string KEY_REAL_COUNT = "key_real_count";
    private const string KEY_REAL_SLOT = "key_real_slot_{0:00}";
    private const string KEY_REAL_LEVEL = "key_real_level_{0:00}";
    private const string KEY_REAL_ALBUM = "key_real_album_{0:00}";

    private const string KEY_SKILL_TIME = "key_skill_time_{0:00}";
    private const string KEY_SKILL_LEVEL = "key_skill_level_{0:00}";

    private const string KEY_ITEM_LEVEL = "key_item_level_{0:00}";
    private const string KEY_QUEST_LEVEL = "key_quest_level_{0:00}";

    /// <summary>
    /// Indexed saved values built from the key patterns above, each with default 0; callers index
    /// them, as Keys and NextRealGirl do with RealSlot[i].
    /// </summary>
    public static UserDataManager._Long LevelHistory = new UserDataManager._Long(KEY_LEVEL_HISTORY, 0);
    public static UserDataManager._Long LevelHistoryPrev = new UserDataManager._Long(KEY_LEVEL_HISTORY_PREV, 0);
    public static UserDataManager._Long LevelHistoryBest = new UserDataManager._Long(KEY_LEVEL_HISTORY_BEST, 0);

    /// <summary>
    /// A value read from RealSlot serves as the index for the RealLevel and RealAlbum keys in Keys,
    /// and is removed from the 0–19 pool in NextRealGirl.
    /// </summary>
    public static UserDataManager._Int RealSlot = new UserDataManager._Int(KEY_REAL_SLOT, 0);
    public static UserDataManager._Int RealLevel = new UserDataManager._Int(KEY_REAL_LEVEL, 0);
    public static UserDataManager._Int RealAlbum = new UserDataManager._Int(KEY_REAL_ALBUM, 0);

    public static UserDataManager._Long SkillTime = new UserDataManager._Long(KEY_SKILL_TIME, 0);
    public static UserDataManager._Int SkillLevel = new UserDataManager._Int(KEY_SKILL_LEVEL, 0);

    public static UserDataManager._Int ItemLevel = new UserDataManager._Int(KEY_ITEM_LEVEL, 0);
    public static UserDataManager._Int QuestLevel = new UserDataManager._Int(KEY_QUEST_LEVEL, 0);

    /// <summary>
    /// A level of 12 formats to LV.12.
    /// </summary>
    public const string FORMAT_LEVEL = "LV.{0}";

    /// <summary>
    /// Built once on first read and then cached, so the LevelMax, RealCount, ItemCount, QuestCount
    /// and RealSlot values in effect at that moment fix its contents; later changes to them are not
    /// reflected in the list.
    /// </summary>
    public static List<string> Keys {
        get {
            if (keys == null) {
                keys = new List<string>();
                keys.Add(KEY_HEART_TOTAL);
                keys.Add(KEY_HEART_LAST_COLLECT);
                keys.Add(KEY_LAST_PLAYED);
                keys.Add(KEY_LAST_GIRL);
                keys.Add(KEY_TUTORIAL);
                keys.Add(KEY_LAST_SAVED);
                keys.Add(KEY_PLAYTIME_70);
                keys.Add(KEY_PLAYTIME_70_HIGH);
                keys.Add(KEY_PLAYTIME_CURRENT);
                keys.Add(KEY_ADS_COUNT);
                keys.Add(KEY_BONUS_COUNT);
                keys.Add(KEY_SHARE);
                keys.Add(KEY_REVIEW);
                keys.Add(KEY_PUSH_MESSAGE);
                keys.Add(KEY_MAN_NAME);
                keys.Add(KEY_FREE_COIN_TIME);
                keys.Add(KEY_REBIRTH);
                keys.Add(KEY_TOTAL_GEM);
                keys.Add(KEY_NOTE_COUNT);
                keys.Add(KEY_GIFT_LEVELUP);
                // Covers skill indices 0 to 4; for i = 2 it adds key_skill_count_2,
                // key_skill_time_02 and key_skill_level_02.
                for (int i = 0; i < 5; i++) {
                    keys.Add(string.Format(KEY_SKILL_COUNT, i));
                    keys.Add(string.Format(KEY_SKILL_TIME, i));
                    keys.Add(string.Format(KEY_SKILL_LEVEL, i));
                }
                keys.Add(KEY_DATE_COUNT);
                keys.Add(KEY_TICKET);
                keys.Add(KEY_LEVEL_MAX);
                keys.Add(KEY_STAGE_COUNT);
                // Adds one history key and one best key per ten levels, using integer division of
                // LevelMax + 1. LevelMax 25 gives 26 / 10 = 2, so indices 0 and 1; LevelMax 8
                // gives 0 and adds none.
                for (int i = 0; i < (LevelMax + 1) / 10; i++) {
                    keys.Add(string.Format(KEY_LEVEL_HISTORY, i));
                    keys.Add(string.Format(KEY_LEVEL_HISTORY_BEST, i));
                }
                keys.Add(KEY_REAL_COUNT);
                // Slot keys follow the slot position, but the level and album keys follow the
                // value stored in that slot. If the value read for slot 1 is 14, this adds
                // key_real_slot_01, key_real_level_14 and key_real_album_14.
                for (int i = 0; i < RealCount; i++) {
                    keys.Add(string.Format(KEY_REAL_SLOT, i));
                    keys.Add(string.Format(KEY_REAL_LEVEL, RealSlot[i]));
                    keys.Add(string.Format(KEY_REAL_ALBUM, RealSlot[i]));
                }
                // Level and album keys for indices 20 through 29 are added whatever RealCount is,
                // on top of the slot-based ones above.
                for (int i = 20; i < 30; i++) {
                    keys.Add(string.Format(KEY_REAL_LEVEL, i));
                    keys.Add(string.Format(KEY_REAL_ALBUM, i));
                }
                for (int i = 0; i < ItemCount; i++) {
                    keys.Add(string.Format(KEY_ITEM_LEVEL, i));
                }
                for (int i = 0; i < QuestCount; i++) {
                    keys.Add(string.Format(KEY_QUEST_LEVEL, i));
                }
                keys.Add(KEY_HIGH_LOW_UPGRADE);
                keys.Add(KEY_EVENT_TIME);
                keys.Add(KEY_EVENT_TYPE);
                keys.Add(KEY_PREMIUM);
            }
            return keys;
        }
    }

	// Public
    public static string Gender {
        // Returns GENDER_ALL until a gender has been saved.
        get { return UserDataManager.GetString(KEY_GENDER, AppData.GENDER_ALL); }
        set { UserDataManager.SetString(KEY_GENDER, value); }
    }

    // TStore access_token
    public static string AccessToken {
        // Returns an empty string until a token has been saved.
        get { return UserDataManager.GetString(KEY_ACCESS_TOKEN, string.Empty); }
        set { UserDataManager.SetString(KEY_ACCESS_TOKEN, value); }
    }

    // Item
    public static int Water {
        get { return UserDataManager.GetInt(KEY_WATER, 0); }
        set { UserDataManager.SetInt(KEY_WATER, value); }
    }

    public static bool Premium {
        get { return UserDataManager.GetBool(KEY_PREMIUM, false); }
        set { UserDataManager.SetBool(KEY_PREMIUM, value); }
    }

    public static int HighLowUpgrade {
        get { return UserDataManager.GetInt(KEY_HIGH_LOW_UPGRADE, 0); }
        set { UserDataManager.SetInt(KEY_HIGH_LOW_UPGRADE, value); }
    }

    public static int EventTime {
        get { return UserDataManager.GetInt(KEY_EVENT_TIME, 0); }
        set { UserDataManager.SetInt(KEY_EVENT_TIME, value); }
    }

    public static string EventType {
        get { return UserDataManager.GetString(KEY_EVENT_TYPE); }
        set { UserDataManager.SetString(KEY_EVENT_TYPE, value); }
    }

    public static long LastSaved {
        get { return UserDataManager.GetLong(KEY_LAST_SAVED, 0); }
        set { UserDataManager.SetLong(KEY_LAST_SAVED, value); }
    }

    public static long PlayTime70 {
        get { return UserDataManager.GetLong(KEY_PLAYTIME_70, 0); }
        set { UserDataManager.SetLong(KEY_PLAYTIME_70, value); }
    }

    public static long PlayTime70High {
        get { return UserDataManager.GetLong(KEY_PLAYTIME_70_HIGH, 0); }
        set { UserDataManager.SetLong(KEY_PLAYTIME_70_HIGH, value); }
    }

    public static long CurrentPlayTime {
        get { return UserDataManager.GetLong(KEY_PLAYTIME_CURRENT, 0); }
        set { UserDataManager.SetLong(KEY_PLAYTIME_CURRENT, value); }
    }

    public static int AdsCount {
        get { return UserDataManager.GetInt(KEY_ADS_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_ADS_COUNT, value); }
    }

    public static int BonusCount {
        get { return UserDataManager.GetInt(KEY_BONUS_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_BONUS_COUNT, value); }
    }

    public static int Share {
        get { return UserDataManager.GetInt(KEY_SHARE, 0); }
        set { UserDataManager.SetInt(KEY_SHARE, value); }
    }

    public static int Review {
        get { return UserDataManager.GetInt(KEY_REVIEW, 0); }
        set { UserDataManager.SetInt(KEY_REVIEW, value); }
    }

    public static bool PushMessage {
        // Reads true until false has been stored; Music below behaves the same way.
        get { return UserDataManager.GetBool(KEY_PUSH_MESSAGE, true); }
        set { UserDataManager.SetBool(KEY_PUSH_MESSAGE, value); }
    }

    public static int ManName {
        get { return UserDataManager.GetInt(KEY_MAN_NAME, 0); }
        set { UserDataManager.SetInt(KEY_MAN_NAME, value); }
    }

    public static long FreeCoinTime {
        get { return UserDataManager.GetLong(KEY_FREE_COIN_TIME, 0); }
        set { UserDataManager.SetLong(KEY_FREE_COIN_TIME, value); }
    }

    public static int Rebirth {
        get { return UserDataManager.GetInt(KEY_REBIRTH, 0); }
        set { UserDataManager.SetInt(KEY_REBIRTH, value); }
    }

    public static int TotalGem {
        get { return UserDataManager.GetInt(KEY_TOTAL_GEM, 0); }
        set { UserDataManager.SetInt(KEY_TOTAL_GEM, value); }
    }

    public static int NoteCount {
        get { return UserDataManager.GetInt(KEY_NOTE_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_NOTE_COUNT, value); }
    }

    public static int GiftLevelUp {
        get { return UserDataManager.GetInt(KEY_GIFT_LEVELUP, 0); }
        set { UserDataManager.SetInt(KEY_GIFT_LEVELUP, value); }
    }

    /// <summary>
    /// A missing key reads as 0, so the first AddSkillCount for an index stores 1.
    /// </summary>
    public static int GetSkillCount(int index) {
        return UserDataManager.GetInt(string.Format(KEY_SKILL_COUNT, index), 0);
    }

    public static void SetSkillCount(int index, int value) {
        UserDataManager.SetInt(string.Format(KEY_SKILL_COUNT, index), value);
    }

    /// <summary>
    /// Reads the stored count and then writes it back plus one under the same key; two calls for
    /// index 0 starting from nothing leave 2.
    /// </summary>
    public static void AddSkillCount(int index) {
        UserDataManager.SetInt(string.Format(KEY_SKILL_COUNT, index), GetSkillCount(index) + 1);
    }

    public static int DateCount {
        get { return UserDataManager.GetInt(KEY_DATE_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_DATE_COUNT, value); }
    }

    public static bool Music {
        get { return UserDataManager.GetBool(KEY_MUSIC, true); }
        set { UserDataManager.SetBool(KEY_MUSIC, value); }
    }

    /// <summary>
    /// The index is zero-padded in the key, so GetGirlMeet(5) reads key_girl_meet_05; the trip
    /// methods below follow the same pattern.
    /// </summary>
    public static int GetGirlMeet(int index) {
        return UserDataManager.GetInt(string.Format(KEY_GIRL_MEET, index), 0);
    }

    public static void SetGirlMeet(int index, int value) {
        UserDataManager.SetInt(string.Format(KEY_GIRL_MEET, index), value);
    }

    public static void AddGirlMeet(int index) {
        UserDataManager.SetInt(string.Format(KEY_GIRL_MEET, index), GetGirlMeet(index) + 1);
    }

    public static int GetGirlTrip(int index) {
        return UserDataManager.GetInt(string.Format(KEY_GIRL_TRIP, index), 0);
    }

    public static void SetGirlTrip(int index, int value) {
        UserDataManager.SetInt(string.Format(KEY_GIRL_TRIP, index), value);
    }

    public static void AddGirlTrip(int index) {
        UserDataManager.SetInt(string.Format(KEY_GIRL_TRIP, index), GetGirlTrip(index) + 1);
    }

    public static int Ticket {
        get {  return UserDataManager.GetInt(KEY_TICKET, 0); }
        set { UserDataManager.SetInt(KEY_TICKET, value); }
    }

    /// <summary>
    /// Keys reads this on its first build to decide how many level-history keys to list.
    /// </summary>
    public static int LevelMax {
        get { return UserDataManager.GetInt(KEY_LEVEL_MAX, 0); }
        set { UserDataManager.SetInt(KEY_LEVEL_MAX, value); }
    }

    public static int StageCount {
        get { return UserDataManager.GetInt(KEY_STAGE_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_STAGE_COUNT, value); }
    }


    /// <summary>
    /// The stored value is clamped at 0 on read, so a negative saved count reads as 0 and every
    /// loop over slots does nothing.
    /// </summary>
    public static int RealCount {
        get { return UnityEngine.Mathf.Max(UserDataManager.GetInt(KEY_REAL_COUNT, 0), 0); }
        set { UserDataManager.SetInt(KEY_REAL_COUNT, value); }
    }

    /// <summary>
    /// Returns -1 when RealCount is exactly 20. Otherwise it starts from indices 0–19, removes the
    /// value held in each of the first RealCount slots, and passes the rest to Utils.GetRandom.
    /// With RealCount 2 and slots holding 4 and 7, the pick comes from the other 18. Removing a
    /// value that is no longer in the list does nothing, so repeated slot values shrink the pool
    /// only once.
    /// </summary>
    public static int NextRealGirl {
        get {
            if (RealCount == 20) {
                return -1;
            } else {
                List<int> list = new List<int>();
                for (int i = 0; i < 20; i++) {
                    list.Add(i);
                }
                for (int i = 0; i < RealCount; i++) {
                    list.Remove(RealSlot[i]);
                }
                return Utils.GetRandom(list.ToArray());
            }
        }
    }

    /// <summary>
    /// Splits time into hours, minutes and seconds through TimeManager and joins only the nonzero
    /// parts with spaces, each number followed directly by its localized unit with no space between
    /// them. With hour 2, minute 0 and second 5 the result is 2 plus the hour unit, a space, then 5
    /// plus the second unit. If all three are 0 the result is empty. A missing unit key falls back
    /// to the key text itself through Get.
    /// </summary>
    public static string ToRemainTime(int time) {
        int min = TimeManager.GetMinute(time, false);
        int sec = TimeManager.GetSecond(time);
        int hour = TimeManager.GetHour(time);
        List<string> list = new List<string>();
        if (hour > 0) {
            list.Add(string.Format("{0}{1}", hour, GoogleDocsLocalization.Instance.Get("hour")));
        }
        if (min > 0) {
            list.Add(string.Format("{0}{1}", min, GoogleDocsLocalization.Instance.Get("minute")));
        }
        if (sec > 0) {
            list.Add(string.Format("{0}{1}", sec, GoogleDocsLocalization.Instance.Get("second")));
        }
        return string.Join(" ", list.ToArray());
    }

}
