/*
 * A store dialog: the player picks one reset currency from a scroll of all of them, then spends it
 * on tiered upgrades if it is permanent, or converts it if it is not. Init and Show set the shared
 * state (controller, handler, selected currency), and ResetCurrencyDefSelected swaps the lower
 * pane and re-lays everything out. Purchases change local values before the server replies and are
 * rolled back in OnPurchaseCompleted, with processingPurchases blocking overlapping requests. On
 * console the decorations and close button go away; the bumpers switch currency and the sticks
 * scroll the upgrade list, adding or removing the top box's gamepad elements as the scroll crosses
 * topElementSpawnThreshold.
 */
using System;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.Dialogs.BlessingsStore.Convert;
using CrusadersGame.GameScreen;
using CrusadersGame.GameUtils;
using CrusadersGame.User;
using UnityEngine;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;
using Utils = UnityGameEngine.Utilities.Utils;

namespace CrusadersGame.Dialogs.BlessingsStore {
  public class BlessingsStoreDialog : Dialog {
    /// <summary>
    /// Static, so it is shared by every instance. Show sets it true; Hide clears it only when
    /// closing is allowed.
    /// </summary>
    public static bool IsOpen = false;
    
    /// <summary>
    /// The selected currency. Purchases, the refund message, resets and the rebuild after
    /// conversion all act on it.
    /// </summary>
    private ResetCurrencyDef currentCurrency;
    private UserResetUpgradeHandler upgradeHandler;

    private CrusadersGameController controller;

    /// <summary>
    /// True from the moment a purchase request is sent until OnPurchaseCompleted runs.
    /// </summary>
    private bool processingPurchases;

    /// <summary>
    /// Default size used by Show and by every refresh through SetAmountOfCurrency.
    /// </summary>
    private static int LayoutWidth = 870;
    private static int LayoutHeight = 650;
    /// <summary>
    /// Scroll fraction of the upgrade list; setTopBarElements acts when the scroll crosses it in
    /// either direction.
    /// </summary>
    private float topElementSpawnThreshold;

    #region Components
    private readonly Drawable titleBG = new Drawable("UI_TitleBox");
    private readonly Drawable title = new Drawable();
    private readonly Drawable topLeftChain = new Drawable("UI_BorderChain_TopLeft");
    private readonly Drawable topRightChain = new Drawable("UI_BorderChain_TopRight");

    private readonly Drawable divineFavorScrollBG = new Drawable("BGStandard");
    private readonly DrawableButton closeButton = new DrawableButton("UI_CloseButton", string.Empty);

    private readonly Drawable mainBG = new Drawable("BGStandard");
    private readonly Drawable connectorChainLeft = new Drawable("UI_BorderChain_TopRight");
    private readonly Drawable connectorChainRight = new Drawable("UI_BorderChain_TopRight");

    private readonly Drawable topRightFlair = new Drawable("BorderFlair_2");
    private readonly Drawable topLeftFlair = new Drawable("BorderFlair_2");
    private readonly Drawable bottomRightFlair = new Drawable("BorderFlair_2");
    private readonly Drawable bottomLeftFlair = new Drawable("BorderFlair_2");
    
    private readonly DivineFavorScroll divineFavorScroll = new DivineFavorScroll();
    private readonly BlessingsDialogFavorBox topBox = new BlessingsDialogFavorBox();

    private readonly Drawable comingSoonText = new Drawable();

    private readonly BlessingStoreScrollWindow scrollWindow = new BlessingStoreScrollWindow();
    private readonly BlessingStoreConvertWindow convertWindow = new BlessingStoreConvertWindow();
    #endregion Components

