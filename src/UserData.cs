/*
 * Keeps the player's saved profile behind one lazily created shared instance, Current. Most
 * properties and indexed fields read and write straight through UserDataManager under fixed string
 * keys, so the object itself holds little: only ExpRate, energyMax and the booster fields live in
 * memory. When Initialized is not yet set, the first access to Current seeds the starting items,
 * mates, rockets and planets and then sets that flag. Some setters have side effects: Exp updates
 * Level, Level refreshes energyMax and raises onLevelChanged, Rabbit adds to RabbitTotal and Gem
 * adds to a quest counter. Booster totals are summed from owned accessories and backgrounds.
 */
using UnityEngine;

public class UserData
{
    /// <summary>
    /// The cached shared instance returned by Current. Clear sets it back to null so that the next
    /// access builds a fresh object.
    /// </summary>
    static UserData current = null;

    /// <summary>
    /// The Level setter raises this only when the stored level actually changes. It sits on the
    /// cached instance, so it has to be subscribed again after Clear.
    /// </summary>
    public OnIntValueChanged onLevelChanged;

    const string KEY_INITIALIZED = "key_user_initialized";
    const string KEY_ID = "key_user_id";
    const string KEY_GOOGLE_ID = "key_user_google_id";
    const string KEY_NAME = "key_user_name";
    const string KEY_GREETING = "key_user_greeting";
    const string KEY_EMAIL = "key_user_email";
    const string KEY_FACEBOOK_ID = "key_user_facebook_id";
    const string KEY_GENDER = "key_user_gender";
    const string KEY_AGE_RANGE = "key_user_age_range";
    const string KEY_LOCALE = "key_user_locale";

    public const string KEY_RABBIT = "key_user_rabbit";
    public const string KEY_RABBIT_TOTAL = "key_user_rabbit_total";
    public const string KEY_COIN = "key_user_coin";
    public const string KEY_GEM = "key_user_gem";
    public const string KEY_STAR = "key_user_star";
    public const string KEY_EXP = "key_user_exp";
    /// <summary>
    /// Indexed keys like this one carry a composite-format slot. "{0:00}" pads an index to at least
    /// two digits, so index 5 gives "key_user_collection_05" and index 123 gives
    /// "key_user_collection_123".
    /// </summary>
    const string KEY_COLLECTION = "key_user_collection_{0:00}";

    /// <summary>
    /// These are the indexes into UpgradeLevel. UPGRADE_COUNT equals the number of indexes defined
    /// above it, 0 to 3.
    /// </summary>
    public const int UPGRADE_JUICER = 0;
    public const int UPGRADE_TURTLE = 1;
    public const int UPGRADE_MOLE = 2;
    public const int UPGRADE_PUNCH = 3;
    public const int UPGRADE_COUNT = 4;
    public const string KEY_UPGRADE_LEVEL = "key_user_upgrade_level_{0:00}";

    /// <summary>
    /// ExpRate is not persisted. It is recomputed from Exp in the constructor and in the Exp
    /// setter, so it stays in step with the stored experience.
    /// </summary>
    public float ExpRate;
    public const int MAX_LEVEL = 100;
    public const string KEY_LEVEL = "key_user_level";
    public const string KEY_DIRTY = "key_user_dirty";    
    public const string KEY_ENERGY = "key_user_energy";
    /// <summary>
    /// A cached copy of the current level's energyMax from the level table. It is set in the
    /// constructor and again on every Level assignment.
    /// </summary>
    int energyMax;
    const string KEY_ENERGY_RESTORE_TIME = "key_user_energy_restore_time";

    public Texture2D Image;

    const string KEY_INTRO = "key_user_intro";

    public const int RABBIT_COUNT = 17;
    const string KEY_MATE = "key_user_mate_{0:00}";
    const string KEY_MATE_TIME = "key_user_mate_time_{0:00}";
    const string KEY_MATE_SLOT = "key_user_mate_slot_{0:00}";
    const string KEY_MATE_PRICE = "key_user_mate_price_{0:00}";    
    const string KEY_MATE_UPDATE_PRICE_TIME = "key_user_mate_update_price_time_{0:00}";
    const string KEY_PLANET = "key_user_planet_{0:00}";
    const string KEY_PLANET_RABBIT = "key_user_planet_rabbit_{0:00}";
    const string KEY_PLANET_VISIT = "key_user_planet_visit_{0:00}";
    const string KEY_PLANET_LAST = "key_user_planet_last_{0:00}";
    const string KEY_PLANET_GROUP = "key_user_planet_group_{0:00}";
    const string KEY_PLANET_PUSH = "key_user_planet_push_{0:00}";
    const string KEY_PLANET_REWARD = "key_user_planet_reward_{0:00}";
    const string KEY_MATE_BABY_TOTAL = "key_user_mate_baby_total_{0:00}";
    const string KEY_MATE_BABY_COIN = "key_user_mate_baby_coin_{0:00}";
    const string KEY_ACCESSORY = "key_user_accessory_{0:00}";

