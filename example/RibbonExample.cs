/*
 * Drives RibbonFuncs the way a host and a plug-in would. It adds three tabs to the shared ribbon
 * control, with Welding hidden, then resolves tab handles by name or title. It toggles visibility,
 * enabled state and activation through those handles and prints each result to the console.
 */
using Autodesk.Windows;

using System;
using WeldaVia.Ribbon;

namespace WeldaVia.Ribbon.Example
{
  public static class RibbonExample
  {
    public static void Main()
    {
      // The host's part: AutoCAD fills its ribbon with tabs.
      var ribbonControl = RibbonFuncs.GetRibbonControl();
      ribbonControl.Tabs.Add(new RibbonTab { Name = "ID_Home", Title = "Home" });
      ribbonControl.Tabs.Add(new RibbonTab { Name = "ID_Insert", Title = "Insert" });
      ribbonControl.Tabs.Add(new RibbonTab { Name = "ID_Weld", Title = "Welding", IsVisible = false });

      // The plug-in's part.
      RibbonFuncs.ShowMess("plug-in loaded");
      Console.WriteLine();
      Console.WriteLine("Tabs: " + String.Join(", ", RibbonFuncs.GetRibbonTabTitles()!));

      RibbonFuncs.GetRibbon("ID_Home", out ulong iHome);
      // "Welding" matches the third tab by its title rather than its Name, since lookup accepts
      // either.
      RibbonFuncs.GetRibbon("Welding", out ulong iWeld);
      // No tab has this name or title, so the call returns false and iMissing is 0.
      bool bFound = RibbonFuncs.GetRibbon("ID_Missing", out ulong iMissing);
      Console.WriteLine("Handles: ID_Home " + iHome + ", Welding " + iWeld + ", ID_Missing " + bFound + " " + iMissing);

      RibbonFuncs.SetRibbonVisible(iHome, false);
      Console.WriteLine("Home visible: " + RibbonFuncs.IsRibbonVisible(iHome) + ", by name: " + RibbonFuncs.IsRibbonVisible("Home"));
      RibbonFuncs.SetRibbonVisible(iHome, true);

      RibbonFuncs.SetRibbonEnabled(iHome, false);
      Console.WriteLine("Home enabled: " + RibbonFuncs.IsRibbonEnabled(iHome));

      RibbonFuncs.SetRibbonActive(iHome);
      Console.WriteLine("Home active: " + RibbonFuncs.IsRibbonActive(iHome));

      RibbonFuncs.BeginRibbonLockInvisible();
      RibbonFuncs.SetRibbonVisible(iWeld, true);
      Console.WriteLine("Welding visible inside the lock: " + RibbonFuncs.IsRibbonVisible(iWeld));
      // Welding was hidden when the lock began, so ending the lock hides it again and the next
      // line prints false.
      RibbonFuncs.EndRibbonLockInvisible();
      Console.WriteLine("Welding visible after the lock: " + RibbonFuncs.IsRibbonVisible(iWeld));
    }
  }
}