    #region Constructor
    public BlessingsStoreDialog(Drawable parentClip) : base(parentClip) {
      topBox.ShowWarningsToggled = ToggleDontShowAgain;
      topBox.ResetButtonClicked = ResetButtonClicked;
      topRightFlair.ScaleX = -1;
      bottomRightFlair.ScaleX = -1;
      divineFavorScrollBG.NineRect = Drawable.DefaultNineRect;
      mainBG.NineRect = Drawable.DefaultNineRect;
      closeButton.OnClick += () => Hide();
      titleBG.NineRect = Drawable.DefaultNineRect;
      title.SetText("Blessings", "Tiamat26");
      comingSoonText.SetText("Coming Soon", "Tiamat36");
      connectorChainLeft.ScaleX = -1;

      ClickBackgroundToClose = true;

      // The add order fixes each child's index. ResetCurrencyDefSelected later inserts the content
      // panes at the index of bottomRightFlair or bottomLeftFlair, so those flairs must stay in
      // the child list.
      addChild(topRightChain);
      addChild(topLeftChain);
      addChild(connectorChainLeft);
      addChild(connectorChainRight);
      addChild(mainBG);
      addChild(bottomRightFlair);
      addChild(scrollWindow);
      addChild(divineFavorScrollBG);
      addChild(titleBG);
      addChild(title);
      addChild(topLeftFlair);
      addChild(topRightFlair);
      addChild(divineFavorScroll);
      addChild(topBox);
      addChild(bottomLeftFlair);
      addChild(closeButton);

      // The bottom flairs are hidden rather than removed, so they remain children and
      // getChildIndex still finds them as insertion anchors.
      if (GameSettings.IsConsole) {
        removeChild(topLeftChain);
        removeChild(topRightChain);
        removeChild(connectorChainLeft);
        removeChild(connectorChainRight);
        removeChild(topLeftFlair);
        removeChild(topRightFlair);
        bottomLeftFlair.Visible = false;
        bottomRightFlair.Visible = false;
        removeChild(closeButton);
        // On console the close button is removed, and this context menu takes its place in the
        // layout at the bottom of the dialog.
        SetBottomContextMenu(new[] { GetCMBData(GamepadButton.A, "$Select", "Tiamat22") });
        addChild(bottomContextMenu);
      }
    }

    /// <summary>
    /// False while a conversion is forced, until Convert re-enables the close button.
    /// </summary>
    public bool AllowClose => closeButton.Enabled;
    #endregion Constructor

    #region Initialization
    
    /// <summary>
    /// In forced mode, favorConverting becomes the selected currency instead of the objective's
    /// reset currency. The close button and the currency scroll are then disabled, so the player
    /// cannot leave or switch until Convert runs.
    /// </summary>
    public void Init(CrusadersGameController controller, bool forceConvertFavor = false, ResetCurrencyDef favorConverting = null) {
      this.controller = controller;
      currentCurrency = forceConvertFavor ? favorConverting : controller.UserData.ObjectiveHandler.ResetCurrency;
      upgradeHandler = controller.UserData.ResetUpgradeHandler;

      closeButton.Enabled = !forceConvertFavor;

      // The scroll gets every currency sorted by ID, the initial selection, and
      // ResetCurrencyDefSelected as its selection callback.
      divineFavorScroll.Init(
        CrusadersGameDataSet.Instance.ResetCurrencyDefines
          .OrderBy((d) => d.ID).ToList(),
        currentCurrency,
        ResetCurrencyDefSelected,
        !forceConvertFavor
      );

      // Called directly so the lower pane is built for the initial currency without waiting for a
      // scroll event.
      ResetCurrencyDefSelected(currentCurrency);
    }

    /// <summary>
    /// While the close button is disabled, every Hide call is ignored, whether from the button or
    /// from anywhere else.
    /// </summary>
    public override void Hide(bool instant = false) {
      if (closeButton.Enabled) {
        IsOpen = false;
        base.Hide(instant);
      }
    }
    #endregion Initialization