    public const string KEY_CAVE = "key_user_cave";    
    const string KEY_CAVE_PRICE = "key_user_cave_price";
    const string KEY_CAVE_MATE = "key_user_cave_mate_{0:00}";
    const string KEY_CAVE_BABIES = "key_user_cave_babies_{0:00}";
    const string KEY_CAVE_COOLTIME = "key_user_cave_cooltime";
    const string KEY_CAVE_INTERIOR = "key_user_cave_interior_{0:00}";
    const string KEY_HAVE_ACCESSORY = "key_user_have_accessory_{0:00}";
    const string KEY_HAVE_INTERIOR = "key_user_have_interior_{0:00}";
    const string KEY_CARROTS = "key_user_carrots_{0:00}";
    const string KEY_JUICE = "key_user_juice_{0:00}";    
    const string KEY_HIGH_COMBO = "key_high_combo";

    public const string KEY_TOTAL_SELL_COUNT = "key_user_total_sell_count";
    public const string KEY_TOTAL_BABIES = "key_user_total_babies";
    public const string KEY_TOTAL_BABY_COIN = "key_user_total_baby_coin";

    const string KEY_MINIGAME_HIGHSCORE = "key_user_minigame_highscore";

    const string KEY_TUTORIAL = "key_user_tutorial";
    public const int TUTORIAL_WOLF = 0;
    public const int TUTORIAL_TURTLE = 1;
    public const int TUTORIAL_SPACE = 2;
    public const int TUTORIAL_RAINBOW = 3;
    public const int TUTORIAL_INTERIOR = 4;
    public const int TUTORIAL_MARS = 5;
    public const int TUTORIAL_VISIT = 6;
    public const int TUTORIAL_CLOTH = 7;
    public const int TUTORIAL_MISSION = 8;
    public const int TUTORIAL_VISIT_HAND = 9;
    public const int TUTORIAL_USE_ITEM = 10;
    public const int TUTORIAL_GEM999 = 11;
    public const int TUTORIAL_CHANGE_NICKNAME = 12;
    public const int TUTORIAL_PATCH_170804 = 13;
    public const int TUTORIAL_SELL_RABBIT = 14;
    public const int TUTORIAL_RABBIT_EVOLVE = 15;
    public const int TUTORIAL_ROCKET_EVOLVE = 16;
    public const int TUTORIAL_RANKING = 17;
    /// <summary>
    /// Only the first two tutorial indexes have enum members, and each takes the value of the
    /// matching TUTORIAL_ constant.
    /// </summary>
    public enum eTutorial { Wolf = TUTORIAL_WOLF, Turtle = TUTORIAL_TURTLE }
    const string KEY_TUTORIALS = "key_user_tutorials_{0:00}";

    const string KEY_QUEST_DATE = "key_user_quest_date";
    const string KEY_QUEST = "key_user_quest_{0:00}";
    const string KEY_QUEST_COUNT = "key_user_quest_count_{0:00}";
    public enum eQuest { WATCH_AD = 1006, CONTENT_SHARE = 1007 } // daily QuestCount indexes (1001..1009)
    const string KEY_TOTAL_DISTANCE = "key_user_total_distance";
    const string KEY_BEST_DISTANCE = "key_user_best_distance";
        
    public const int ROCKET_COUNT = 7;
    const string KEY_ROCKET = "key_user_rocket";
    const string KEY_ROCKET_SLOT = "key_user_rocket_slot_{0:00}";
    const string KEY_ROCKET_COUNT = "key_user_rocket_count_{0:00}";
    public const string KEY_ROCKET_RABBIT_COUNT = "key_user_rocket_rabbit_count_{0:00}";
    public const string KEY_ROCKET_LAUNCHED_TIME = "key_user_rocket_launched_time_{0:00}";
    public const string KEY_ROCKET_LAUNCHED_RABBITS = "key_user_rocket_launched_rabbits_{0:00}";
    public const string KEY_ROCKET_LAUNCHED_REWARD = "key_user_rocket_launched_reward_{0:00}";
    public const string KEY_ROCKET_ARRIVE_TIME = "key_user_rocket_arrive_time_{0:00}";
    public const string KEY_ROCKET_LEVEL = "key_user_rocket_level_{0:00}";
    public const string KEY_ROCKET_EVOLVE = "key_user_rocket_evolve_{0:00}";
    public const string KEY_ROCKET_LAUNCHED = "key_user_rocket_launched";
    const string KEY_ROCKET_LAUNCHED_PLANETS = "key_user_rocket_launched_planets";
    const string KEY_ROCKET_OPENED = "key_user_rocket_opened";
    public const string KEY_PLANET_COUNT = "key_user_planet_count";
    const string KEY_ROCKET_DEVELOPMENT = "key_user_rocket_development_{0:00}";
    const string KEY_ROCKET_DEVELOPMENT_TIME = "key_user_rocket_development_time_{0:00}";
    const string KEY_SECOND_ROCKET_TIME = "key_user_second_rocket_time";

