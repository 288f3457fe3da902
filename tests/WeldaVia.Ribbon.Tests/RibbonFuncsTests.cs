/*
 * Checks RibbonFuncs against the ribbon control it hands out. The constructor clears every tab,
 * and each test then adds its own tabs and asserts how lookup by name or title, numeric handles,
 * visibility, enabled and active state, and the invisible lock behave. Handles come from GetRibbon
 * and stay tied to one tab object until it leaves the ribbon. The lock hides again, at its end,
 * every tab that was hidden at its start.
 */
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;

using System;
using System.IO;
using System.Linq;
using Xunit;

namespace WeldaVia.Ribbon.Tests
{
  // RibbonFuncs keeps static state, so all tests stay in this one class and run one at a time.
  // Each test starts with an empty ribbon and uses tab names of its own.
  public class RibbonFuncsTests
  {
    /// <summary>
    /// The same control that RibbonFuncs.GetRibbonControl returns, so tabs added here are the ones
    /// RibbonFuncs sees.
    /// </summary>
    private readonly RibbonControl _ribbon;

    public RibbonFuncsTests()
    {
      _ribbon = RibbonFuncs.GetRibbonControl();
      // ToList copies the tabs first, because removing from the live collection while enumerating
      // it would break the enumerator.
      foreach (var tab in _ribbon.Tabs.ToList())
        _ribbon.Tabs.Remove(tab);
    }

    /// <summary>
    /// The name may be null or empty so tests can cover tabs without a usable name.
    /// </summary>
    private RibbonTab AddTab(string? sName, string sTitle, bool bVisible = true)
    {
      var tab = new RibbonTab { Name = sName, Title = sTitle, IsVisible = bVisible };
      _ribbon.Tabs.Add(tab);
      return tab;
    }

    /// <summary>
    /// Fails the test when nothing matches, so callers always get a handle that resolved.
    /// </summary>
    private ulong Handle(string sName)
    {
      Assert.True(RibbonFuncs.GetRibbon(sName, out ulong iNum));
      return iNum;
    }

    [Fact]
    public void ShowMessWritesNewLineThenLogLine()
    {
      var oldOut = Console.Out;
      var writer = new StringWriter();
      Console.SetOut(writer);
      try
      {
        RibbonFuncs.ShowMess("hello");
      }
      finally
      {
        Console.SetOut(oldOut);
      }
      // The newline is written before the prefix and nothing follows the message.
      Assert.Equal("\nNETlib Log: hello", writer.ToString());
    }

    [Fact]
    public void GetRibbonControlCreatesPaletteSetOnceAndKeepsIt()
    {
      Assert.NotNull(RibbonServices.RibbonPaletteSet);
      Assert.Same(RibbonServices.RibbonPaletteSet!.RibbonControl, _ribbon);
      Assert.Same(_ribbon, RibbonFuncs.GetRibbonControl());
    }

    [Fact]
    public void GetRibbonTabTitlesListsTitlesInOrder()
    {
      Assert.Empty(RibbonFuncs.GetRibbonTabTitles()!);
      AddTab("TitlesB", "Second");
      AddTab(null, "First", false);
      // Titles come back in tab order, including hidden tabs and tabs with a null name.
      Assert.Equal(new[] { "Second", "First" }, RibbonFuncs.GetRibbonTabTitles());
    }

    [Fact]
    public void GetRibbonTabMatchesNameOrTitleFirstTabWins()
    {
      var first = AddTab("LookName", "LookTitle");
      var second = AddTab("LookOther", "LookName", false);
      // Both tabs match "LookName", the first by Name and the second by Title, and the earlier tab
      // wins.
      Assert.Same(first, RibbonFuncs.GetRibbonTab("LookName"));
      Assert.Same(first, RibbonFuncs.GetRibbonTab("LookTitle"));
      Assert.Same(second, RibbonFuncs.GetRibbonTab("LookOther"));
      Assert.Null(RibbonFuncs.GetRibbonTab("LookMissing"));
      Assert.True(RibbonFuncs.IsRibbonVisible("LookTitle"));
      Assert.False(RibbonFuncs.IsRibbonVisible("LookOther"));
      Assert.False(RibbonFuncs.IsRibbonVisible("LookMissing"));
    }