    #region Selection
    /// <summary>
    /// All three panes are detached first, so only the one chosen below is ever attached.
    /// </summary>
    public void ResetCurrencyDefSelected(ResetCurrencyDef def) {
      currentCurrency = def;
      convertWindow.RemoveFromParent();
      scrollWindow.RemoveFromParent();
      comingSoonText.RemoveFromParent();
      topBox.Init(def);

      // Permanent currencies show the upgrade tiers whose ResetCurrencyId matches. With no
      // matching tiers, the "Coming Soon" text appears in the same slot.
      if (def.IsPermanent) {
        var upgrades = upgradeHandler.ResetTierDefs.Where(tierDef => tierDef.ResetCurrencyId == def.ID).ToList();
        if (upgrades.Count > 0) {
          // Inserted at the flair's current index, so the pane comes just before that flair in the
          // child list.
          addChildAt(scrollWindow, getChildIndex(bottomRightFlair));
          scrollWindow.Init(upgrades, OnPurchase);
        }
        else
          addChildAt(comingSoonText, getChildIndex(bottomRightFlair));
      }
      else {
        // The past-conversion summary is shown only when a record exists, the balance is zero and
        // the conversion wait is over. Otherwise the pitch text is shown.
        var mostRecentConvertData = def.GetMostRecentConvertData();
        var convertedDataIsValid = mostRecentConvertData != null && def.CurrentAmount == 0 &&
          def.GetTimeUntilCanConvert() == 0;

        string convertText;

        if (convertedDataIsValid) {
          // Tripled braces print a literal brace around each value, giving text like "{12.5K
          // Favor}". The string then goes to SetConvertString with the Rare colour.
          convertText = string.Format(
            "On {{{0}}} you converted {{{1} {2}}} into {{{3} {4}}}",
            mostRecentConvertData.Time.GetDateTimeFromEpochTime().DateTimeToFormattedString(),
            mostRecentConvertData.Converted.FormatBigNumber(true),
            def.Name,
            mostRecentConvertData.Earned.FormatBigNumber(),
            UserData.Instance.ResetCurrencyHandler.GetResetCurrencyByID(mostRecentConvertData.ResetCurrencyID).Name);
        }
        else {
          // The multiplier is printed as a percentage with two decimals; for example, 0.125
          // becomes "12.50% boost".
          convertText =
            $"Convert your {def.Name} to a permanent campaign favor. Based on the {{{def.CurrentAmount.FormatBigNumber()} {def.Name}}} you have accrued you will receive a {{{def.GetConversionMultiplier() * 100:0.00}% boost}} to your favor with the deity of your choice.";
        }

        topBox.SetConvertString(convertText, UIConstants.RarityColors.Rare);
        // The convert pane is anchored at bottomLeftFlair, not bottomRightFlair as the upgrade
        // scroll is.
        addChildAt(convertWindow, getChildIndex(bottomLeftFlair));
        convertWindow.Init(def, ConvertClicked);
      }

      // Runs on both branches, so the top box count is refreshed and the newly attached pane is
      // positioned.
      SetAmountOfCurrency();
    }

    /// <summary>
    /// Refreshes the top box's currency display, then runs a full Layout at the default size.
    /// </summary>
    void SetAmountOfCurrency() {
      topBox.UpdateCurrentCurrency();
      Layout(LayoutWidth, LayoutHeight);
    }
    #endregion Selection

    #region Upgrades
    /// <summary>
    /// The warning level depends on the cost as a share of the balance. With a balance of 1000:
    /// cost 150 (over 10%) gets the percentage warning "15.00%", cost 50 (over 1%) gets the plain
    /// warning, and cost 5 buys at once. Both warnings are skipped when DontShowUpgradeWarning is
    /// set.
    /// </summary>
    public void OnPurchase(ResetUpgradeDef upgradeDef) {
      var cost = upgradeDef.Cost.GetCurrentCost(upgradeDef.Progress);

      // The 10% check comes first, so the plain warning only covers costs between 1% and 10%.
      if (cost > currentCurrency.CurrentAmount * 0.1f && !GameSettings.DontShowUpgradeWarning) {
        var costPercentage = string.Format("{0:0.00}", cost / currentCurrency.CurrentAmount * 100);
        GameDialogs.Instance.ShowResetUpgradeWarningMessage(
          $"Are you REALLY sure you want to spend {costPercentage}% of your {currentCurrency.Name}? (Be careful to balance how you spend favour on blessings. Blessings provides powerful bonuses, unspent favour greatly increases your gold find. Spending too much favour can greatly reduce your rate of progress.)",
          okay => { if (okay) PerformPurchase(upgradeDef); },
          ToggleDontShowAgain);
        return;
      }
      if (cost > currentCurrency.CurrentAmount * 0.01f && !GameSettings.DontShowUpgradeWarning) {
        GameDialogs.Instance.ShowResetUpgradeWarningMessage(
          $"Are you sure you want to spend {cost.FormatBigNumber(true)} {currentCurrency.Name}? (Be careful to balance how you spend favour on blessings. Blessings provides powerful bonuses, unspent favour greatly increases your gold find. Spending too much favour can greatly reduce your rate of progress.)",
          okay => { if (okay) PerformPurchase(upgradeDef); },
          ToggleDontShowAgain);
        return;
      }

      PerformPurchase(upgradeDef);
    }