    /// <summary>
    /// This pattern pads to three digits instead of two, so index 7 gives
    /// "key_user_planet_explore_rate_007".
    /// </summary>
    const string KEY_PLANET_EXPLORE_RATE = "key_user_planet_explore_rate_{0:000}";
    public const string KEY_GACHA_TICKET = "key_user_gacha_ticket";
    const string KEY_ATTENDANCE_COUNT = "key_user_attendance_count";
    const string KEY_LAST_PLAYED_DATE = "key_user_last_played_date";

    public const string KEY_CONTINUOUS_LOGIN = "key_user_continuous_login";

    public const string KEY_RABBIT_OPENED = "key_user_rabbit_opened";
    public const string KEY_RABBIT_SEARCH = "key_user_rabbit_search_{0:00}";
    public const string KEY_RABBIT_LEVEL = "key_user_rabbit_level_{0:00}";
    public const string KEY_RABBIT_COOLTIME = "key_user_rabbit_cooltime_{0:00}";
    public const string KEY_RABBIT_EVOLVE = "key_user_rabbit_evolve_{0:00}";
    public const string KEY_RABBIT_PUSH = "key_user_rabbit_push";

    public const string KEY_EXPLORE_ITEM_TIME = "key_user_explore_item_time_{0:00}";
    public const string KEY_RABBIT_BOOSTER_TIME = "key_user_rabbit_booster_time";
    public const string KEY_RABBIT_BOOSTER_TIME_MAX = "key_user_rabbit_booster_time_max";
    public const string KEY_RABBIT_BOOSTER_VALUE = "key_user_rabbit_booster_value";
    public const string KEY_REMOVE_WOLF_TIME = "key_user_remove_wolf_time";
    public const string KEY_RABBIT_SELL_UPGRADE = "key_user_rabbit_sell_upgrade_{0:00}";
    /// <summary>
    /// Same key string as KEY_LAST_PLAYED_DATE, so LastPlayDate and LastPlayedDate read and write
    /// the same stored entry.
    /// </summary>
    public const string KEY_LAST_PLAY_DATE = KEY_LAST_PLAYED_DATE;

    public delegate void OnIntValueChanged(int value);

    /// <summary>
    /// Derives the in-memory values from what is already stored. ExpRate comes from the saved Exp.
    /// energyMax is looked up at Level - 1 because the level table is zero-based while Level starts
    /// at 1. The two Calculate calls then rebuild all booster totals from current ownership.
    /// </summary>
    public UserData()
    {
        ExpRate = DataManager.Level.GetExpRate(Exp);
        energyMax = DataManager.Level.GetLevelData(Level - 1).energyMax;
        CalculateBooster();
        CalculateBackgroundBooster();
    }

    /// <summary>
    /// Creates the instance on first access. If the stored Initialized flag is false, it writes the
    /// starting profile once and then sets the flag, so later runs skip the seeding. The
    /// constructor runs before the seeding, so the booster totals it computed do not yet count the
    /// items granted here until a Calculate method is called again.
    /// </summary>
    public static UserData Current
    {
        get
        {
            if (current == null)
            {
                current = new UserData();
                if (!current.Initialized)
                {                    
                    // Marks item 0 of the rabbit accessory group as owned from the start.
                    current.HaveAccessory[UserInfo.ACCESSORY_RABBIT][0] = true;
                    // Grants item 0 of each HaveInterior row from 0 to MAX_LEVEL - 1, which is 100
                    // rows.
                    for (int i = 0; i < MAX_LEVEL; i++) current.HaveInterior[i][0] = true;                     
                    // The first sky and hill are owned and shown from the start.
                    current.Accessory[UserInfo.ACCESSORY_SKY] = 0;
                    current.Accessory[UserInfo.ACCESSORY_HILL] = 0;
                    current.HaveAccessory[UserInfo.ACCESSORY_SKY][0] = true;
                    current.HaveAccessory[UserInfo.ACCESSORY_HILL][0] = true;                    
                    // Seeds mate slot 0 with value 1 and sets its time, slot and cave entries to
                    // 0, replacing the -1 defaults those wrappers return for unset entries.
                    current.Mate[0] = 1;
                    current.MateTime[0] = 0f;
                    current.MateSlot[0] = 0;
                    current.CaveMate[0] = 0;                    
                    // The starting price index is 10.
                    current.MatePrice[0] = 10;
                    current.RabbitEvolve[0] = 1;

                    current.RocketRabbitCount[0] = 0;
                    current.RocketEvolve[0] = 1;
                    current.RocketEvolve[1] = 1;
                    // Gives each rocket slot the value of its index plus one: slot 0 gets 1 and
                    // slot 6 gets 7.
                    for (int i = 0; i < ROCKET_COUNT; i++) current.RocketSlot[i] = i + 1;
                    // Planet 0 starts at value 1, marked visited and fully explored at rate 1,
                    // while unset entries default to a rate of 0.01.
                    current.Planet[0] = 1;
                    current.PlanetVisit[0] = true;
                    current.PlanetExploreRate[0] = 1f;

                    // This is written last, after all the seeding, so the flag is only set once
                    // every starting value is in place.
                    current.Initialized = true;
                }
            }
            return current;
        }
    }

