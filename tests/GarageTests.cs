/*
 * Tests the garage scene's parts one at a time: right-to-left text, camera zoom by wheel and by
 * pinch, views of a locked car, the network menu, session message serialization, the question
 * panel, the first-start help panel, plate editing, the shop button, suspension tuning and the
 * compression helpers. Most tests call Program.Load and fetch components by object name.
 * Program.Run feeds host commands such as frame, scroll, touch and click; input given this way
 * only takes effect with a later frame command. As in the account tests, Stop between loads keeps
 * PlayerPrefs.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UPersian.Components;
using Xunit;

public class GarageTests : SceneTest
{
    [Fact]
    public void RtlTextShowsPersianShapedInVisualOrder()
    {
        Program.Load();
        RtlText text = Get<RtlText>("QuestionText");
        // BaseText keeps the logical string as it was set; text holds the display form, with its
        // characters reversed for right-to-left display, the number's digits kept in reading order
        // and replaced, and the letters in joined forms.
        text.text = "سلام 12";
        Assert.Equal("سلام 12", text.BaseText);
        Assert.Equal(" \u0661\u0662\u0645\ufe8e\ufee0\ufeb3", text.text);
    }

    /// <summary>
    /// Gives the input, then runs one frame so that the camera script reads it, and returns the
    /// resulting field of view.
    /// </summary>
    static float FieldOfViewAfter(string input)
    {
        Program.Run(input);
        Program.Run("frame");
        return Get<Camera>("MainCamera").fieldOfView;
    }

    [Fact]
    public void WheelZoomsWhereTouchIsNotSupportedWithinBounds()
    {
        Program.Load();
        // From 60, a scroll of 2 gives 90, which is 15 degrees per unit by these values. A scroll
        // of 20 from 90 would pass 179.9 and is clamped there; a scroll of -20 from 179.9 would go
        // below 0.1 and is clamped to 0.1.
        Assert.Equal(90f, FieldOfViewAfter("scroll 2"), 3);
        Assert.Equal(179.9f, FieldOfViewAfter("scroll 20"), 3);
        Assert.Equal(0.1f, FieldOfViewAfter("scroll -20"), 3);
    }

    [Fact]
    public void PinchZoomsAndTheWheelIsIgnoredWhereTouchIsSupported()
    {
        Program.Load();
        // The fingers sit at x 100 and 200 after moving -25 and +25, so they were 50 apart before
        // and are 100 apart now. A spread of 50 takes 60 down to 55, and the scroll afterwards
        // leaves 55 unchanged.
        Assert.Equal(55f, FieldOfViewAfter("touch 100 100 -25 0 200 100 25 0"), 3);
        Assert.Equal(55f, FieldOfViewAfter("scroll 2"), 3);
    }

    [Fact]
    public void LockedCarDisablesTheButtonOrHidesTheObject()
    {
        Program.Load();
        CarShowroom showroom = Get<CarShowroom>("Showroom");
        // Car 1 is locked and car 0 is not. The same view type disables the button on one object
        // and deactivates the other object, LockIcon, which is inactive while the locked car is
        // shown.
        showroom.SelectedCar = 1;
        Get<CarStateView>("PlayButton").Refresh(showroom);
        Get<CarStateView>("LockIcon").Refresh(showroom);
        Assert.False(Get<Button>("PlayButton").interactable);
        Assert.False(Program.Find("LockIcon").activeSelf);
        showroom.SelectedCar = 0;
        Get<CarStateView>("PlayButton").Refresh(showroom);
        Get<CarStateView>("LockIcon").Refresh(showroom);
        Assert.True(Get<Button>("PlayButton").interactable);
        Assert.True(Program.Find("LockIcon").activeSelf);
    }

    [Fact]
    public void NetworkMenuButtonsStartAndStopTheLobby()
    {
        Program.Load();
        LobbyNetworkManager manager = Get<LobbyNetworkManager>("NetworkManager");
        // The clicks hit GUI.Button rectangles by their y value and are handled on the next frame:
        // y 10 and y 40 each start the lobby, and y 80 stops it.
        Program.Run("click 10 10");
        Program.Run("frame");
        Assert.True(manager.isNetworkActive);
        Assert.Same(Program.Find("Player"), manager.playerPrefab);
        Program.Run("click 10 80");
        Program.Run("frame");
        Assert.False(manager.isNetworkActive);
        Program.Run("click 10 40");
        Program.Run("frame");
        Assert.True(manager.isNetworkActive);
    }

    [Fact]
    public void SessionMessageReadsBackANegativeCode()
    {
        NetworkWriter writer = new NetworkWriter();
        // The round trip has to keep the minus sign of the code and the Persian text.
        new NetworkMessages.SessionMessage { MessageCode = -5, MessageText = "سلام" }.Serialize(writer);
        NetworkMessages.SessionMessage message = new NetworkMessages.SessionMessage();
        message.Deserialize(new NetworkReader(writer.ToArray()));
        Assert.Equal(-5, message.MessageCode);
        Assert.Equal("سلام", message.MessageText);
    }

    [Fact]
    public void QuestionPanelShowsTheQuestionAddsButtonsAndToggles()
    {
        Program.Load();
        QuestionPanel panel = Get<QuestionPanel>("QuestionPanel");
        panel.AddQuestion("سلام");
        Assert.Equal("سلام", Get<RtlText>("QuestionText").BaseText);
        Assert.Equal(TextAnchor.MiddleRight, Get<RtlText>("QuestionText").alignment);
        panel.AddButton("yes", "no", "ok");
        Transform buttons = Program.Find("QuestionButtons").transform;
        // Four children: the three buttons that were added sit at indexes 1 to 3, after a child
        // that was there before.
        Assert.Equal(4, buttons.childCount);
        Assert.Equal(new[] { "yes", "no", "ok" }, Enumerable.Range(1, 3).Select(i => buttons.GetChild(i).GetComponent<RtlText>().BaseText));
        // Each call to Active flips the panel's active state.
        panel.Active();
        Assert.False(panel.gameObject.activeSelf);
        panel.Active();
        Assert.True(panel.gameObject.activeSelf);
    }

    [Fact]
    public void HelpPanelShowsOnTheFirstStartOnlyAndNotInSingleCarMode()
    {
        Program.Load();
        // The panel shows on the first start; a second load with PlayerPrefs kept hides it, and
        // after DeleteAll, single-car mode hides it again when HelpGate's Start runs once more.
        Assert.True(Program.Find("HelpPanel").activeSelf);
        Stop();
        Program.Load();
        Assert.False(Program.Find("HelpPanel").activeSelf);
        PlayerPrefs.DeleteAll();
        Program.Find("HelpPanel").SetActive(true);
        Get<CarSelector>("CarSelector").IsSingleCarMode = true;
        Program.Find("HelpGate").SendMessage("Start");
        Assert.False(Program.Find("HelpPanel").activeSelf);
    }

    [Fact]
    public void EditedPlateIsBoughtForTwoCoinsAndKept()
    {
        Program.Load();
        CarShowroom showroom = Get<CarShowroom>("Showroom");
        PelakEditor editor = Get<PelakEditor>("PlateEditor");
        // The saved plate starts as "12" and "345".
        Assert.Equal("12", Get<InputField>("PlateInput1").text);
        editor.ChangeText1("77");
        editor.ChangeText2("999");
        // The first purchase takes 2 of the starting 30 coins, leaving 28; buying again without
        // changes costs nothing, and the new plate survives a reload.
        editor.Buy();
        Assert.Equal(28, showroom.Coins);
        editor.Buy();
        Assert.Equal(28, showroom.Coins);
        Stop();
        Program.Load();
        Assert.Equal(28, Get<CarShowroom>("Showroom").Coins);
        Assert.Equal("77", Get<PlateDisplay>("Plate0").PlateTexts[0].BaseText);
        Assert.Equal("999", Get<PlateDisplay>("Plate0").PlateTexts[2].BaseText);
    }

    [Fact]
    public void PlateEditsGoBackToTheSavedPlateWithTooFewCoinsOrOnRefresh()
    {
        Program.Load();
        PelakEditor editor = Get<PelakEditor>("PlateEditor");
        PlateDisplay plate = Get<PlateDisplay>("Plate0");
        Get<CarShowroom>("Showroom").Coins = 1;
        editor.ChangeText2("999");
        // With 1 coin the purchase of a 2-coin plate fails, the plate goes back to "345", and the
        // coin stays.
        editor.Buy();
        Assert.Equal("345", plate.PlateTexts[2].BaseText);
        Assert.Equal(1, Get<CarShowroom>("Showroom").Coins);
        Get<CarShowroom>("Showroom").Coins = 5;
        editor.ChangeText1("55");
        // Refresh drops the unbought "55" from both the input field and the plate.
        editor.Refresh();
        Assert.Equal("12", Get<InputField>("PlateInput1").text);
        Assert.Equal("12", plate.PlateTexts[0].BaseText);
    }

    [Fact]
    public void ShopButtonWaitsForThePriceAndLocksPurchasesForFiveSeconds()
    {
        Program.Load();
        ShopItemButton shop = Get<ShopItemButton>("ShopButton");
        // Until the price arrives the button is disabled and the placeholder is shown.
        Assert.False(Get<Button>("ShopButton").interactable);
        Assert.True(Program.Find("ShopPlaceholder").activeSelf);
        Program.Run("frame 2");
        Assert.True(Get<Button>("ShopButton").interactable);
        Assert.False(Program.Find("ShopPlaceholder").activeSelf);
        Assert.Equal("$0.99", Get<Text>("ShopPrice").text);
        // After the price arrives, three purchases with host frames between them print only two
        // PurchaseItem lines, so one falls inside the lock; each line ends in a 12-character
        // token.
        string output = Output(() =>
        {
            shop.BuyItem();
            Program.Run("frame 1 3");
            shop.BuyItem();
            Program.Run("frame 1 3");
            shop.BuyItem();
        });
        Assert.Equal(2, Regex.Matches(output, @"^PurchaseItem coins100 \S{12}$", RegexOptions.Multiline).Count);
    }

    [Fact]
    public void SuspensionSliderMovesTheWheelsAndAPurchaseSavesThem()
    {
        Program.Load();
        SuspensionController suspension = Get<SuspensionController>("Suspension");
        // Front(true) points the slider at the front wheels, so 0.5 moves only them, and the rear
        // wheels keep 0.2.
        suspension.Front(true);
        suspension.BackupValues();
        suspension.OnChangeSlider(0.5f);
        Assert.All(suspension.FrontWheels, wheel => Assert.Equal(0.5f, wheel.suspensionDistance));
        Assert.All(suspension.RearWheels, wheel => Assert.Equal(0.2f, wheel.suspensionDistance));
        // The purchase takes 20 of 30 coins. Key "0" holds two values joined with no separator, in
        // the format that float-to-string concatenation gives.
        suspension.BuySuspensions();
        Assert.Equal(10, Get<CarShowroom>("Showroom").Coins);
        Assert.Equal(0.5f + "" + 0.5f, PlayerPrefs.GetString("0"));
        Transform model = Program.Find("CarModel").transform;
        model.eulerAngles = new Vector3(0f, 90f, 0f);
        // ChangeRot sets the model's y angle to 0, and ResetRot gives back the 90 it had before.
        suspension.ChangeRot(model);
        Assert.Equal(0f, model.eulerAngles.y);
        suspension.ResetRot(model);
        Assert.Equal(90f, model.eulerAngles.y);
    }

    [Fact]
    public void SuspensionGoesBackToTheBackupWithTooFewCoins()
    {
        Program.Load();
        SuspensionController suspension = Get<SuspensionController>("Suspension");
        Get<CarShowroom>("Showroom").Coins = 19;
        suspension.Front(false);
        suspension.BackupValues();
        suspension.OnChangeSlider(0.4f);
        // 19 coins are one short of the price of 20, so the rear wheels go back to the backed-up
        // 0.2, the coins stay, and ResetSlider puts the slider back to 0.2.
        suspension.BuySuspensions();
        Assert.All(suspension.RearWheels, wheel => Assert.Equal(0.2f, wheel.suspensionDistance));
        Assert.Equal(19, Get<CarShowroom>("Showroom").Coins);
        suspension.ResetSlider(Get<Slider>("SuspensionSlider"));
        Assert.Equal(0.2f, Get<Slider>("SuspensionSlider").value);
    }

    [Fact]
    public void CompressRoundTripsStringsAndBytes()
    {
        // The string overloads go from string to string and the byte overloads from bytes to
        // bytes; 700 bytes of repeated text come out shorter and decompress to the same bytes.
        Assert.Equal("Qw==", UsernameWindow.Compress("A"));
        Assert.Equal("سلام", UsernameWindow.Decompress(UsernameWindow.Compress("سلام")));
        byte[] data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("garage ", 100)));
        byte[] compressed = UsernameWindow.Compress(data);
        Assert.True(compressed.Length < data.Length);
        Assert.Equal(data, UsernameWindow.Decompress(compressed));
    }
}