    /// <summary>
    /// Optimistic purchase: currency, spend total and progress change before the server call so the
    /// UI updates at once; OnPurchaseCompleted undoes all three if the call fails.
    /// </summary>
    void PerformPurchase(ResetUpgradeDef upgradeDef) {
      // A retry goes straight back to PerformPurchase, so the warning checks in OnPurchase are not
      // repeated.
      if (processingPurchases) {
        GameDialogs.Instance.ShowPrettyMessageBox("Performing another purchase. Please try again.", "Try again", "Close", ok => { if (ok) PerformPurchase(upgradeDef); });
        return;
      }

      // Cost is computed before Progress is incremented. OnPurchaseCompleted decrements first and
      // then recomputes, so it refunds exactly this amount.
      var cost = upgradeDef.Cost.GetCurrentCost(upgradeDef.Progress);
      currentCurrency.CurrentAmount -= cost;
      currentCurrency.AmountSpent += cost;

      SetAmountOfCurrency();

      upgradeDef.Progress += 1;
      // The list is refreshed after Progress changes, so the tier shows its new level and next
      // cost.
      scrollWindow.UpdateItems();

      // Set only after the local changes. The handler's callback clears it in OnPurchaseCompleted.
      processingPurchases = true;
      upgradeHandler.PurchaseResetUpgrade(upgradeDef, OnPurchaseCompleted);
    }

    void OnPurchaseCompleted(ResetUpgradeDef upgradeDef, bool success) {
      // Cleared before the branches, so a later purchase is allowed whatever the result.
      processingPurchases = false;
      // On failure Progress, CurrentAmount and AmountSpent are rolled back, and
      // SetAmountOfCurrency redraws the counter from them.
      if (!success) {
        upgradeDef.Progress -= 1;
        var cost = upgradeDef.Cost.GetCurrentCost(upgradeDef.Progress);
        currentCurrency.CurrentAmount += cost;
        currentCurrency.AmountSpent -= cost;
        scrollWindow.UpdateItems();
        SetAmountOfCurrency();

        DialogManager.Instance.ShowMessageBox("Could not process purchases", "ok", "close");
      }
      else {
        // On success the local values are already correct; only the item display is refreshed.
        scrollWindow.UpdateItems();
      }
    }

    /// <summary>
    /// A toggled value of true means "don't show again". The top box's warning flag is the inverse,
    /// and the setting is saved locally. This is shared by the top box checkbox and the warning
    /// dialogs.
    /// </summary>
    void ToggleDontShowAgain(bool toggled) {
      topBox.SetWarningsEnabled(!toggled);
      GameSettings.DontShowUpgradeWarning = toggled;
      GameSettings.Instance.SaveLocalSettings();
    }
    #endregion Upgrades

    #region Converting
    /// <summary>
    /// The confirmation shows the converted amount from GetConversionAmount for the target
    /// currency's ID. Convert runs only on "Yes".
    /// </summary>
    void ConvertClicked(ResetCurrencyDef eventCurrency, ResetCurrencyDef permanentCurrency) {
      GameDialogs.Instance.ShowPrettyMessageBox(
        $"Are you sure you would like to convert all of your {eventCurrency.Name} to {eventCurrency.GetConversionAmount(permanentCurrency.ID).FormatBigNumber(true)} {permanentCurrency.Name}?",
        "Yes", "No",
        ok => { if (ok) Convert(eventCurrency, permanentCurrency); });
    }

    /// <summary>
    /// The conversion call takes no callback here, so effects are reapplied and the pane rebuilt
    /// right after it returns. Re-enabling the scroll and close button ends forced mode.
    /// </summary>
    void Convert(ResetCurrencyDef eventCurrency, ResetCurrencyDef permanentCurrency) {
      UserData.Instance.ResetCurrencyHandler.ConvertResetCurrency(eventCurrency.ID, permanentCurrency.ID);
      controller.UserData.ObjectiveHandler.ReapplyEffects(controller);
      divineFavorScroll.SetEnabled(true);
      closeButton.Enabled = true;
      
      // currentCurrency is still the converted currency, so the rebuild usually shows the
      // conversion summary now that its balance is zero.
      ResetCurrencyDefSelected(currentCurrency);
      // Gamepad selection is refreshed because the pane's elements were rebuilt.
      GamepadManager.Instance.RefreshOwner(GamepadManager.SelectionType.Default);
    }
    #endregion Converting