    public bool Initialized
    {
        get { return UserDataManager.GetBool(KEY_INITIALIZED, false); }
        set { UserDataManager.SetBool(KEY_INITIALIZED, value); }
    }

    public string ID
    {
        get { return UserDataManager.GetString(KEY_ID, string.Empty); }
        set { UserDataManager.SetString(KEY_ID, value); }
    }

    public string GoogleID
    {
        get { return UserDataManager.GetString(KEY_GOOGLE_ID, "-"); }
        set { UserDataManager.SetString(KEY_GOOGLE_ID, value); }
    }

    public string Name
    {
        get { return UserDataManager.GetString(KEY_NAME, "Rabbit"); }
        set { UserDataManager.SetString(KEY_NAME, value); }
    }

    public string Greeting
    {
        // The localized default is fetched from GoogleDocsLocalization on every read while nothing
        // is stored.
        get { return UserDataManager.GetString(KEY_GREETING, GoogleDocsLocalization.Instance.Get("visit_greeting")); }
        set { UserDataManager.SetString(KEY_GREETING, value); }
    }

    public string Email
    {
        get { return UserDataManager.GetString(KEY_EMAIL, string.Empty); }
        set { UserDataManager.SetString(KEY_EMAIL, value); }
    }

    public string FacebookID
    {
        get { return UserDataManager.GetString(KEY_FACEBOOK_ID, string.Empty); }
        set { UserDataManager.SetString(KEY_FACEBOOK_ID, value); }
    }

    public string Gender
    {
        get { return UserDataManager.GetString(KEY_GENDER, string.Empty); }
        set { UserDataManager.SetString(KEY_GENDER, value); }
    }

    public string AgeRange
    {
        get { return UserDataManager.GetString(KEY_AGE_RANGE, string.Empty); }
        set { UserDataManager.SetString(KEY_AGE_RANGE, value); }
    }

    public string Locale
    {
        get { return UserDataManager.GetString(KEY_LOCALE, string.Empty); }
        set { UserDataManager.SetString(KEY_LOCALE, value); }
    }

    public UserDataManager._Bool Collection = new UserDataManager._Bool(KEY_COLLECTION, false);
    public UserDataManager._Int UpgradeLevel = new UserDataManager._Int(KEY_UPGRADE_LEVEL, 0);
    
    /// <summary>
    /// Setting Rabbit reads the old stored value first. Only an increase is added to RabbitTotal:
    /// going from 100 to 150 adds 50, and going from 150 to 120 adds nothing.
    /// </summary>
    public double Rabbit
    {
        get { return UserDataManager.GetDouble(KEY_RABBIT, 0); }
        set
        {
            var delta = value - Rabbit;
            if (delta > 0) RabbitTotal += delta;
            UserDataManager.SetDouble(KEY_RABBIT, value);            
        }
    }
    public double RabbitTotal
    {
        get { return UserDataManager.GetDouble(KEY_RABBIT_TOTAL, 0); }
        set { UserDataManager.SetDouble(KEY_RABBIT_TOTAL, value); }
    }

    public double Coin
    {
        get { return UserDataManager.GetDouble(KEY_COIN, 0); }
        set { UserDataManager.SetDouble(KEY_COIN, value); }
    }

    public int Gem
    {
        get { return UserDataManager.GetInt(KEY_GEM, 0); }
        set
        {
            // Gem gains also add to the daily gem quest counter, and spending gems does not subtract from it.
            // The delta has to be worked out before SetInt, because it reads the old stored value.
            var delta = value - Gem;
            // For example, going from 10 to 25 gems adds 15 to QuestCount[1009]. Going from 25
            // down to 5 leaves the counter unchanged.
            if (delta > 0) QuestCount[1009] += delta;
            UserDataManager.SetInt(KEY_GEM, value);
        }
    }

    public int Star
    {
        get { return UserDataManager.GetInt(KEY_STAR, 0); }
        set { UserDataManager.SetInt(KEY_STAR, value); }
    }

    public int Exp
    {
        get { return UserDataManager.GetInt(KEY_EXP, 0); }
        // Recomputes the level from the new experience and assigns Level only when it differs,
        // which is what triggers onLevelChanged and the energyMax refresh. ExpRate is updated
        // next, and the experience value is stored last.
        set
        {
            var newLevel = DataManager.Level.GetLevel(value);
            if (Level != newLevel) Level = newLevel;            
            ExpRate = DataManager.Level.GetExpRate(value);
            UserDataManager.SetInt(KEY_EXP, value);
        }
    }

