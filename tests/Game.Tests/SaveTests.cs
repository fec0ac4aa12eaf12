/*
 * Checks that save data survives a round trip: each object is turned into text by its ToString,
 * written by DataStorageManager.SaveInfo under a file path and a key, and read back by
 * ParseInfo<T> under the same path and key. The last test checks that text that is not JSON, or a
 * slot these tests never write, comes back as an object with its default values rather than
 * failing.
 */
using System;
using NoteBook;
using Xunit;

public class SaveTests
{
    private readonly DataStorageManager storage = new DataStorageManager();

    [Fact]
    public void UserInfoSurvivesSaveAndLoad()
    {
        // The two screenshot bytes sit at both ends of the byte range, so a lossy byte encoding
        // would show in the comparison below.
        var user = new UserInfo { hasInfo = true, hasWhiteShoes = true, screenShotData = new byte[] { 1, 255 } };
        user.toolIdList.AddRange(new[] { 1200052, 1200091 });
        user.noteDict[1300001] = new NoteInfo { id = 1300001, title = "t", desc = "d", picture = "p", isCompleted = true };
        user.storyDict[1400001] = new StoryInfo { id = 1400001, title = "s", content = "c", startTaskId = 300118 };
        user.characterDict[1500001] = new RoleInfo { id = 1500001, character = "ZCY", content = "c", startTaskId = 300124 };
        user.midMsgDict[MidMsgKey.globe] = "{\"a\":1}";

        // The path and key passed to ParseInfo must match these exactly for the saved text to be
        // found.
        storage.SaveInfo("SaveAndRead/Position_1", "userInfo", user.ToString());
        UserInfo loaded = storage.ParseInfo<UserInfo>("SaveAndRead/Position_1", "userInfo");

        Assert.True(loaded.hasInfo && loaded.hasWhiteShoes);
        Assert.Equal(user.toolIdList, loaded.toolIdList);
        Assert.Equal(user.screenShotData, loaded.screenShotData);
        Assert.True(loaded.noteDict[1300001].isCompleted);
        Assert.Equal("c", loaded.storyDict[1400001].content);
        Assert.Equal("ZCY", loaded.characterDict[1500001].character);
        Assert.Equal("{\"a\":1}", loaded.midMsgDict[MidMsgKey.globe]);
        // Copy must give an object that serializes to the same text as the original.
        Assert.Equal(user.ToString(), loaded.Copy<UserInfo>().ToString());
    }

    [Fact]
    public void SettingInfoSurvivesSaveAndLoad()
    {
        var setting = new SettingInfo
        {
            musicVolume = 0.25f, effectVolume = 1, dubVolume = 0, resolution = "1280x720", fullScreen = false,
            vsyncState = false, graphicsLevel = 2, languageName = "tw", operationMode = (int)OperatingMode.Console, isFinishGame = true
        };

        // Settings go to their own file and key, apart from the numbered save slots.
        storage.SaveInfo("Setting.es3", "settingInfo", setting.ToString());
        SettingInfo loaded = storage.ParseInfo<SettingInfo>("Setting.es3", "settingInfo");

        Assert.Equal(setting.ToString(), loaded.ToString());
        Assert.Equal(0.25f, loaded.musicVolume);
        Assert.Equal("tw", loaded.languageName);
    }

    [Fact]
    public void MissingOrBrokenSaveGivesDefaults()
    {
        // Position_2 is written with text that cannot be parsed, so the read below falls back to a
        // fresh UserInfo with hasInfo false.
        storage.SaveInfo("SaveAndRead/Position_2", "userInfo", "not json");

        Assert.False(storage.ParseInfo<UserInfo>("SaveAndRead/Position_2", "userInfo").hasInfo);
        // No test here writes Position_9, so this read shows a missing save giving the default
        // resolution.
        Assert.Equal("1920x1080", storage.ParseInfo<SettingInfo>("SaveAndRead/Position_9", "settingInfo").resolution);
    }
}
