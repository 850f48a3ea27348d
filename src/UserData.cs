/*
 * Keeps one player's persistent state on top of the profile manager. DoInit loads or creates a
 * named profile, makes it current, and pulls the stored options and piasters into fields.
 * Achievements, artifacts, upgrades and level dumps are JSON strings kept in the current profile
 * under keys such as achievment_X, artifact_X, UpgradesNN and LevelsNN, and each write saves the
 * profile at once. Options live in the shared settings store under an encrypted "Options" entry.
 * The upgrade and money helpers take levels in blocks of twenty per world and merge stored upgrade
 * values with per-level caps from LevelsData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cyvatix.Profiles;
using WyrmTale;

using UnityEngine.UI;

/// <summary>
/// Данные пользователя. Настройки, достижения, улучшения, уровни.
/// </summary>
public class UserData : GlobalSingletonBehaviour<UserData> {
    /// <summary>
    /// Количество игровых денег.
    /// </summary>
    private int piasters;

    /// <summary>
    /// Опять отчаянные попытки поднять платежеспособность окружающей среды.
    /// </summary>
    public int CheatMoney = 0;

    /// <summary>
    /// Отключить подсказки.
    /// </summary>
    public bool DisableTips = false;

    /// <summary>
    /// Выключить звук.
    /// </summary>
    public bool MuteAudio;

    public const int MaxSurveyLevel = 16;

    /// <summary>
    /// Актуальны ли загруженные дампы.
    /// </summary>
    public bool DumpsIsActual;

    /// <summary>
    /// These defaults hold until ApplySettings overwrites them from the stored options.
    /// SaveSettings writes a value back only when an option entry with the matching key is already
    /// stored.
    /// </summary>
    public float VolumeSound = 1f; // Опция громкости звуковых эффектов.
    public float VolumeMusic = 0.5f; // Опция громкости музыки.

    /// <summary>
    /// На весь экран.
    /// </summary>
    public bool IsFullscreen = true;

    #region События

    /// <summary>
    /// Action - умный такой - делегат для оповещения об изменении громкости звука.
    /// </summary>
    public event Action<float> OnVolumeSoundChanged = delegate { };

    /// <summary>
    /// Action - умный такой - делегат для оповещения об изменении громкости музыки.
    /// </summary>
    public event Action<float> OnVolumeMusicChanged = delegate { };

    /// <summary>
    /// Action - умный такой - делегат для оповещения об изменении полноэкранного режима.
    /// </summary>
    public event Action<bool> OnIsFullscreenChanged = delegate { };

    /// <summary>
    /// Action - умный такой - делегат для оповещения об отключении подсказок.
    /// </summary>
    public event Action<bool> OnDisableTipsChanged = delegate { };

    /// <summary>
    /// Action - умный такой - делегат для оповещения о выключении звука.
    /// </summary>
    public event Action<bool> OnMuteAudioChanged = delegate { };

    #endregion

    #region Внутряки

    /// <summary>
    /// Кэш артефактов.
    /// </summary>
    private Dictionary<string, int> cachedArtifacts = new Dictionary<string, int>();

    /// <summary>
    /// GetArtifact reads cachedArtifacts only while this flag is true. SaveArtifact fills the cache
    /// whatever the flag holds.
    /// </summary>
    private bool cachedArtifactsIsActual;

    #endregion

    #region Get/Set's

    public int Piasters {
        get {
            return piasters;
        }
        // Every assignment posts OnPiastreCountChanged with the new value, including the one in
        // LoadPiasters. Nothing is written to storage here, so the amount persists only through
        // SavePiasters.
        set {
            piasters = value;
            NotificationCenter.DefaultCenter().PostNotification(this, "OnPiastreCountChanged", value);
        }
    }

    /// <summary>
    /// Загруженные дампы уровней.
    /// </summary>
    public DumpLevel[] LoadedDumps { get; set; }

    #endregion

    #region Работа с профилем

    /// <summary>
    /// Инициализация профиля: загрузка или создание, применение настроек и загрузка пиастров.
    /// </summary>
    /// <param name="nameProfile"></param>
    public Profile DoInit(string nameProfile) {
        // Profiles are loaded first. If the named profile still cannot be loaded, AddProfile
        // creates it and also appends its name to the settings name list.
        ProfilesManager.Instance.LoadAll();
        if ( !ProfilesManager.Instance.LoadProfile(nameProfile) )
            AddProfile(nameProfile);
        
        // The profile must be current before LoadPiasters runs, because LoadPiasters returns
        // without doing anything when no current profile is set.
        ProfilesManager.Instance.SetCurrentProfile(nameProfile, false);

        // Saved immediately, so a profile created just above is persisted even if nothing else is
        // written during the session.
        ProfilesManager.Instance.SaveProfile(ProfilesManager.Instance.GetProfile(nameProfile));

        // Options come from the shared settings and piasters from the now-current profile, so both
        // fields reflect the newly selected profile.
        ApplySettings();
        LoadPiasters();

        return ProfilesManager.Instance.GetProfile(nameProfile);
    }

    /// <summary>
    /// Добавлем новый профиль.
    /// </summary>
    /// <param name="nameProfile"></param>
    public ErrorCode AddProfile(string nameProfile) { 
        // A null or empty name is rejected before any storage call.
        if ( string.IsNullOrEmpty(nameProfile) ) {
            return ErrorCode.fieldIsEmpty;
        }

        // A duplicate name returns profileIsExit and leaves storage untouched. Only this check
        // keeps the settings name list free of repeats on this path, because AddProfileInSettings
        // appends without checking.
        if ( ProfilesManager.Instance.GetProfile(nameProfile) != null ) {
            Debug.LogWarning(string.Format("Profile {0} is exist!", nameProfile));
            return ErrorCode.profileIsExit;
        }

        // The profile is created and all profiles and settings are written before the name is
        // registered in settings.
        ProfilesManager.Instance.CreateProfile(nameProfile);
        ProfilesManager.Instance.SaveAllProfiles();
        ProfilesManager.Instance.SaveSettings();

        AddProfileInSettings(nameProfile);

        return ErrorCode.ok;
    }


    /// <summary>
    /// Удаляем профиль.
    /// </summary>
    /// <param name="nameProfile"></param>
    public ErrorCode RemoveProfile(string nameProfile) {
        // Only an existing profile is deleted. A missing name is logged and reported as
        // profileDoesNotExit.
        if ( ProfilesManager.Instance.GetProfile(nameProfile) == null ) {
            Debug.LogWarning(string.Format("Profile {0} does not exist!", nameProfile));
            return ErrorCode.profileDoesNotExit;
        }

        ProfilesManager.Instance.DeleteProfile(nameProfile);

        return ErrorCode.ok;
    }

    /// <summary>
    /// Задаем текущий профиль. И сохраняемся, да.
    /// </summary>
    /// <param name="nameProfile"></param>
    /// <returns></returns>
    public ErrorCode SetCurrentProfile(string nameProfile) {
        if ( ProfilesManager.Instance.GetProfile(nameProfile) == null ) {
            Debug.LogWarning(string.Format("Profile {0} does notexist!", nameProfile));
            return ErrorCode.profileDoesNotExit;
        }

        // The outgoing profile is saved before the switch, so values set on it but not yet written
        // are kept.
        ProfilesManager.Instance.SaveCurrentProfile();

        ProfilesManager.Instance.SetCurrentProfile(nameProfile, false);

        return ErrorCode.ok;
    }

    /// <summary>
    /// Залепим профиль в настройки.
    /// </summary>
    /// <param name="nameProfile"></param>
    public void AddProfileInSettings(string nameProfile) {
        // Settings are reloaded so the copy starts from the stored list. The array grows by one
        // slot. For example, ["a","b"] plus "c" gives ["a","b","c"], and a null list gives ["c"].
        // The result is stored under "profilesNames".
        ProfilesManager.Instance.LoadAll();
        string[] profiles = ProfilesManager.Instance.Settings.ProfilesNames;
        string[] temp;

        if ( profiles == null ) {
            temp = new string[1];
        } else {
            temp = new string[profiles.Length + 1];
            for ( int i = 0; i < profiles.Length; i++ ) {
                temp[i] = profiles[i];
            }
        }

        temp[temp.Length - 1] = nameProfile;

        ProfilesManager.Instance.Settings.SetValue("profilesNames", temp);
        ProfilesManager.Instance.SaveSettings();
    }

    /// <summary>
    /// Грохануть все профили. Даже самый любимый. :(
    /// </summary>
    public void DeleteAllProfiles() {
        ProfilesManager.Instance.LoadAll();
        // The de-duplicated list ensures each profile is deleted once. The settings file is then
        // removed from disk and in-memory profiles are unloaded, leaving no current profile.
        List<Profile> profiles = GetOriginalProfiles();

        for ( int i = 0; i < profiles.Count; i++ )
            ProfilesManager.Instance.DeleteProfile(profiles[i].Name);

        if ( System.IO.File.Exists(ProfilesManager.Instance.GetSettingsSavePath()) )
            System.IO.File.Delete(ProfilesManager.Instance.GetSettingsSavePath());

        ProfilesManager.Instance.UnloadAllProfiles();
    }

    /// <summary>
    /// Первый профиль.
    /// </summary>
    /// <returns></returns>
    public Profile GetFirstProfile() {
        // Returns whatever the manager enumerates first, or null when it holds no profiles.
        foreach ( Profile profile in ProfilesManager.Instance.GetProfiles() ) {
            return profile;
        }

        return null;
    }

    /// <summary>
    /// Получаем профили без повторов.
    /// </summary>
    /// <returns></returns>
    public List<Profile> GetOriginalProfiles() {
        // Settings and profiles are reloaded from storage first. Duplicates are then dropped with
        // List.Contains, which compares with Equals, so this is reference equality unless Profile
        // overrides it.
        ProfilesManager.Instance.LoadSettings();
        ProfilesManager.Instance.LoadAllProfiles();
        List<Profile> profiles = new List<Profile>();
        List<Profile> temp = ProfilesManager.Instance.GetProfiles();
        for ( int i = 0; i < temp.Count; i++ ) {
            if ( !profiles.Contains(temp[i]) ) {
                profiles.Add(temp[i]);
            }
        }
        return profiles;
    }

    public bool CurrentProfileIsSet() {
        // True exactly when the manager reports a current profile.
        return ProfilesManager.Instance.GetCurrentProfile(false) != null;
    }

    #endregion

    #region Работа с настройками

    /// <summary>
    /// Загружаем и применяем настройки.
    /// </summary>
    public void ApplySettings() {
        // Each settings key is decrypted and compared to "Options". That entry's decrypted value
        // is parsed as an "options" array of {key, value} pairs. Unknown keys are ignored. When no
        // Options entry exists, every field keeps its current value. No change event is raised
        // here.
        JSON json = new JSON();
        List<PersistentItem> items = ProfilesManager.Instance.Settings.GetData();
        for ( int i = 0; i < items.Count; i++ ) {
            string key = System.Convert.ToString(ProfilesManager.Instance.Crypter.Decrypt(items[i].Key));
            if ( key == "Options" ) {
                json = JSON._JSON.Deserialize(System.Convert.ToString(ProfilesManager.Instance.Crypter.Decrypt(items[i].Value)));
                JSON[] arrJson = json.ToArray<JSON>("options");
                foreach ( JSON j in arrJson )
                {
                    switch ( j.ToString("key") )
                    {
                        case "VolumeSound":
                            VolumeSound = j.ToFloat("value");
                            break;
                        case "VolumeMusic":
                            VolumeMusic = j.ToFloat("value");
                            break;
                        case "ToggleMute":
                            MuteAudio = j.ToBoolean("value");
                            break;
                        case "ToggleFullscreen":
                            IsFullscreen = j.ToBoolean("value");
                            break;
                        case "ToggleDisableTips":
                            DisableTips = j.ToBoolean("value");
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only entries already present in the stored options array are updated; a missing key is not
    /// added. The array is rewrapped as {"options": [...]} and stored back under the decrypted key
    /// name. The settings file is saved even when no Options entry was found.
    /// </summary>
    public void SaveSettings() {
        JSON json = new JSON();
        List<PersistentItem> items = ProfilesManager.Instance.Settings.GetData();
        for ( int i = 0; i < items.Count; i++ ) {
            string key = System.Convert.ToString(ProfilesManager.Instance.Crypter.Decrypt(items[i].Key));

            if ( "Options" == key ) {
                json = JSON._JSON.Deserialize(System.Convert.ToString(ProfilesManager.Instance.Crypter.Decrypt(items[i].Value)));
                JSON[] arrJson = json.ToArray<JSON>("options");
                foreach ( JSON j in arrJson ) {
                    switch ( j.ToString("key") ) {
                        case "VolumeSound":
                            j["value"] = VolumeSound;
                            break;
                        case "VolumeMusic":
                            j["value"] = VolumeMusic;
                            break;
                        case "ToggleMute":
                            j["value"] = MuteAudio;
                            break;
                        case "ToggleFullscreen":
                            j["value"] = IsFullscreen;
                            break;
                        case "ToggleDisableTips":
                            j["value"] = DisableTips;
                            break;
                        default:
                            break;
                    }
                }
                JSON optionsJson = new JSON();
                optionsJson["options"] = arrJson;
                ProfilesManager.Instance.Settings.SetValue(key, optionsJson.serialized);
            }
        }
        ProfilesManager.Instance.SaveSettings();
    }

    /// <summary>
    /// Runs when the singleton is destroyed. It writes only values already set on the profile, so
    /// piasters changed without SavePiasters are not stored.
    /// </summary>
    public override void DoDestroy() {
        ProfilesManager.Instance.SaveCurrentProfile();
    }

    #endregion

    #region Работа с достижениями

    /// <summary>
    /// Обычное сохранение достижения. Шортнейм, progress, targets и single.
    /// </summary>
    /// <param name="achievment"></param>
    public void SaveAchievment(Achievment achievment) {
        // The stored layout is shortName, progress as [{value}], targets as [{value, done}] and
        // single. The whole record under achievment_<ShortName> is replaced, and the profile is
        // saved at once.
        JSON json = new JSON();
        json["shortName"] = achievment.ShortName;
        JSON[] progress = new JSON[achievment.Progress.Count];
        for ( int i = 0; i < achievment.Progress.Count; i++ ) {
            progress[i] = new JSON();
            progress[i]["value"] = achievment.Progress[i];
        }
        json["progress"] = progress;

        JSON[] targets = new JSON[achievment.Targets.Count];
        for ( int i = 0; i < achievment.Targets.Count; i++ ) {
            targets[i] = new JSON();
            targets[i]["value"] = achievment.Targets[i].Value;
            targets[i]["done"] = achievment.Targets[i].Done;
        }
        json["targets"] = targets;
        json["single"] = achievment.Single;

        ProfilesManager.Instance.GetCurrentProfile(false).SetValue(string.Format("achievment_{0}", achievment.ShortName), json.serialized);

        ProfilesManager.Instance.SaveCurrentProfile();
    }

    /// <summary>
    /// по шортнеймам - сразу несколько. ну, то есть множество. достижений. то есть, на выходе будет массив.
    /// </summary>
    /// <param name="achievmentsNames"></param>
    /// <returns></returns>
    public List<Achievment> GetAchievments(string[] achievmentsNames) {
        JSON json = new JSON();
        List<Achievment> achievments = new List<Achievment>();
        for ( int i = 0, l = achievmentsNames.Length; i < l; i++ ) {
            // One JSON object is reused, and its serialized text is replaced for each requested
            // name. Order follows achievmentsNames.
            json.serialized = ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("achievment_{0}", achievmentsNames[i]));

            List<int> progress = new List<int>();
            List<AchievmentTarget> targets = new List<AchievmentTarget>();
            JSON[] targetsJson = json.ToArray<JSON>("targets");
            JSON[] progressJson = json.ToArray<JSON>("progress");

            // Targets are numbered from 1 in stored order, so the first target gets index 1.
            for ( int ii = 0; ii < targetsJson.Length; ii++ ) {
                targets.Add(new AchievmentTarget(
                        json.ToString("shortName"),
                        targetsJson[ii].ToInt("value"),
                        targetsJson[ii].ToBoolean("done"),
                        ii + 1
                    )
                );
            }

            // Zero progress values are dropped on load. For example, stored progress [3,0,5] comes
            // back as [3,5], so the list can be shorter than what SaveAchievment wrote.
            foreach ( JSON j in progressJson ) {
                if ( j.ToInt("value") != 0 ) {
                    progress.Add(j.ToInt("value"));
                }
            }

            achievments.Add(
                    new Achievment(
                    json.ToString("shortName"),
                    targets,
                    progress,
                    json.ToBoolean("single")
                    )
                );
        }

        return achievments;
    }

    #endregion

    #region Работа с деньгами

    /// <summary>
    /// Сохранить пиастры.
    /// </summary>
    public void SavePiasters() {
        // Does nothing when no profile is current.
        if ( ProfilesManager.Instance.GetCurrentProfile(false) == null ) {
            return;
        }

        ProfilesManager.Instance.GetCurrentProfile(false).SetValue("Piasters", Piasters);
        ProfilesManager.Instance.SaveCurrentProfile();
    }

    /// <summary>
    /// Загрузить пиастры.
    /// </summary>
    public void LoadPiasters() {
        if ( ProfilesManager.Instance.GetCurrentProfile(false) == null ) {
            return;
        }

        // Assigned through the property, so listeners get OnPiastreCountChanged on every load.
        Piasters = ProfilesManager.Instance.GetCurrentProfile(false).GetValue<int>("Piasters");
    }

    #endregion

    #region Работа с артефактами

    /// <summary>
    /// Сохранить цацку.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SaveArtifact(string key, int value) {
        // The cache uses the same prefixed key as storage, so "gem" is cached and saved as
        // "artifact_gem". The stored record is {"value": value}.
        if ( !cachedArtifacts.ContainsKey(string.Format("artifact_{0}", key)) ) {
            cachedArtifacts.Add(string.Format("artifact_{0}", key), value);
        } else {
            cachedArtifacts[string.Format("artifact_{0}", key)] = value;
        }
        JSON json = new JSON();
        json["value"] = value;
        ProfilesManager.Instance.GetCurrentProfile(false).SetValue(string.Format("artifact_{0}", key), json.serialized);
        ProfilesManager.Instance.SaveCurrentProfile();
    }

    /// <summary>
    /// Получить цацку. Если её нет, то -1.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public int GetArtifact(string key) {

        // When the cache is not consulted, the value is read from the profile. The result is -1
        // when the record lacks "value", so 0 is a real stored count and not "absent".
        if ( cachedArtifactsIsActual && cachedArtifacts.ContainsKey(string.Format("artifact_{0}", key)) ) {
            return cachedArtifacts[string.Format("artifact_{0}", key)];
        }

        JSON json = new JSON();
        json.serialized = ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("artifact_{0}", key));
        if ( json.fields.ContainsKey("value") ) {
            return json.ToInt("value");
        }

        return -1;
    }

    #endregion

    #region Улучшения пря...карт

    /// <summary>
    /// Получаем улучшения мира, по максимальному значению каждого.
    /// </summary>
    /// <param name="world"></param>
    public Dictionary<string, int> GetUpgrades(int world) {
        // The key is two-digit formatted, so world 3 reads "Upgrades03" and world 12 reads
        // "Upgrades12". Each entry's values list collapses to its maximum, so [1,3,2] gives 3. An
        // empty values list makes Max throw InvalidOperationException, and a repeated key makes
        // Dictionary.Add throw.
        JSON json = new JSON();
        json.serialized = ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Upgrades{0:00}", world));
        JSON[] ary = json.ToArray<JSON>("upgrades");

        Dictionary<string, int> upgrades = new Dictionary<string, int>();
        foreach ( JSON j in ary ) {
            upgrades.Add(j.ToString("key"), (new List<int>(j.ToArray<int>("values"))).Max());
        }

        return upgrades;
    }

    /// <summary>
    /// Получаем улучшения объектов мира со всеми значениями.
    /// </summary>
    /// <param name="world"></param>
    public Dictionary<string, ObjectUpgrade> GetObjectUpgrades(int world) {
        // Same record as GetUpgrades, but each key keeps its full list of values inside an
        // ObjectUpgrade instead of just the maximum.
        JSON json = new JSON();
        json.serialized = ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Upgrades{0:00}", world));
        JSON[] ary = json.ToArray<JSON>("upgrades");

        Dictionary<string, ObjectUpgrade> upgrades = new Dictionary<string, ObjectUpgrade>();
        foreach ( JSON j in ary ) {
            upgrades.Add(j.ToString("key"), new ObjectUpgrade(j.ToString("key"), (new List<int>(j.ToArray<int>("values")))));
        }
        return upgrades;
    }

    /// <summary>
    /// Добавляем значения улучшений к сохранённым.
    /// </summary>
    /// <param name="world"></param>
    /// <param name="upgrades"></param>
    public void SaveUpgrades(int world, Dictionary<string, int> upgrades) {
        // Merges into the stored record. A value is appended to its key's list only if it is not
        // already there, and an unknown key gets a one-item list. For example, stored a:[1] with
        // input {a:2, b:1} becomes a:[1,2], b:[1].
        JSON json = new JSON();
        json.serialized = ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Upgrades{0:00}", world));
        List<JSON> upgradesList = (new List<JSON>(json.ToArray<JSON>("upgrades")));
        bool hit;
        foreach ( string key in upgrades.Keys ) {
            hit = false;
            foreach ( JSON upgrade in upgradesList ) {
                if ( upgrade.ToString("key").Equals(key) ) {
                    List<int> tmpList = new List<int>(upgrade.ToArray<int>("values"));
                    if ( !tmpList.Contains(upgrades[key]) ) {
                        tmpList.Add(upgrades[key]);
                    }
                    upgrade["values"] = tmpList;
                    hit = true;
                }
            }

            if ( !hit ) {
                JSON newUpgrade = new JSON();
                newUpgrade["key"] = key;
                newUpgrade["values"] = new List<int>() { upgrades[key] };
                upgradesList.Add(newUpgrade);
            }
        }
        json["upgrades"] = upgradesList;
        ProfilesManager.Instance.GetCurrentProfile(false).SetValue(string.Format("Upgrades{0:00}", world), json.serialized);
        ProfilesManager.Instance.SaveCurrentProfile();
    }

    /// <summary>
    /// Перезаписываем улучшения мира целиком.
    /// </summary>
    /// <param name="world"></param>
    /// <param name="upgrades"></param>
    public void SaveUpgradesHard(int world, Dictionary<string, int> upgrades) {
        // The stored record is replaced completely. Every key ends up with a single value, and
        // keys absent from the input are lost.
        JSON json = new JSON();
        List<JSON> upgradesList = new List<JSON>();
        foreach ( string key in upgrades.Keys ) {
            JSON newUpgrade = new JSON();
            newUpgrade["key"] = key;
            newUpgrade["values"] = new List<int>() { upgrades[key] };
            upgradesList.Add(newUpgrade);
        }
        json["upgrades"] = upgradesList;

        ProfilesManager.Instance.GetCurrentProfile(false).SetValue(string.Format("Upgrades{0:00}", world), json.serialized);
        ProfilesManager.Instance.SaveCurrentProfile();
    }

    /// <summary>
    /// ага, когда мы прокачали улучшеинку - апгрейдм типа
    /// </summary>
    /// <param name="world"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SaveUpgrade(int world, string key, int value) {
        // Single-key form of SaveUpgrades, using the same append-if-absent rule and the same
        // one-item list for a new key.
        JSON json = new JSON();
        json.serialized = ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Upgrades{0:00}", world));
        List<JSON> upgradesList = (new List<JSON>(json.ToArray<JSON>("upgrades")));
        bool hit = false;
        foreach ( JSON upgrade in upgradesList ) {
            if ( upgrade.ToString("key").Equals(key) ) {
                hit = true;
                List<int> tmpList = new List<int>(upgrade.ToArray<int>("values"));
                if ( !tmpList.Contains(value) ) {
                    tmpList.Add(value);
                }
                upgrade["values"] = tmpList;
            }
        }

        if ( !hit ) {
            JSON newUpgrade = new JSON();
            newUpgrade["key"] = key;
            newUpgrade["values"] = new List<int>() { value };
            upgradesList.Add(newUpgrade);
        }
        json["upgrades"] = upgradesList;
        ProfilesManager.Instance.GetCurrentProfile(false).SetValue(string.Format("Upgrades{0:00}", world), json.serialized);
        ProfilesManager.Instance.SaveCurrentProfile();
    }

    /// <summary>
    /// Получаем улучшения.
    /// </summary>
    /// <param name="world"></param>
    /// <returns></returns>
    public Dictionary<string, int> GetLevelUpgrades(int world) {
        // A world covers numbers from 20*(world-1)+1 while below 20*world, so world 2 covers
        // levels 21 to 39. Each level's upgrade caps are merged, keeping the largest value per
        // key.
        Dictionary<string, int> upgrades = new Dictionary<string, int>();
        int startNumberLevel = 20 * (world - 1) + 1;
        for ( int endNumberLevel = 20 * world, l = startNumberLevel; l < endNumberLevel; l++ ) {
            Level level = LevelsData.I.GetLevel(l);
            upgrades = MergeUpgrades(upgrades, level.ObjectsUpgrades);
        }

        return upgrades;
    }

    /// <summary>
    /// Добиваем все.
    /// </summary>
    /// <param name="world"></param>
    /// <returns></returns>
    public Dictionary<string, int> GetFinalUpgrades(int world) {
        // The result starts from the stored maxima. A level's caps are merged only when the dump
        // for the number just before it scored at least the previous level's Goal. The first level
        // of the world is merged even when that check fails. Any later failure stops the loop, so
        // no level past the first locked one adds caps.
        Dictionary<string, int> upgrades = UserData.I.GetUpgrades(world);
        int startNumberLevel = 20 * (world - 1) + 1;
        for ( int endNumberLevel = 20 * world, l = startNumberLevel; l < endNumberLevel; l++ ) {
            Level currLevel = LevelsData.I.GetLevel(l);
            Level prevLevel = LevelsData.I.GetLevel(l - 1);

            DumpLevel dumpLevel = GetDumpLevel(currLevel.Number - 1);
            if ( prevLevel != null && dumpLevel != null && dumpLevel.Scores >= prevLevel.Goal ) {
                upgrades = MergeUpgrades(upgrades, currLevel.ObjectsUpgrades);
            } else {
                if ( l == startNumberLevel ) {
                    upgrades = MergeUpgrades(upgrades, currLevel.ObjectsUpgrades);
                    continue;
                } else {
                    break;
                }
            }
        }

        return upgrades;
    }

    /// <summary>
    /// Улучшения для магазина.
    /// </summary>
    /// <param name="world"></param>
    /// <returns></returns>
    public Dictionary<string, int> GetFinalUpgradesForShop(int world) {
        // Same start as GetFinalUpgrades, but the score comes from the dump of level l itself and
        // is checked against that level's own Goal. A failing level is skipped rather than
        // ending the loop, so later levels that pass are still merged.
        Dictionary<string, int> upgrades = UserData.I.GetUpgrades(world);
        int startNumberLevel = 20 * (world - 1) + 1;
        for ( int endNumberLevel = 20 * world, l = startNumberLevel; l < endNumberLevel; l++ ) {
            Level currLevel = LevelsData.I.GetLevel(l);
            Level prevLevel = LevelsData.I.GetLevel(l - 1);

            DumpLevel dumpLevel = GetDumpLevel(l);

            if ( prevLevel != null && dumpLevel != null && dumpLevel.Scores >= currLevel.Goal ) {
                upgrades = MergeUpgrades(upgrades, currLevel.ObjectsUpgrades);
            } else {
                if ( l == startNumberLevel ) {
                    upgrades = MergeUpgrades(upgrades, currLevel.ObjectsUpgrades);
                }
            }
        }

        return upgrades;
    }

    /// <summary>
    /// Заливаем.
    /// </summary>
    /// <param name="upgrades1"></param>
    /// <param name="upgrades2"></param>
    /// <returns></returns>
    private Dictionary<string, int> MergeUpgrades(Dictionary<string, int> upgrades1, Dictionary<string, int> upgrades2) {
        // Works on a copy of upgrades1, so neither input is modified. On a shared key the larger
        // value wins. For example, {a:2, b:1} merged with {a:1, c:3} gives {a:2, b:1, c:3}.
        Dictionary<string, int> result = new Dictionary<string, int>(upgrades1);
        foreach ( string key in upgrades2.Keys ) {
            if ( result.ContainsKey(key) ) {
                if ( result[key] < upgrades2[key] ) {
                    result[key] = upgrades2[key];
                }
            } else {
                result.Add(key, upgrades2[key]);
            }
        }
        return result;
    }

    #endregion

    #region Получаем количество денег для мира

    /// <summary>
    /// Scores of the world's levels are summed over the same range as the upgrade helpers. The full
    /// cost of the upgrades recorded for that world is subtracted, and
    /// CheatMoney is added. For example, 500 in scores, 120 spent and no cheat money gives 380. The
    /// total can go negative.
    /// </summary>
    public int GetMoney(int world) {
        int money = 0;
        int startNumberLevel = 20 * (world - 1) + 1;
        for ( int endNumberLevel = 20 * world, l = startNumberLevel; l < endNumberLevel; l++ ) {
            DumpLevel level = UserData.I.GetDumpLevel(l);
            money += level.Scores;
        }

        Dictionary<string, ObjectUpgrade> usedUpgrades = GetObjectUpgrades(world);
        foreach ( string objName in usedUpgrades.Keys ) {
            money -= usedUpgrades[objName].GetFullCost();
        }

        money += CheatMoney;

        return money;
    }

    #endregion

    #region Уровни и их обновления

    /// <summary>
    /// Сохраняем дамп уровня: задачи и очки.
    /// </summary>
    /// <param name="dump"></param>
    public void SaveDump(DumpLevel dump) {
        // The existing LevelsNN record is read first, so fields other than number, upgrades, tasks
        // and scores survive. "upgrades" is always written as an empty list. Level 7 is stored
        // under "Levels07".
        JSON json = new JSON();
        List<JSON> upgradesList = new List<JSON>();
        List<JSON> tasksList = new List<JSON>();
        json.serialized = ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Levels{0:00}", dump.Number));
        json["number"] = dump.Number;

        foreach ( string key in dump.ProgressTasks.Keys ) {
            JSON newTask = new JSON();
            newTask["key"] = key;
            newTask["value"] = dump.ProgressTasks[key];
            tasksList.Add(newTask);
        }

        json["upgrades"] = upgradesList;
        json["tasks"] = tasksList;
        json["scores"] = dump.Scores;

        ProfilesManager.Instance.GetCurrentProfile(false).SetValue(string.Format("Levels{0:00}", dump.Number), json.serialized);
        ProfilesManager.Instance.SaveCurrentProfile();

        // Marks LoadedDumps as out of date until LoadDumps reloads it.
        DumpsIsActual = false;
    }

    /// <summary>
    /// Загружаем дампы.
    /// </summary>
    public void LoadDumps() {
        // Rebuilds every dump from storage and marks the set current. SaveDump clears that mark
        // again.
        LoadedDumps = GetDumpsLevel();
        DumpsIsActual = true;
    }

    /// <summary>
    /// По нумеру уровня дамп получим.
    /// </summary>
    /// <param name="number">номер</param>
    /// <returns></returns>
    public DumpLevel GetDumpLevel(int number) {
        // Always returns a new DumpLevel, never null, even when no record is stored. A repeated
        // task key in the stored record makes Dictionary.Add throw.
        DumpLevel dump = new DumpLevel();
        JSON json = new JSON();
        json.serialized = ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Levels{0:00}", number));
        dump.Number = number;
        
        dump.Scores = json.ToInt("scores");
        dump.ProgressTasks = new Dictionary<string, bool>();
        JSON[] arrJsonTasks = json.ToArray<JSON>("tasks");

        for ( int i = 0, n = arrJsonTasks.Length; i < n; i++ ) {
            dump.ProgressTasks.Add(
                    arrJsonTasks[i].ToString("key"),
                    arrJsonTasks[i].ToBoolean("value")
                );
        }

        return dump;
    }

    /// <summary>
    /// Состояние отключения подсказок.
    /// </summary>
    public bool GetTutorialTurnState() {
        // Returns the in-memory flag without reading storage again.
        return DisableTips;
    }

    /// <summary>
    /// Сохраняем состояние отключения подсказок.
    /// </summary>
    /// <param name="value"></param>
    public void SaveTutorialTurnState(bool value) {
        // The flag persists only if a "ToggleDisableTips" entry already exists in the stored
        // options. OnDisableTipsChanged is not raised here.
        DisableTips = value;
        SaveSettings();
    }

    /// <summary>
    /// Дампы всех уровней разом, чтобы не получать их по отдельности.
    /// </summary>
    /// <returns></returns>
    public DumpLevel[] GetDumpsLevel() {
        // One dump per level counted by LevelsData. Index i holds level i+1, so dumps[0] is level
        // 1.
        DumpLevel[] dumps = null;
        int count = LevelsData.I.CountLevels;
        dumps = new DumpLevel[count];
        for ( int i = 0; i < count; i++ ) {
            dumps[i] = GetDumpLevel(i + 1);
        }

        return dumps;
    }

    #endregion
}