    /// <summary>
    /// Scales an experience gain by ExpBooster and rounds up. With a booster of 1.5, a gain of 7
    /// becomes 10.5, which rounds up to 11.
    /// </summary>
    public int ExpBoost(int exp)
    {
        return Mathf.CeilToInt(exp * ExpBooster);
    }

    /// <summary>
    /// The stored level defaults to 1 when unset.
    /// </summary>
    public int Level
    {
        get { return UserDataManager.GetInt(KEY_LEVEL, 1); }
        // The previous level is read before storing so that the event fires only on a real change.
        // energyMax is looked up at value - 1 because the level table is zero-based.
        set
        {
            var prevLevel = Level;
            UserDataManager.SetInt(KEY_LEVEL, value);
            energyMax = DataManager.Level.GetLevelData(value - 1).energyMax;
            if (onLevelChanged != null && prevLevel != value) onLevelChanged(value);
        }
    }

    /// <summary>
    /// Reads the level through Current, which creates and may seed the shared instance if it does
    /// not exist yet. The result is the level table's stamina plus MaxFeverBooster.
    /// </summary>
    public float MaxFever
    {
        get { return DataManager.Level.GetLevelData(Current.Level - 1).stamina + MaxFeverBooster; }
    }

    public float Dirty
    {
        // An unset value reads as 1.
        get { return UserDataManager.GetFloat(KEY_DIRTY, 1f); }
        set
        {
            // Assigning exactly 0 sets the rabbit face to crying, and any other value clears it.
            // This happens before the new value is stored.
            RabbitFace.Current.Cry = value == 0f;
            UserDataManager.SetFloat(KEY_DIRTY, value);
        }
    }

    public int Energy
    {
        get { return UserDataManager.GetInt(KEY_ENERGY, 0); }
        set { UserDataManager.SetInt(KEY_ENERGY, value); }
    }

    /// <summary>
    /// Returns the cached energyMax rather than a stored value.
    /// </summary>
    public int EnergyMax { get { return energyMax; } }

    public long EnergyRestoreTime
    {
        get { return UserDataManager.GetLong(KEY_ENERGY_RESTORE_TIME, 0); }
        set { UserDataManager.SetLong(KEY_ENERGY_RESTORE_TIME, value); }
    }

    public bool Intro
    {
        get { return UserDataManager.GetBool(KEY_INTRO, false); }
        set { UserDataManager.SetBool(KEY_INTRO, value); }
    }

    /// <summary>
    /// The indexed fields below persist each entry under the key pattern and return the given
    /// default for entries never written. For example, MateSlot and CaveMate read as -1 and
    /// MateUpdatePriceTime reads as 120 until set.
    /// </summary>
    public UserDataManager._Int Mate = new UserDataManager._Int(KEY_MATE, 0);
    public UserDataManager._Float MateTime = new UserDataManager._Float(KEY_MATE_TIME, -1f);
    public UserDataManager._Int MateSlot = new UserDataManager._Int(KEY_MATE_SLOT, -1);
    public UserDataManager._Int MatePrice = new UserDataManager._Int(KEY_MATE_PRICE, 0);
    public UserDataManager._Float MateUpdatePriceTime = new UserDataManager._Float(KEY_MATE_UPDATE_PRICE_TIME, 120f);
    public UserDataManager._Int Planet = new UserDataManager._Int(KEY_PLANET, 0);
    public UserDataManager._Double PlanetRabbit = new UserDataManager._Double(KEY_PLANET_RABBIT, 0);
    public UserDataManager._Bool PlanetVisit = new UserDataManager._Bool(KEY_PLANET_VISIT, false);
    public UserDataManager.Int PlanetLast = new UserDataManager.Int(KEY_PLANET_LAST, 0);
    public UserDataManager.Int PlanetGroup = new UserDataManager.Int(KEY_PLANET_GROUP, 3);
    public UserDataManager.Int PlanetPush = new UserDataManager.Int(KEY_PLANET_PUSH, -1);
    public UserDataManager._Bool PlanetReward = new UserDataManager._Bool(KEY_PLANET_REWARD, false);
    public UserDataManager._Double BabyTotal = new UserDataManager._Double(KEY_MATE_BABY_TOTAL, 0);
    public UserDataManager._Int BabyCoin = new UserDataManager._Int(KEY_MATE_BABY_COIN, 0);
    /// <summary>
    /// An unset accessory entry reads as -1. Current's first-run seeding sets the sky and hill
    /// entries to 0.
    /// </summary>
    public UserDataManager._Int Accessory = new UserDataManager._Int(KEY_ACCESSORY, -1);
    public UserDataManager._Int CaveMate = new UserDataManager._Int(KEY_CAVE_MATE, -1);
    public UserDataManager._Int CaveBabies = new UserDataManager._Int(KEY_CAVE_BABIES, 0);
    public UserDataManager._Int Interior = new UserDataManager._Int(KEY_CAVE_INTERIOR, 0);
    /// <summary>
    /// HaveAccessory is a two-level ownership table: the first index is a type row, and the second
    /// is an item within that row. The booster calculations read it using the accessory or
    /// background type cast to int.
    /// </summary>
    public UserDataManager._Bool2D HaveAccessory = new UserDataManager._Bool2D(KEY_HAVE_ACCESSORY);
    public UserDataManager._Bool2D HaveInterior = new UserDataManager._Bool2D(KEY_HAVE_INTERIOR);
    public UserDataManager._Int Carrots = new UserDataManager._Int(KEY_CARROTS, 0);
    public UserDataManager._Int Juice = new UserDataManager._Int(KEY_JUICE, 0);

