using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace QlmControls.Tests
{
    /// <summary>
    /// What the control and wizard tests share: the licence server address (this machine), reaching
    /// the forms' private members, and closing the modal windows that an action opens.
    /// </summary>
    internal static class TestForms
    {
        internal const string ServerUrl = "http://127.0.0.1:9/qlmservice.asmx";

        internal static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        internal static object Call(object owner, string name, params object[] args)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (method != null)
                    return method.Invoke(owner, args);
            }
            throw new MissingMethodException(owner.GetType().Name, name);
        }

        /// <summary>
        /// Runs the action while a timer closes each modal window that it opens, and returns the
        /// texts that those windows showed: their controls' texts, their captions, and the string
        /// fields where Mono's MessageBox keeps its text.
        /// </summary>
        internal static List<string> CloseModals(Form host, Action action)
        {
            List<string> texts = new List<string>();
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    List<Form> open = new List<Form>();
                    foreach (Form f in Application.OpenForms)
                        open.Add(f);
                    foreach (Form form in open)
                    {
                        if (form == host || !form.Modal)
                            continue;
                        foreach (Control c in form.Controls)
                            texts.Add(c.Text);
                        foreach (FieldInfo f in form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                            if (f.FieldType == typeof(string))
                                texts.Add((string)f.GetValue(form));
                        texts.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }
    }
}
