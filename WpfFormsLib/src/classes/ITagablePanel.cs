/*
 * Declares the panel-level contract on top of IElement: grouping, conditional rules held as
 * strings, cloning, deletion, exclusion and selection flags, layout values such as margins and
 * z-index, and numbering settings. It holds only properties, so every rule behind these values
 * lives in the implementing panels.
 */
using CommonWpfLib.XSD;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using WpfFormsLib.forms;


namespace WpfFormsLib.classes
{
    public interface ITagablePanel : IElement
    {
        bool IsUploadEmpty { get; set; }

        string group { get; set; }
        
        string subgroup { get; set; }

        string TagNameAtribCondi { get; set; }

        bool IsCopyDisable { get; set; }

        string CondiExcludePath { get; set; }

        string Params { get; set; }

        string Test { get; set; }

        bool IsHidden { get; set; }

        bool IsRadio { get; set; }

        bool IsWriteEvenEmpty { get; set; }

        string CheckFormula { get; set; }

        /// <summary>
        /// CondiReq and StyleName have the same names and types as ICheckAttrib members, so a class
        /// implementing both interfaces can serve both with one property.
        /// </summary>
        string CondiReq { get; set; }

        string CondiPass { get; set; }

        string PanelClass { get; set; }

        string DependParent { get; set; }

        /// <summary>
        /// MaxCount is the only integer setting here; the interface sets no range for it.
        /// </summary>
        int MaxCount { get; set; }

        string AdrPanel { get; set; }

        string PanelAlter { get; set; }

        string StyleName { get; set; }

        string ZIndex { get; set; }

        string XsdPath { get; set; }

        /// <summary>
        /// The margins are WPF Thickness values, unlike ZIndex, which is kept as a string.
        /// </summary>
        Thickness Margin1 { get; set; }
        Thickness Margin2 { get; set; }

        bool Bordered { get; set; }

        bool Excluded { get; set; }
        
        string NameRef { get; set; }
        
        string NumLblName { get; set; }
        
        string NumPrefix { get; set; }
        
        string AutoCloneId { get; set; }
 
        bool IsClonable { get; set; }
        
        bool IsSelectable { get; set; }

        bool IsWhiteAlways { get; set; }
        
        bool IsMainPanel { get; set; }
        
        bool IsDeletable { get; set; }

        bool PassHalf { get; set; }

        string PartName { get; set; }

        bool IsExcludable { get; set; }
    }
}
