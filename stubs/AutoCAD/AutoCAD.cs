// Stand-in for AutoCAD, which runs only inside AutoCAD itself: a plain ribbon and command line
// with just the members that WeldaVia.Ribbon calls, so that the library runs outside AutoCAD.
// The command line is standard output. The ribbon's tabs are added by the host's part (the
// example and the tests) with RibbonTabCollection.Add and Remove.

using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Windows;

namespace Autodesk.AutoCAD.EditorInput
{
  public class Editor
  {
    public void WriteMessage(string message)
    {
      Console.Write(message);
    }
  }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
  public class Document
  {
    public Editor Editor { get; } = new Editor();
  }

  public class DocumentCollection
  {
    public Document MdiActiveDocument { get; } = new Document();
  }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
  public static class Application
  {
    public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
  }
}

namespace Autodesk.AutoCAD.Ribbon
{
  public class RibbonPaletteSet
  {
    public RibbonControl RibbonControl { get; } = new RibbonControl();
  }

  public static class RibbonServices
  {
    public static RibbonPaletteSet? RibbonPaletteSet { get; private set; }

    public static RibbonPaletteSet CreateRibbonPaletteSet()
    {
      RibbonPaletteSet = new RibbonPaletteSet();
      return RibbonPaletteSet;
    }
  }
}

namespace Autodesk.Windows
{
  public class RibbonTab
  {
    public string? Name { get; set; }
    public string? Title { get; set; }
    public bool IsVisible { get; set; } = true;
    public bool IsEnabled { get; set; } = true;
    public bool IsActive { get; set; }
  }

  public class RibbonTabCollection : IEnumerable<RibbonTab>
  {
    private readonly List<RibbonTab> _tabs = new List<RibbonTab>();

    public void Add(RibbonTab tab)
    {
      _tabs.Add(tab);
    }

    public bool Remove(RibbonTab tab)
    {
      return _tabs.Remove(tab);
    }

    public IEnumerator<RibbonTab> GetEnumerator()
    {
      return _tabs.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }

  public class RibbonControl
  {
    public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();
  }
}