    [Fact]
    public void GetRibbonHandsOutOneHandlePerNameAndDropsItWithTheTab()
    {
      var tabA = AddTab("HandleA", "Handle A");
      AddTab("HandleB", "Handle B");
      ulong n = Handle("HandleA");
      // For example, if HandleA gets 5, then HandleB gets 6 and asking for HandleA again returns
      // 5.
      Assert.True(n >= 1);
      Assert.Equal(n + 1, Handle("HandleB"));
      Assert.Equal(n, Handle("HandleA"));

      _ribbon.Tabs.Remove(tabA);
      // Once the tab leaves the ribbon, its name resolves to nothing and the out value is reset to
      // 0.
      Assert.False(RibbonFuncs.GetRibbon("HandleA", out ulong iNum));
      Assert.Equal(0UL, iNum);
      _ribbon.Tabs.Add(tabA);
      // Re-adding the same tab object does not revive the old handle: n reads false, and a fresh
      // lookup hands out a number above n + 1.
      Assert.False(RibbonFuncs.IsRibbonVisible(n));
      Assert.True(Handle("HandleA") > n + 1);
    }

    [Fact]
    public void SetRibbonVisibleHidesAndShowsByHandle()
    {
      var tab = AddTab("VisTab", "Visible Tab");
      ulong n = Handle("VisTab");
      RibbonFuncs.SetRibbonVisible(n, false);
      Assert.False(tab.IsVisible);
      Assert.False(RibbonFuncs.IsRibbonVisible(n));
      RibbonFuncs.SetRibbonVisible(n, true);
      Assert.True(RibbonFuncs.IsRibbonVisible(n));
    }

    [Fact]
    public void SetRibbonEnabledDisablesAndEnablesByHandle()
    {
      var tab = AddTab("EnTab", "Enabled Tab");
      ulong n = Handle("EnTab");
      RibbonFuncs.SetRibbonEnabled(n, false);
      Assert.False(tab.IsEnabled);
      // Disabling a tab leaves its visibility alone.
      Assert.True(tab.IsVisible);
      Assert.False(RibbonFuncs.IsRibbonEnabled(n));
      RibbonFuncs.SetRibbonEnabled(n, true);
      Assert.True(RibbonFuncs.IsRibbonEnabled(n));
    }

    [Fact]
    public void SetRibbonActiveActivatesByHandle()
    {
      var tab = AddTab("ActTab", "Active Tab");
      ulong n = Handle("ActTab");
      // A newly added tab is not active.
      Assert.False(RibbonFuncs.IsRibbonActive(n));
      RibbonFuncs.SetRibbonActive(n);
      Assert.True(tab.IsActive);
      Assert.True(RibbonFuncs.IsRibbonActive(n));
    }

    [Fact]
    public void EndRibbonLockInvisibleHidesAgainTabsHiddenAtBegin()
    {
      var shownSince = AddTab("LockShown", "Lock Shown", false);
      var noName = AddTab("", "Lock No Name", false);
      var hiddenSince = AddTab("LockHidden", "Lock Hidden");
      RibbonFuncs.BeginRibbonLockInvisible();
      shownSince.IsVisible = true;
      noName.IsVisible = true;
      hiddenSince.IsVisible = false;
      // All three tabs end hidden. Tabs shown during the lock, including the one with an empty
      // name, are hidden again, and a tab hidden during the lock stays hidden.
      RibbonFuncs.EndRibbonLockInvisible();
      Assert.False(shownSince.IsVisible);
      Assert.False(noName.IsVisible);
      Assert.False(hiddenSince.IsVisible);
    }

    [Fact]
    public void UnknownHandlesAreIgnoredAndReadFalse()
    {
      var tab = AddTab("UnknownTab", "Unknown Tab");
      // 0 and a number near the top of the range were never handed out, so the setters must do
      // nothing and the getters read false.
      foreach (ulong n in new[] { 0UL, ulong.MaxValue - 1 })
      {
        RibbonFuncs.SetRibbonVisible(n, false);
        RibbonFuncs.SetRibbonEnabled(n, false);
        RibbonFuncs.SetRibbonActive(n);
        Assert.False(RibbonFuncs.IsRibbonVisible(n));
        Assert.False(RibbonFuncs.IsRibbonEnabled(n));
        Assert.False(RibbonFuncs.IsRibbonActive(n));
      }
      // The real tab keeps its visible, enabled and inactive state, which shows that none of those
      // calls reached it.
      Assert.True(tab.IsVisible && tab.IsEnabled && !tab.IsActive);
    }
  }
}
