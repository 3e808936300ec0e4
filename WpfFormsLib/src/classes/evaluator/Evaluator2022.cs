/*
 * Builds C# source for a class named Evaluate, compiles it in memory with CodeDOM and returns an
 * instance of it. Each map entry becomes a public void method named by the key, with the value as
 * its body, taking proc2018_hierar and List<PanelError>. Two fixed test methods are added. On
 * compile errors the formatted messages are returned and obj stays null. On success null is
 * returned and obj holds the new Evaluate. code1 always receives the generated source.
 */
using CommonWpfLib.utils;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.forms;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.nabivalka;
using CommonLib.util;
using Jint.Native;
using Jint;
using Jint.Native.Function;
using Jint.Runtime.Descriptors;

namespace WpfFormsLib.classes.evaluator {
    public class Evaluator2022 {

        /// <summary>
        /// The builder is a field and is cleared at the start of each call, so every call
        /// compiles a single Evaluate class.
        /// </summary>
        StringBuilder sb = new StringBuilder();

        public List<string> getCompiledObject(Dictionary<string,string> mapSharp, out object obj, out string code1) {
            obj = null;
            // A fresh compiler and parameter set are created on every call, and each call produces
            // a separate in-memory assembly.
            ICodeCompiler ic = new CSharpCodeProvider().CreateCompiler();
            CompilerParameters compilerparams = new System.CodeDom.Compiler.CompilerParameters();
            compilerparams.ReferencedAssemblies.Add("system.dll");
            // Referencing this library's own assembly lets the generated bodies use
            // proc2018_hierar, PanelError and the other library types.
            compilerparams.ReferencedAssemblies.Add(typeof(Evaluator2022).Assembly.Location);
            compilerparams.GenerateExecutable = false;
            compilerparams.GenerateInMemory = true;
            sb.Clear();
            sb.AppendLine("using System;");
            sb.AppendLine("using System.Collections.Generic;");
            sb.AppendLine("using WpfFormsLib.classes.nabivalka.panelext;");
            sb.AppendLine("using WpfFormsLib.forms;");
            sb.AppendLine(" public class Evaluate {\r\n #pragma warning disable ");
            foreach(var pair in mapSharp) {
                // The key is used verbatim as the method name, so it must be a valid C#
                // identifier.
                sb.AppendLine($"public void {pair.Key}(proc2018_hierar proc, List<PanelError> res){{");
                sb.AppendLine(pair.Value);
                sb.AppendLine("}");
            }
            sb.AppendLine("public string test1(){ return \"123m\"; } ");
            sb.AppendLine("public string test2(proc2018_hierar proc)\r\n{ \r\n\r\nreturn proc.GetType().Name;\r\n\r\n} ");
            sb.AppendLine(" } ");
            string code = sb.ToString();
            code1 = code;
            CompilerResults cr = ic.CompileAssemblyFromSource(compilerparams, code);
            // Any entry in Errors, warnings included, counts as a failure.
            if (cr.Errors != null && cr.Errors.Count > 0) {
                List<string> serrors = new List<string>();
                for (int i = 0; i < cr.Errors.Count; i++) {
                    var serror = cr.Errors[i];
                    // Each message gives the column, the line in the generated source and the
                    // compiler text; lines count from the top of that source, not from the body.
                    serrors.Add(string.Format("Col:{0}; Row:{1}: {2}", serror.Column, serror.Line, serror.ErrorText));
                }
                return serrors;
            }

            // The instance is looked up by the bare name "Evaluate" because the class has no
            // namespace.
            obj = cr.CompiledAssembly.CreateInstance("Evaluate");
            return null;
        }

    }
    
}
