/*
 * Declares the identity and state common to every form element: Id, TagName, Required, Pass,
 * Invisible and Ref. ITagableAttrib, ITagablePanel and IFake all build on it.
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
    public interface IElement
    {
        string Id { get; set; }

        string TagName { get; set; }

        bool Required { get; set; }

        bool Pass { get; set; }

        bool Invisible { get; set; }

        string Ref { get; set; }
    }
}