    #region Reset Button
    void ResetButtonClicked() {
      // The refund amount in the message comes from GetAmountFromReset on the selected currency.
      var message =
        $"Are you sure you would like to reset all of your Blessings? You will be refunded {currentCurrency.GetAmountFromReset().FormatBigNumber()} {currentCurrency.Name}.";
      GameDialogs.Instance.ShowPrettyMessageBox(message, "Yep", "Nope", ok => { if (ok) Reset(); });
    }

    void Reset() {
      // Server reset for the selected currency's upgrades; the result arrives in
      // ResetCallResponse.
      UserData.Instance.ResetUpgradeHandler.ResetResetUpgrades(currentCurrency.ID, ResetCallResponse);
    }

    /// <summary>
    /// On success, effects are reapplied and the pane rebuilt so upgrade levels show as reset. On
    /// failure only a warning is logged and the display is left unchanged.
    /// </summary>
    void ResetCallResponse(bool okay, int currencyID) {
      if (okay) {
        controller.UserData.ObjectiveHandler.ReapplyEffects(controller);
        ResetCurrencyDefSelected(currentCurrency);
      }
      else
        Debug.LogWarning("Stuff went wrong while resetting reset upgrades.");
    }
    #endregion Reset Button

    #region Show
    public void Show(CrusadersGameController controller, bool forceConvertFavor = false, ResetCurrencyDef favorConverting = null) {
      // Forced conversion also turns off closing by clicking the background, on top of the
      // disabled close button set in Init.
      if (forceConvertFavor)
        ClickBackgroundToClose = false;

      // Init must run before Layout, because Layout sizes the pane that Init's selection attached.
      Init(controller, forceConvertFavor, favorConverting);
      Layout(LayoutWidth, LayoutHeight);
      IsOpen = true;
      ShowDialog();
    }
    #endregion Show