    /// <summary>
    /// Unlike most counters, Cave defaults to 1.
    /// </summary>
    public int Cave
    {
        get { return UserDataManager.GetInt(KEY_CAVE, 1); }
        set { UserDataManager.SetInt(KEY_CAVE, value); }
    }

    public int CavePrice
    {
        get { return UserDataManager.GetInt(KEY_CAVE_PRICE, 0); }
        set { UserDataManager.SetInt(KEY_CAVE_PRICE, value); }
    }

    public float CaveCooltime
    {
        get { return UserDataManager.GetFloat(KEY_CAVE_COOLTIME, -1f); }
        set { UserDataManager.SetFloat(KEY_CAVE_COOLTIME, value); }
    }

    public int HighCombo
    {
        get { return UserDataManager.GetInt(KEY_HIGH_COMBO, 0); }
        set { UserDataManager.SetInt(KEY_HIGH_COMBO, value); }
    }

    public int TotalSellCount
    {
        get { return UserDataManager.GetInt(KEY_TOTAL_SELL_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_TOTAL_SELL_COUNT, value); }
    }

    public int TotalBabies
    {
        get { return UserDataManager.GetInt(KEY_TOTAL_BABIES, 0); }
        set { UserDataManager.SetInt(KEY_TOTAL_BABIES, value); }
    }

    public int TotalBabyCoin
    {
        get { return UserDataManager.GetInt(KEY_TOTAL_BABY_COIN, 0); }
        set { UserDataManager.SetInt(KEY_TOTAL_BABY_COIN, value); }
    }

    public UserDataManager._Int MiniGameHighScore = new UserDataManager._Int(KEY_MINIGAME_HIGHSCORE, 0);

    public int Tutorial
    {
        // An unset tutorial reads as -1.
        get { return UserDataManager.GetInt(KEY_TUTORIAL, -1); }
        set { UserDataManager.SetInt(KEY_TUTORIAL, value); }
    }

    public UserDataManager._Bool Tutorials = new UserDataManager._Bool(KEY_TUTORIALS, false);

    public int QuestDate
    {
        get { return UserDataManager.GetInt(KEY_QUEST_DATE, 0); }
        set { UserDataManager.SetInt(KEY_QUEST_DATE, value); }
    }
    public UserDataManager._Int Quest = new UserDataManager._Int(KEY_QUEST, 0);
    public UserDataManager._Int QuestCount = new UserDataManager._Int(KEY_QUEST_COUNT, 0);

    public int TotalDistance
    {
        get { return UserDataManager.GetInt(KEY_TOTAL_DISTANCE, 0); }
        set { UserDataManager.SetInt(KEY_TOTAL_DISTANCE, value); }
    }

    public int BestDistance
    {
        get { return UserDataManager.GetInt(KEY_BEST_DISTANCE, 0); }
        set { UserDataManager.SetInt(KEY_BEST_DISTANCE, value); }
    }

    /// <summary>
    /// An unset rocket reads as -1.
    /// </summary>
    public int Rocket
    {
        get { return UserDataManager.GetInt(KEY_ROCKET, -1); }
        set { UserDataManager.SetInt(KEY_ROCKET, value); }
    }

    public int RocketLaunched
    {
        get { return UserDataManager.GetInt(KEY_ROCKET_LAUNCHED, 0); }
        set { UserDataManager.SetInt(KEY_ROCKET_LAUNCHED, value); }
    }

    public int RocketLaunchedPlanets
    {
        get { return UserDataManager.GetInt(KEY_ROCKET_LAUNCHED_PLANETS, 0); }
        set { UserDataManager.SetInt(KEY_ROCKET_LAUNCHED_PLANETS, value); }
    }

    public int RocketOpened
    {
        // RocketOpened defaults to 1 and PlanetCount to 2 when nothing is stored.
        get { return UserDataManager.GetInt(KEY_ROCKET_OPENED, 1); }
        set { UserDataManager.SetInt(KEY_ROCKET_OPENED, value); }
    }

    public int PlanetCount
    {
        get { return UserDataManager.GetInt(KEY_PLANET_COUNT, 2); }
        set { UserDataManager.SetInt(KEY_PLANET_COUNT, value); }
    }


