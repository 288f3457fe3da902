/*
 * Wraps the AutoCAD ribbon so callers can find tabs by name or title, register them under numeric
 * ids, and read or change their visibility, enabled state and active state. GetRibbonControl
 * supplies the ribbon and creates the palette set if none exists; the tab methods reach it through
 * GetRibbonTab, which matches a tab's Name or Title. GetRibbon hands out ids kept in a static
 * dictionary, and the id-based methods look the name up there and search the tabs again on every
 * call. BeginRibbonLockInvisible records which tabs are hidden and EndRibbonLockInvisible hides
 * those tabs again, so the two are meant to be called in that order. Errors are caught and written
 * to the command line through ShowMess.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

#pragma warning disable CA1416

namespace WeldaVia.Ribbon
{
  public class RibbonFuncs
  {
    /// <summary>
    /// Next id to hand out; it starts at 1, so 0 is never issued and can mean "no id" in
    /// GetRibbon's out value. Ids removed from the dictionary are not reused.
    /// </summary>
    private static ulong iCurIndex = 1;
    /// <summary>
    /// Maps each issued id to the exact string the caller passed to GetRibbon, which can be either
    /// a tab's Name or its Title.
    /// </summary>
    private static readonly Dictionary<ulong, string> _ribbonNums = new Dictionary<ulong, string>();
    /// <summary>
    /// Names of the tabs that were hidden when BeginRibbonLockInvisible ran; it stays null until
    /// then, and EndRibbonLockInvisible reads it, so Begin has to run first.
    /// </summary>
    private static List<string>? aRibbons;

    ////
    //// AC Editor Console Ausgabe
    ////
    public static void ShowMess(string mess)
    {
      string LogLine = "NETlib Log: " + mess;
      // Writes to the editor of the currently active document; the separate newline makes each log
      // entry start on its own command-line row.
      var Ed = Application.DocumentManager.MdiActiveDocument.Editor;
      Ed.WriteMessage("\n");
      Ed.WriteMessage(LogLine);
    } //   public static void ShowMess(string Mess)


    ////
    //// RibbonLock
    ////
    public static RibbonControl GetRibbonControl()
    {
      try
      {
        var ribbonPaletteSet = RibbonServices.RibbonPaletteSet;
        if (ribbonPaletteSet == null)
        {
          // With no ribbon palette set yet, one is created so callers still get a control; null is
          // returned only if that creation also yields nothing.
          ribbonPaletteSet = RibbonServices.CreateRibbonPaletteSet();
          if (ribbonPaletteSet == null)
            return null;
        }
        return ribbonPaletteSet.RibbonControl;
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon: es konnte kein Ribbon gefunden werden.");
      }
      return null;
    }

    public static void BeginRibbonLockInvisible()
    {
      aRibbons = new List<string>();
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return;
      try
      {
        // Only hidden tabs are recorded, keyed by Name or by Title when Name is empty; tabs with
        // neither are skipped.
        foreach (var tab in ribbonControl.Tabs)
        {
          if (!tab.IsVisible)
          {
            var sName = tab.Name;
            if (String.IsNullOrEmpty(sName))
              sName = tab.Title;
            if (!String.IsNullOrEmpty(sName))
              aRibbons.Add(sName);
          }
        }
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon: Sichtbarkeit konnte nicht gesperrt werden.");
      }
    }

    public static void EndRibbonLockInvisible()   
    {
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return;
      try
      {
        // The key is built the same way as in BeginRibbonLockInvisible so the names match;
        // recorded tabs that became visible in between are hidden again, and all other tabs are
        // left untouched.
        foreach (var tab in ribbonControl.Tabs)
        {
          var sName = tab.Name;
          if (String.IsNullOrEmpty(sName))
            sName = tab.Title;
          if (!String.IsNullOrEmpty(sName))
            if (aRibbons.Contains(sName))
              if (tab.IsVisible)
                tab.IsVisible = false;
        }
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon: Sichtbarkeit konnte nicht entsperrt werden.");
      }
    }


    public static List<string>? GetRibbonTabTitles()
    {
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return null;
      List<string> lTitle = new List<string>();
      // Titles are collected in ribbon order with no filtering, so empty titles appear in the list
      // too.
      foreach (var tab in ribbonControl.Tabs)
        lTitle.Add(tab.Title);
      return lTitle;
    }

    public static RibbonTab? GetRibbonTab(string sName)
    {
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return null;
      try
      {
        foreach (var tab in ribbonControl.Tabs)
        {
          // The first tab whose Name or Title equals sName wins; the comparison is ordinal and
          // case-sensitive.
          if (tab.Name == sName || tab.Title == sName)
            return tab;
        }
        return null;
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon " + sName + ": konnte nicht gefunden werden.");
      }
      return null;
    }

    public static bool IsRibbonVisible(string sName)
    {
      bool retVal = false;
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return retVal;
      var ribbonTab = GetRibbonTab(sName);
      if (ribbonTab == null)
        return retVal;
      try
      {
        retVal = ribbonTab.IsVisible;
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon " + sName + ": Sichtbarkeit konnte nicht ermittelt werden.");
      }
      return retVal;
    }

    /// <summary>
    /// Returns the existing id for sName or issues a new one. With an empty map, "A" gets 1 and
    /// iCurIndex becomes 2; asking for "A" again returns 1; "B" then gets 2.
    /// </summary>
    public static bool GetRibbon(string sName, out ulong iNum)
    {
      bool retVal = false;
      iNum = 0;
      try
      {
        var ribbonTab = GetRibbonTab(sName);
        // If the tab can no longer be found, its registration is dropped so a later call issues a
        // fresh id; the result is false with iNum 0.
        if (ribbonTab == null)
        {
          // The dictionary is keyed by id, so finding a name means scanning every id from 0 up to
          // iCurIndex - 1.
          for (ulong i = 0; i < iCurIndex; i++)
          {
            if (_ribbonNums.TryGetValue(i, out string? sValue))
            {
              if (sName == sValue)
              {
                _ribbonNums.Remove(i);
                break;
              }
            }
          }
          return retVal;
        }
        // New ids stop at ulong.MaxValue so the increment below cannot wrap to 0 and collide with
        // earlier keys; names that are already registered are still found only if they come before
        // this check.
        if (iCurIndex == ulong.MaxValue)
          return retVal;
        for (ulong i = 0; i < iCurIndex; i++)
        {
          if (_ribbonNums.TryGetValue(i, out string? sValue))
          {
            if (sName == sValue)
            {
              iNum = i;
              retVal = true;
              return retVal;
            }
          }
        }
        _ribbonNums.Add(iCurIndex, sName);
        iNum = iCurIndex;
        iCurIndex++;
        retVal = true;
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon " + sName + ": Ribbon konnte nicht ermittelt werden.");
      }
      return retVal;
    }

    /// <summary>
    /// Unknown ids and tabs that are no longer present are ignored silently; the property is
    /// written only when it differs from the requested state.
    /// </summary>
    public static void SetRibbonVisible(ulong iId, bool bVisible)
    {
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return;
      if (_ribbonNums.TryGetValue(iId, out string? sValue) == false)
        return;
      var ribbonTab = GetRibbonTab(sValue);
      if (ribbonTab == null)
        return;
      try
      {
        if (ribbonTab.IsVisible != bVisible)
          ribbonTab.IsVisible = bVisible;
        return;
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon " + sValue + ": Sichtbarkeit konnte nicht gesetzt werden.");
      }
    }

    /// <summary>
    /// Returns false for an unknown id, a missing tab, or a caught error, so callers cannot tell
    /// these cases apart from a hidden tab.
    /// </summary>
    public static bool IsRibbonVisible(ulong iId)
    {
      bool retVal = false;
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return retVal;
      if (_ribbonNums.TryGetValue(iId, out string? sValue) == false)
        return retVal;
      try
      {
        var ribbonTab = GetRibbonTab(sValue);
        if (ribbonTab == null)
          return retVal;
        return ribbonTab.IsVisible;
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon " + sValue + ": Sichtbarkeit konnte nicht ermittelt werden.");
      }
      return retVal;
    }

    /// <summary>
    /// Follows the same lookup chain as SetRibbonVisible; the error text uses "aktiviert" or
    /// "deaktiviert" depending on the requested state.
    /// </summary>
    public static void SetRibbonEnabled(ulong iId, bool bEnabled)
    {
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return;
      if (_ribbonNums.TryGetValue(iId, out string? sValue) == false)
        return;
      var ribbonTab = GetRibbonTab(sValue);
      if (ribbonTab == null)
        return;
      try
      {
        if (ribbonTab.IsEnabled != bEnabled)
          ribbonTab.IsEnabled = bEnabled;
       }
      catch(Exception ex)
      {
        string sEnable = "aktiviert";
        if (bEnabled == false)
          sEnable = "deaktiviert";
        ShowMess("zenmezoTools Ribbon " + sValue + ": konnte nicht " + sEnable + " werden.");
      }
    }

    /// <summary>
    /// Returns false for an unknown id or a missing tab, the same as for a disabled one.
    /// </summary>
    public static bool IsRibbonEnabled(ulong iId)
    {
      bool retVal = false;
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return retVal;
      if (_ribbonNums.TryGetValue(iId, out string? sValue) == false)
        return retVal;
      try
      {
        var ribbonTab = GetRibbonTab(sValue);
        if (ribbonTab == null)
          return retVal;
        return ribbonTab.IsEnabled;
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon " + sValue + ": Verfügbarkeit konnte nicht ermittelt werden.");
      }
      return retVal;
    }

    /// <summary>
    /// Like the other queries, it reports false when the id or the tab cannot be resolved.
    /// </summary>
    public static bool IsRibbonActive(ulong iId)
    {
      bool retVal = false;
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return retVal;
      if (_ribbonNums.TryGetValue(iId, out string? sValue) == false)
        return retVal;
      var ribbonTab = GetRibbonTab(sValue);
      if (ribbonTab == null)
        return retVal;
      try
      {
        retVal = ribbonTab.IsActive;
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon " + sValue + ": aktives Ribbon konnte nicht ermittelt werden.");
      }
      return retVal;
    }

    /// <summary>
    /// This method can only make a tab active; it has no path that sets IsActive to false.
    /// </summary>
    public static void SetRibbonActive(ulong iId)
    {
      var ribbonControl = GetRibbonControl();
      if (ribbonControl == null)
        return;
      if (_ribbonNums.TryGetValue(iId, out string? sValue) == false)
        return;
      var ribbonTab = GetRibbonTab(sValue);
      if (ribbonTab == null)
        return;
      try
      {
        if (ribbonTab.IsActive == false)
          ribbonTab.IsActive = true;
      }
      catch(Exception ex)
      {
        ShowMess("zenmezoTools Ribbon " + sValue + ": Ribbon konnte nicht aktiv gesetzt werden.");
      }
    }
    
  } //public class RibbonFuncs
}