    #region Layout
    /// <summary>
    /// Children are positioned top to bottom. The title box straddles the top edge, the currency
    /// strip sits below it, and the main background fills the rest of the height. The content panes
    /// sit inside the main background, inset 17 on each side.
    /// </summary>
    public void Layout(int width, int height) {
      DialogWidth = width;
      DialogHeight = height;

      // Leaves room for two close-button widths plus 8 px of padding. At the default width of 870
      // the scroll gets 862 minus twice the button width.
      divineFavorScroll.Layout(width - ((int) closeButton.Width) * 2 - 8);
      divineFavorScrollBG.Y = 0;
      divineFavorScrollBG.Width = width;

      titleBG.Width = 400;
      LayoutUtils.CenterHorizontallyOn(titleBG, divineFavorScrollBG);
      // Raised by half its own height so the title box sits across the top edge of the strip.
      titleBG.Y = -titleBG.Height / 2;

      // Each chain overlaps the title box by 8 px on its side.
      topLeftChain.X = titleBG.X + 8 - topLeftChain.Width;
      topLeftChain.Y = titleBG.Y + 5;
      topRightChain.X = LayoutUtils.GetXMax(titleBG) - 8;
      topRightChain.Y = topLeftChain.Y;

      LayoutUtils.CenterVerticallyOn(title, titleBG);
      LayoutUtils.CenterHorizontallyOn(title, titleBG);

      // The strip is 80 px tall plus the half of the title box that hangs into it.
      divineFavorScrollBG.Height = 80 + titleBG.Height / 2;
      closeButton.X = width - closeButton.Width - 3;
      closeButton.Y = divineFavorScrollBG.Y + 3;

      divineFavorScroll.X = divineFavorScrollBG.X + (width - divineFavorScroll.Width) / 2;
      divineFavorScroll.Y = LayoutUtils.GetYMax(titleBG) + 5;

      mainBG.Y = divineFavorScrollBG.Y + divineFavorScrollBG.Height + 10;
      mainBG.Height = height - mainBG.Y;
      mainBG.Width = width;

      // Connector chains sit at one eighth and seven eighths of the strip width; at 870 that is
      // about 109 and 761.
      connectorChainLeft.X = divineFavorScrollBG.Width / 8;
      connectorChainLeft.Y = divineFavorScrollBG.Y + divineFavorScrollBG.Height - 5;

      connectorChainRight.X = 7 * divineFavorScrollBG.Width / 8;
      connectorChainRight.Y = connectorChainLeft.Y;

      // Flairs stick out 9 px past the strip's sides. The bottom pair reuses those X positions, 31
      // px above the main background's bottom.
      topLeftFlair.X = divineFavorScrollBG.X - 9;
      topLeftFlair.Y = divineFavorScrollBG.Y + divineFavorScrollBG.Height - 30;

      topRightFlair.X = divineFavorScrollBG.X + divineFavorScrollBG.Width + 9;
      topRightFlair.Y = topLeftFlair.Y;

      bottomLeftFlair.X = topLeftFlair.X;
      bottomLeftFlair.Y = mainBG.Y + mainBG.Height - 31;

      bottomRightFlair.X = topRightFlair.X;
      bottomRightFlair.Y = bottomLeftFlair.Y;

      // At width 870 the top box is 836 px wide and 83 px tall.
      int topBoxWidth = (int) mainBG.Width - 34;
      int topBoxHeight = 83;
      topBox.X = mainBG.X + 17;
      topBox.Y = mainBG.Y + 17;
      topBox.Layout(topBoxWidth, topBoxHeight);

      var blessingsScrollWidth = topBoxWidth;
      // All three content panes share this rectangle, 10 px below the top box and ending 28 px
      // above the bottom, since only one is attached at a time.
      var blessingsScrollHeight = (height - (int)(topBox.Y + topBoxHeight)) - 28;
      scrollWindow.X = topBox.X;
      scrollWindow.Y = (int)(topBox.Y + topBoxHeight + 10);
      scrollWindow.Layout(blessingsScrollWidth, blessingsScrollHeight);

      convertWindow.X = topBox.X;
      convertWindow.Y = (int)(topBox.Y + topBoxHeight + 10);
      convertWindow.Layout(blessingsScrollWidth, blessingsScrollHeight);

      comingSoonText.X = (width - comingSoonText.TextWidth) / 2;
      comingSoonText.Y = convertWindow.Y + (blessingsScrollHeight - comingSoonText.TextHeight) / 2;

      // Repositioned against the strip's right edge, overriding the earlier placement from width.
      closeButton.X = LayoutUtils.GetXMax(divineFavorScrollBG) - closeButton.Width - 3;
      closeButton.Y = divineFavorScrollBG.Y + 3;

      if (GameSettings.IsConsole) {
        // The console context menu spans the dialog width, 60 px tall, just below the main
        // background.
        bottomContextMenu.Layout(DialogWidth, 60);
        bottomContextMenu.X = mainBG.X;
        bottomContextMenu.Y = mainBG.Y + mainBG.Height;
      }
    }
    #endregion Layout


    /// <summary>
    /// Order is scroll pane, then top box, then convert pane.
    /// </summary>
    public override IGamepadElement[] GetAllGamepadElements()
    {
      var elements = Enumerable.Empty<IGamepadElement>();
      elements = elements.Concat(scrollWindow.GetAllGamepadElements());
      elements = elements.Concat(topBox.GetAllGamepadElements());
      elements = elements.Concat(convertWindow.GetAllGamepadElements());

      return elements.ToArray();
    }

    public override IGamepadElement GetDefaultGamepadElement()
    {
      // Returns the first convert-pane element when the scroll window has no default, or null when
      // neither has one.
      return scrollWindow.GetDefaultGamepadElement() ?? convertWindow.GetAllGamepadElements().FirstOrDefault();
    }

    public override bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode)
    {
      // On a button press, the left bumper moves the selected currency back one and the right
      // bumper forward one.
      if (mode == GamepadButtonMode.Down)
      {
        var previousSelectedFavor = divineFavorScroll.selectedFavor;
        
        switch (button)
        {
          case GamepadButton.LeftBump:
          case GamepadButton.RightBump:
            var dir = button == GamepadButton.LeftBump ? -1 : 1;
            divineFavorScroll.ShiftSelectedFavour(dir);
            break;
        }

        // Consumed only if the selected index actually changed; otherwise the press falls through
        // to the base handler.
        if (divineFavorScroll.selectedFavor - previousSelectedFavor != 0)
        {
          GamepadManager.Instance.RefreshOwner(GamepadManager.SelectionType.Default);
          return true;
        }
      }
      return base.OnGamepadOwnerButton(button, mode);
    }