    public UserDataManager._Int RocketSlot = new UserDataManager._Int(KEY_ROCKET_SLOT, 0);
    /// <summary>
    /// Unset entries default to a count of 1, a rabbit count of -1 and a level of 1. Current's
    /// seeding sets RocketRabbitCount[0] to 0 and RocketEvolve[0] and RocketEvolve[1] to 1.
    /// </summary>
    public UserDataManager._Int RocketCount = new UserDataManager._Int(KEY_ROCKET_COUNT, 1);
    public UserDataManager._Double RocketRabbitCount = new UserDataManager._Double(KEY_ROCKET_RABBIT_COUNT, -1);
    public UserDataManager._Long RocketLaunchedTime = new UserDataManager._Long(KEY_ROCKET_LAUNCHED_TIME, 0L);
    public UserDataManager._Double RocketLaunchedRabbits = new UserDataManager._Double(KEY_ROCKET_LAUNCHED_RABBITS, 0);
    public UserDataManager._Double RocketLaunchedReward = new UserDataManager._Double(KEY_ROCKET_LAUNCHED_REWARD, 0);
    public UserDataManager._Long RocketArriveTime = new UserDataManager._Long(KEY_ROCKET_ARRIVE_TIME, 0L);
    public UserDataManager._Int RocketLevel = new UserDataManager._Int(KEY_ROCKET_LEVEL, 1);
    public UserDataManager._Int RocketEvolve = new UserDataManager._Int(KEY_ROCKET_EVOLVE, 0);
    public UserDataManager._Float RocketDevelopment = new UserDataManager._Float(KEY_ROCKET_DEVELOPMENT, 0);
    public UserDataManager._Long RocketDevelopmentTime = new UserDataManager._Long(KEY_ROCKET_DEVELOPMENT_TIME, 0);
    /// <summary>
    /// Defaults to 600 when unset.
    /// </summary>
    public UserDataManager.Int SecondRocketTime = new UserDataManager.Int(KEY_SECOND_ROCKET_TIME, 600);
    
    /// <summary>
    /// Unset planets default to an explore rate of 0.01. Planet 0 is seeded to 1.
    /// </summary>
    public UserDataManager._Float PlanetExploreRate = new UserDataManager._Float(KEY_PLANET_EXPLORE_RATE, 0.01f);

    public int GachaTicket
    {
        get { return UserDataManager.GetInt(KEY_GACHA_TICKET, 0); }
        set { UserDataManager.SetInt(KEY_GACHA_TICKET, value); }
    }

    public int AttendanceCount
    {
        get { return UserDataManager.GetInt(KEY_ATTENDANCE_COUNT, 0); }
        set { UserDataManager.SetInt(KEY_ATTENDANCE_COUNT, value); }
    }

    public int LastPlayedDate
    {
        get { return UserDataManager.GetInt(KEY_LAST_PLAYED_DATE, 0); }
        set { UserDataManager.SetInt(KEY_LAST_PLAYED_DATE, value); }
    }
    /// <summary>
    /// Defaults to 1 when unset.
    /// </summary>
    public UserDataManager.Int ContinuousLogin = new UserDataManager.Int(KEY_CONTINUOUS_LOGIN, 1);
        
    public int RabbitOpened
    {
        // Defaults to 1 when unset.
        get { return UserDataManager.GetInt(KEY_RABBIT_OPENED, 1); }
        set { UserDataManager.SetInt(KEY_RABBIT_OPENED, value); }
    }

    public UserDataManager._Float RabbitSearch = new UserDataManager._Float(KEY_RABBIT_SEARCH, 0);
    public UserDataManager._Int RabbitLevel = new UserDataManager._Int(KEY_RABBIT_LEVEL, 1);
    public UserDataManager._Float RabbitCooltime = new UserDataManager._Float(KEY_RABBIT_COOLTIME, 0f);    
    public UserDataManager._Int RabbitEvolve = new UserDataManager._Int(KEY_RABBIT_EVOLVE, 0);

    public int RabbitPush
    {
        get { return UserDataManager.GetInt(KEY_RABBIT_PUSH, -1); }
        set { UserDataManager.SetInt(KEY_RABBIT_PUSH, value); }
    }

    public UserDataManager._Long ExploreItemTime = new UserDataManager._Long(KEY_EXPLORE_ITEM_TIME, 0L);

    /// <summary>
    /// The booster fields are held only in memory, in CodeStage Anti-Cheat obscured types. They are
    /// not persisted and are rebuilt by CalculateBooster and CalculateBackgroundBooster.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong RestoreBooster = 0L;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat ExpBooster = 1f;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat HarvestBooster = 0f;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat GemCarrotBooster = 1f;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool MiniGameBooster = false;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat MaxFeverBooster = 0f;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat FeverBooster = 1f;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat RabbitBooster = 1f;

