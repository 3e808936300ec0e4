using System;
using System.Windows.Forms;

namespace MelveLin.w7
{
    /// <summary>
    /// Форма с "стеклянными" верхней и нижней панелями (Aero). Без Aero панели остаются обычными.
    /// </summary>
    public class GlassedPanelsForm : Form
    {
        public Control GlassTopPanel { get; set; }
        public Control GlassBottomPanel { get; set; }
        public bool IsGlassEnabled { get; set; }
    }

    /// <summary>
    /// Полоса прогресса, дублирующая прогресс на кнопке панели задач (Windows 7).
    /// </summary>
    public class Windows7ProgressBar : ProgressBar
    {
        public bool ShowInTaskbar { get; set; }
        public ContainerControl ContainerControl { get; set; }
    }

    public static class W7Utils
    {
        public static bool isAeroModeSelected = false;

        public static bool isVista()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }
    }
}