    public override bool OnGamepadOwnerAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
    {
      var dir = vector.GetDirectionFromVector();
      
      
      // A left-stick press moves the selection first. The list scrolls only when the new selection
      // belongs to an upgrade item.
      if (mode == GamepadAxisMode.Down)
      {
        if (axis == GamepadAxis.LeftStick)
        {
          GamepadManager.Instance.Moved(vector);
          var elem = GamepadManager.Instance.SelectedElement as Drawable;
          
          if (!(elem.Parent is BlessingsUpgradeItem))
            return true;

          var parent = elem.Parent.Parent;
          var maskArea = scrollWindow.ScrollWindow.Mask;
          float initialPercentage = scrollWindow.ScrollWindow.GetScrollPercent();
          // Scrolls so the item lands a third of the spare mask height below the mask top.
          // Example: mask 400, item 100, so the offset is 100; an item 250 px below the mask top
          // gives a scroll of 150.
          int heightAmount = (parent.ScreenY - maskArea.ScreenY) - (int)(maskArea.Height - parent.Height) / 3;

          scrollWindow.ScrollWindow.ScrollPixelAmount(heightAmount);
          
          // The end fraction is estimated from the pixels scrolled divided by the scroll height.
          setTopBarElements(initialPercentage,  initialPercentage + heightAmount / scrollWindow.ScrollWindow.ScrollPane.GetScrollHeight());
          return true;
        }
      }
      
      //shift scroll menu by gamepad
      if (mode == GamepadAxisMode.Sustain)
      {
        if (dir == AxisDirection.Up || dir == AxisDirection.Down)
        {
          if (axis == GamepadAxis.RightStick)
          {
            var elem = GamepadManager.Instance.SelectedElement as Drawable;
          
            if (!(elem.Parent is BlessingsUpgradeItem))
              return true;
          
            // Held up gives positive distance and held down gives negative, scaled by how far the
            // stick is pushed.
            var dist = dir == AxisDirection.Up ? vector.magnitude : -vector.magnitude;
            var initialPercentage = scrollWindow.ScrollWindow.GetScrollPercent();
            scrollWindow.ScrollWindow.ScrollByGamepad(dist);
            var maskArea = scrollWindow.ScrollWindow.Mask;
            
            //check if the element is out of bounds, let's select another element
            if ((elem.ScreenY < maskArea.ScreenY) || (elem.ScreenY + elem.Height > maskArea.ScreenY + maskArea.Height))
            {
              Vector2 newVector = new Vector2(0, dir == AxisDirection.Down ? -1 : 1);
              GamepadManager.Instance.Moved(newVector);
            }
            
            setTopBarElements(initialPercentage,  scrollWindow.ScrollWindow.GetScrollPercent());
            return true;
          }
        }
      }

      return base.OnGamepadOwnerAxis(axis, mode, vector);
    }

    /// <summary>
    /// Acts only when a scroll crosses the threshold. Example with 0.1: from 0.05 to 0.2 removes
    /// the top box elements, from 0.2 to 0.08 re-adds them, and from 0.2 to 0.3 does nothing. This
    /// keeps add and remove paired.
    /// </summary>
    private void setTopBarElements(float startPercent, float endPercent)
    {
      //disable our top bar elements if we arent needed anymore
      if (startPercent <= topElementSpawnThreshold && endPercent > topElementSpawnThreshold)
      {
        foreach (var element in topBox.GetAllGamepadElements())
          GamepadManager.Instance.RemoveElement(element);
      }
      
      //enable back if they aren't on the spawn threshold
      if (startPercent > topElementSpawnThreshold && endPercent <= topElementSpawnThreshold)
      {
        foreach (var element in topBox.GetAllGamepadElements())
          GamepadManager.Instance.AddElement(element);
      }
    }

    protected override void ChangeFocusEvent(IGamepadElementOwner newOwner)
    {
      base.ChangeFocusEvent(newOwner);
      // The currency scroll's console buttons work only while this dialog owns gamepad focus.
      divineFavorScroll.EnableConsoleButtons(this == newOwner);
    }
  }
}
