/*
 * Tests small UI widgets: tab switching in SubMenuShop and SubMenuFriends with views that count
 * Load calls, RoomButton's group, label, event and sound, RuleListLogo's selection fade, lock tint
 * and click event, and a notification badge, SwitchToggle and GameModeGuildButton.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : GameTest
{
    /// <summary>
    /// Counts Load calls so a test can see how often a menu loads each tab.
    /// </summary>
    public class TabView : View
    {
        public int loads;
        public override void Load() { loads++; }
    }

    private static List<View> Tabs(Transform parent, params string[] names)
    {
        // Tabs are made inactive and named, so Shown can report which ones the menu activates.
        return names.Select(n => (View)Make<TabView>(n, parent, null, false)).ToList();
    }

    private static string[] Shown(SubMenuView menu)
    {
        // Names of the active sub-views, in list order.
        return menu.subViews.Where(v => v.gameObject.activeSelf).Select(v => v.name).ToArray();
    }

    [Fact]
    public void ShopTabsLoadTheirViewsAndShowOneAtATime()
    {
        MainScene main = Make<MainScene>();
        SubMenuShop shop = Make<SubMenuShop>("Shop", null, s =>
        {
            s.subViews = Tabs(s.transform, "PacksView", "ClintzView", "CreditsView", "TokenzView");
            foreach (Toggle t in new[] { s.packsBtnToggle, s.clintzBtnToggle, s.creditsBtnToggle, s.tokenzBtnToggle })
            {
                t.group = s.toggleGroup;
            }
        });
        Frames.Step(0.02f);
        // After one frame every tab was loaded exactly once, only the first is shown, its toggle
        // is on and the main scene navigates with this menu.
        Assert.All(shop.subViews, v => Assert.Equal(1, ((TabView)v).loads));
        Assert.Equal(new[] { "PacksView" }, Shown(shop));
        Assert.True(shop.packsBtnToggle.isOn);
        Assert.Same(shop, main.currentNavigator);
        // A deselect call leaves the shown tab unchanged; only true switches.
        shop.OnClintz(false);
        Assert.Equal(new[] { "PacksView" }, Shown(shop));
        shop.OnClintz(true);
        Assert.Equal(new[] { "ClintzView" }, Shown(shop));
    }

    [Fact]
    public void FriendsTabsOpenOnMessages()
    {
        SubMenuFriends menu = Make<SubMenuFriends>("Friends", null, s => s.subViews = Tabs(s.transform, "News", "MessagesView"));
        // The friends menu shows its second tab at once, without a frame step.
        Assert.Equal(new[] { "MessagesView" }, Shown(menu));
        menu.OnNews(true);
        Assert.Equal(new[] { "News" }, Shown(menu));
    }

    [Fact]
    public void RoomButtonJoinsTheGroupAndAnnouncesTheChoice()
    {
        Make<SoundManager>();
        ToggleGroup group = Make<ToggleGroup>();
        RoomButton button = Make<RoomButton>("Room", group.transform);
        TextMeshProUGUI label = Make<TextMeshProUGUI>("Label", button.transform);
        int chosen = 0;
        button.OnChooseEvent += () => chosen++;
        button.SetToggleGroup();
        button.SetTextBtn("Arena");
        Assert.Same(group, button.GetComponent<ToggleButton>().group);
        Assert.Equal("Arena", label.text);
        // A false value fires no event and plays no sound; true fires once and plays EnterRoom.
        button.OnValueChanged(false);
        Assert.Equal(0, chosen);
        Assert.Null(SoundManager.Instance.lastFx);
        button.OnValueChanged(true);
        Assert.Equal(1, chosen);
        Assert.Equal("EnterRoom", SoundManager.Instance.lastFx);
    }

    [Fact]
    public void RuleLogoFadesLocksAndClicks()
    {
        RuleListLogo logo = Make<RuleListLogo>();
        logo.selectedEffectImg.alpha = 0;
        logo.ruleLogo.color = new Color(1, 1, 1, 0.8f);
        logo.Selected = true;
        Run(0.1f);
        // The alpha rises from 0 over time, is partway at 0.1 s and full by 0.3 s; deselecting
        // fades it back to 0.
        Assert.InRange(logo.selectedEffectImg.alpha, 0.1f, 0.9f);
        Run(0.2f);
        Assert.Equal(1, logo.selectedEffectImg.alpha);
        logo.Selected = false;
        Run(0.3f);
        Assert.Equal(0, logo.selectedEffectImg.alpha);

        logo.SetAccessible(false);
        // Locking halves the colour channels but keeps alpha and shows the padlock; unlocking
        // restores them.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.8f), logo.ruleLogo.color);
        Assert.True(logo.padlock.enabled);
        logo.SetAccessible(true);
        Assert.Equal(new Color(1, 1, 1, 0.8f), logo.ruleLogo.color);
        Assert.False(logo.padlock.enabled);

        RuleListLogo clicked = null;
        logo.OnClick += l => clicked = l;
        // OnAction raises OnClick with the logo itself as argument.
        logo.OnAction();
        Assert.Same(logo, clicked);
    }

    [Fact]
    public void BadgeSwitchAndGuildModeButton()
    {
        // The badge starts inactive; ShowNotification activates it and writes the count.
        TabView view = Make<TabView>("View", null, v => v.notificationIcon = Make<NotificationIcon>("Badge", v.transform, null, false));
        view.ShowNotification(3);
        Assert.True(view.notificationIcon.gameObject.activeSelf);
        Assert.Equal("3", view.notificationIcon.countTxt.text);
        view.HideNotification();
        Assert.False(view.notificationIcon.gameObject.activeSelf);

        Toggle toggle = Make<Toggle>("Switch");
        SwitchToggle sw = toggle.gameObject.AddComponent<SwitchToggle>();
        sw.SetOn();
        Assert.True(toggle.isOn);
        sw.SetOff();
        Assert.False(toggle.isOn);

        GameModeGuildButton mode = Make<GameModeGuildButton>();
        // SetButton takes the mode id first and the label second.
        mode.SetButton("elo", "ELO");
        Assert.Equal("ELO", mode.gameModeText.text);
        Assert.Equal("elo", mode.GetGameModeId());
    }
}
