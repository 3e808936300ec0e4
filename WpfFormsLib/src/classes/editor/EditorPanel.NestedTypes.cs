/*
 * Holds helper types nested in the editor panel: a property bag for a custom form, a wrapper
 * showing a tab by its header, and one shared routed command; RUN8_ONLY is defined for this file
 * only.
 */
#define RUN8_ONLY


using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;


using WpfFormsLib;

using CommonLib;

using WpfFormsLib.classes.editor;

using Jint;
using Jint.Native;

using MelveLin;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace WpfFormsLib.classes.editor {
  /// <summary>
  /// Interaktionslogik für EditorPanel.xaml
  /// </summary>
  public partial class EditorPanel : System.Windows.Controls.UserControl {

    public class CustomFormInfo {
      public string okud { get; set; }
      public string kod { get; set; }

      public string version { get; set; }
      public string p1 { get; set; }
      public string p2 { get; set; }
      public int CountAdded { get; set; }
      public string ResultInfo { get; set; }
      public string title { get; set; }
      public string filename { get; set; }
    }

    private class TabHolder {
      public TabItem tab { get; set; }
      public override string ToString() {
        // The as cast gives null for a non-string header instead of throwing; tab must be set
        // first.
        return tab.Header as string;
      }
    }

    /// <summary>
    /// Static, so all panels share this one command.
    /// </summary>
    public static RoutedCommand MyCommand = new RoutedCommand();

  }
}
