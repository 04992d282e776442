using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ShellSettingsTests
{
    static GameSettings Settings => FirstInstance<GameSettings>.Object;

    static void Click(GameObject target) =>
        ExecuteEvents.Execute<IPointerClickHandler>(target, new PointerEventData(EventSystem.current), (h, e) => h.OnPointerClick((PointerEventData)e));

    [Fact]
    public void B1_SettingsAreReadFromPrefsAndAToggleWritesThemBack()
    {
        Shell.Start(beforeLoad: () =>
        {
            PlayerPrefs.SetInt("exhibitionMode", 1);
            PlayerPrefs.SetInt("progress", 1);
        });
        var exhibition = Settings.exhibitionMode;
        exhibition.AddComponent<GameSettingsReadOnApplicationFocusChange>();
        Assert.True(GameSettingsUtils.GetBool(exhibition));
        Assert.Equal(1, GameSettingsUtils.GetInt(Settings.progress));
        var panel = Shell.Add("Exhibition Panel", null);
        var toggle = Shell.Add<UIToggle_Settings>(null, typeof(Toggle), typeof(ButtonClickState), typeof(UIToggleClickedEvent), typeof(ObjectActiveStateFromSetting));
        toggle.targetObject = exhibition;
        var fromSetting = toggle.GetComponent<ObjectActiveStateFromSetting>();
        (fromSetting.targetObject, fromSetting.settingObject) = (panel, exhibition);
        FrameLoop.Frame();
        Assert.True(toggle.GetComponent<Toggle>().isOn);
        Assert.True(panel.activeSelf);

        Click(toggle.gameObject);
        FrameLoop.Frames(2);
        Assert.False(GameSettingsUtils.GetBool(exhibition));
        Assert.False(toggle.GetComponent<Toggle>().isOn);
        Assert.False(panel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("exhibitionMode"));

        PlayerPrefs.SetInt("exhibitionMode", 1);
        FrameLoop.ApplicationFocus(true);
        FrameLoop.Frame();
        Assert.True(GameSettingsUtils.GetBool(exhibition));
        Assert.True(panel.activeSelf);
    }
}