    public float RabbitBoosterTime
    {
        get { return UserDataManager.GetFloat(KEY_RABBIT_BOOSTER_TIME, 0f); }
        set { UserDataManager.SetFloat(KEY_RABBIT_BOOSTER_TIME, value); }
    }

    public float RabbitBoosterTimeMax
    {
        get { return UserDataManager.GetFloat(KEY_RABBIT_BOOSTER_TIME_MAX, 0f); }
        set { UserDataManager.SetFloat(KEY_RABBIT_BOOSTER_TIME_MAX, value); }
    }

    public float RabbitBoosterValue
    {
        get { return UserDataManager.GetFloat(KEY_RABBIT_BOOSTER_VALUE, 0f); }
        set { UserDataManager.SetFloat(KEY_RABBIT_BOOSTER_VALUE, value); }
    }

    public long RemoveWolfTime
    {
        get { return UserDataManager.GetLong(KEY_REMOVE_WOLF_TIME, 0); }
        set { UserDataManager.SetLong(KEY_REMOVE_WOLF_TIME, value); }
    }

    public UserDataManager._Bool RabbitSellUpgrade = new UserDataManager._Bool(KEY_RABBIT_SELL_UPGRADE, false);

    public int LastPlayDate
    {
        get { return UserDataManager.GetInt(KEY_LAST_PLAY_DATE, 0); }
        set { UserDataManager.SetInt(KEY_LAST_PLAY_DATE, value); }
    }

    public void Update()
    {
    }

    /// <summary>
    /// Resets each accessory booster to its base value and then adds the bonuses of owned items.
    /// Without the reset, repeated calls would keep adding the same bonuses. Hats feed
    /// MaxFeverBooster, glasses feed FeverBooster, neck items feed RabbitBooster and rabbit items
    /// feed ExpBooster. For example, owned glasses with bonuses 0.1 and 0.2 give a FeverBooster of
    /// 1.3.
    /// </summary>
    public void CalculateBooster()
    {
        ExpBooster = 1f;
        MaxFeverBooster = 0f;
        FeverBooster = 1f;
        RabbitBooster = 1f;
        CalculateBoosterAccessory(AccessoryData.eType.Hat, ref MaxFeverBooster);
        CalculateBoosterAccessory(AccessoryData.eType.Glasses, ref FeverBooster);
        CalculateBoosterAccessory(AccessoryData.eType.Neck, ref RabbitBooster);
        CalculateExpBoosterAccessory(AccessoryData.eType.Rabbit);
    }

    /// <summary>
    /// Adds the bonus of every owned item of one accessory type to the booster field passed by ref.
    /// The type's int value selects the HaveAccessory row, and the position in DataManager's list
    /// selects the item, so both orderings must match.
    /// </summary>
    void CalculateBoosterAccessory(AccessoryData.eType type, ref CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat booster)
    {
        var list = DataManager.Accessory.GetList(type);
        var count = list.Count;
        var index = (int)type;
        for (int i = 0; i < count; i++)
        {
            if (HaveAccessory[index][i]) booster += list[i].bonus;
        }
    }

    /// <summary>
    /// Does the same as CalculateBoosterAccessory but adds to ExpBooster directly.
    /// </summary>
    void CalculateExpBoosterAccessory(AccessoryData.eType type)
    {
        var list = DataManager.Accessory.GetList(type);
        var count = list.Count;
        var index = (int)type;
        for (int i = 0; i < count; i++)
        {
            if (HaveAccessory[index][i]) ExpBooster += list[i].bonus;
        }
    }

    /// <summary>
    /// Resets the background boosters and sums the sky and hill items. HarvestBooster is only reset
    /// here; neither overload adds to it.
    /// </summary>
    public void CalculateBackgroundBooster()
    {
        HarvestBooster = 0f;
        GemCarrotBooster = 1f;
        RestoreBooster = 0L;
        CalculateBackgroundBooster(BackgroundData.eType.Sky);
        CalculateBackgroundBooster(BackgroundData.eType.Hill);
    }

    /// <summary>
    /// Reads ownership from the HaveAccessory row at the background type's int value. Owned hill
    /// items add their value to GemCarrotBooster. Any other type, here only sky, adds its value to
    /// RestoreBooster after a cast to long, which drops the fraction, so 30.7 adds 30.
    /// </summary>
    void CalculateBackgroundBooster(BackgroundData.eType type)
    {
        var list = DataManager.Background.GetList(type);
        var count = list.Count;
        var index = (int)type;
        for (int i = 0; i < count; i++)
        {
            if (HaveAccessory[index][i])
            {
                if (type == BackgroundData.eType.Hill)
                    GemCarrotBooster += list[i].value;
                else RestoreBooster += (long)list[i].value;
            }
        }
    }


    /// <summary>
    /// Drops only the cached instance, so the next access to Current builds a new one from storage.
    /// Stored values are left untouched by this method.
    /// </summary>
    public static void Clear()
    {
        current = null;
    }
}
