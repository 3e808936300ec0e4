/*
 * Shows a fixed-width title beside one editor plugin and reports validity after each edit.
 * setPlugin installs the plugin (a TextBoxCheckGeneric when none is given) and hooks its
 * TextChanged or Click to changed; changed runs check and raises OnPluginChanging. check fails
 * only for a TextBoxCheckGeneric whose facets reject its text. PanelFilenameCheck reuses the
 * default text box, adds a folder-browse button and forwards edits through OnTextChange1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonLib.util.check;

namespace CommonWpfLib.utils.check
{
    /// <summary>
    /// Заголовок и поле с проверкой (плагин). Без плагина - простое поле TextBoxCheckGeneric.
    /// </summary>
    public class PanelCheck : DockPanel
    {
        TextBlock tbTitle = new TextBlock { Margin = new Thickness(5), Width = 150, VerticalAlignment = VerticalAlignment.Center };
        protected ICheckPlugin plugin;

        /// <summary>
        /// После изменения значения: плагин и результат проверки.
        /// </summary>
        public event Action<ICheckPlugin, bool> OnPluginChanging;

        public PanelCheck()
        {
            Children.Add(tbTitle);
            // Installs the default text box, so plugin is never null once construction finishes;
            // PanelFilenameCheck depends on this.
            setPlugin(null);
        }

        public string Title
        {
            get { return tbTitle.Text; }
            set { tbTitle.Text = value; }
        }

        public void setPlugin(ICheckPlugin pl)
        {
            if (plugin != null) Children.Remove(plugin as UIElement);
            plugin = pl ?? new TextBoxCheckGeneric();
            // The plugin must be a FrameworkElement; otherwise fe is null and setting Margin
            // throws.
            FrameworkElement fe = plugin as FrameworkElement;
            fe.Margin = new Thickness(5);
            Children.Add(fe);
            // CheckBoxCheck and RadioButtonCheck are ToggleButtons and report on Click; any other
            // plugin type never triggers changed.
            if (fe is TextBox) ((TextBox)fe).TextChanged += (s, e) => changed();
            else if (fe is System.Windows.Controls.Primitives.ToggleButton) ((System.Windows.Controls.Primitives.ToggleButton)fe).Click += (s, e) => changed();
        }

        protected void changed()
        {
            bool res = check();
            if (OnPluginChanging != null) OnPluginChanging(plugin, res);
        }

        public bool check()
        {
            // Also recolors the text box; a CheckBoxCheck plugin, for example, always gives true.
            return TextBoxCheckGeneric.checkRunRed(plugin) == null;
        }

        public void setValue1(object o)
        {
            plugin.setValue(o == null ? "" : o.ToString());
        }

        public string getValueOfPligin()
        {
            return plugin.getValue();
        }
    }

    /// <summary>
    /// Папка: поле и кнопка выбора. Проверку делает обработчик OnTextChange1 (ставит Good).
    /// </summary>
    public class PanelFilenameCheck : PanelCheck
    {
        public event Action<PanelFilenameCheck, TextBox, string> OnTextChange1;

        public bool Good { get; set; } = true;

        public PanelFilenameCheck()
        {
            TextBox tb = (TextBox)plugin;
            Button b = new Button { Content = "...", Width = 24, Margin = new Thickness(5) };
            b.Click += (s, e) =>
            {
                using (var dlg = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = tb.Text })
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) tb.Text = dlg.SelectedPath;
            };
            // The text box is re-added after the right-docked button because the DockPanel
            // stretches its last child over the remaining space.
            Children.Remove(tb);
            SetDock(b, Dock.Right);
            Children.Add(b);
            Children.Add(tb);
            tb.TextChanged += (s, e) => { if (OnTextChange1 != null) OnTextChange1(this, tb, tb.Text); };
        }
    }
}
